/// <summary>
/// The tutorial's pages: like the help, with one level of 9 pages.
/// </summary>
public class InstructionsHandler : HelpHandler
{
    protected override int[] PagesPerLevel
    {
        get { return new int[] { 0, 9 }; }
    }
}
