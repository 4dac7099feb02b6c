/// <summary>
/// Level-failed screen: the pop-up entry and exit as they are.
/// </summary>
public class LevelFailedHandler : PopUpAnimationHandler
{
}
