/*
 * Replays the command session written in the README through Program.Main and checks that
 * everything printed equals the README's expected lines, in order.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void ReadmeSessionPrintsWhatReadmeShows()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "README.md"))) dir = Path.GetDirectoryName(dir);
        string[] session = File.ReadAllLines(Path.Combine(dir, "README.md"))
            .Where(l => l.StartsWith("    > ") || l.StartsWith("    scene=")).Select(l => l.Trim()).ToArray();
        Assert.True(session.Length > 40);

        var output = new StringWriter();
        TextWriter stdout = Console.Out;
        // Session lines alternate, so even indexes are commands, with their two-character "> "
        // prefix cut off and joined as stdin.
        Console.SetIn(new StringReader(string.Join("\n", session.Where((l, i) => i % 2 == 0).Select(l => l.Substring(2)))));
        Console.SetOut(output);
        // Console.Out is restored in finally so a throwing Main doesn't leave later output
        // captured.
        try { Program.Main(); }
        finally { Console.SetOut(stdout); }

        Assert.Equal(session.Where((l, i) => i % 2 == 1), output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }
}
