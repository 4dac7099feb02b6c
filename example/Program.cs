/*
 * Reads commands from standard input, one per line, and drives the game through the host's frame
 * loop. Main registers the scene builders, queues the intro and runs one frame, and then prints
 * one status line for each non-blank line. Each command makes the same call a player's press would
 * make. It then advances one 0.02 s frame so the effect lands before Status reads the shared
 * static game state.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>The console host: builds the scenes, loads the intro, then runs one command a line.</summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("IntroScene");
        // LoadScene only queues the scene, and the frame's end builds it, so without this frame
        // the first command would see no scene at all.
        Host.Frame(0.02f);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Console.WriteLine(Commands.Run(line));
    }
}

/// <summary>
/// One command, as a player's press would come: `&lt;Class&gt; &lt;Button&gt;`, `level &lt;n&gt;`,
/// `axis &lt;name&gt; &lt;value&gt;`, `button &lt;name&gt; &lt;0|1&gt;` (each then runs one 0.02 s frame) or
/// `wait &lt;seconds&gt;`. Returns the status line.
/// </summary>
public static class Commands
{
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "wait":
                // wait runs its own frames and returns before the single frame below: wait 1
                // rounds 1 / 0.02 to 50 frames of 0.02 s.
                Host.Run(Single(arg));
                return Status();
            case "level":
                // Picks the button whose iLevelNo equals the number; an argument that is not a
                // number makes int.Parse throw, and the error line is returned only when no button
                // matches.
                LSLevelDetails button = Array.Find(UnityEngine.Object.FindObjectsOfType<LSLevelDetails>(), l => l.iLevelNo == int.Parse(arg));
                if (button == null) return "no button for level " + arg;
                button.OnButtonClick();
                break;
            case "axis":
                CrossPlatformInputManager.SetAxis(arg, Single(w[2]));
                break;
            case "button":
                if (w[2] == "1") CrossPlatformInputManager.SetButtonDown(arg);
                else CrossPlatformInputManager.SetButtonUp(arg);
                break;
            default:
                // Any other first word is taken as a type name in the game's assembly. The first
                // object of that type that is found gets OnButtonClick with the second word, or
                // with an empty string when there is none.
                Type type = typeof(MenuPageHandler).Assembly.GetType(w[0]);
                object target = type == null ? null : typeof(UnityEngine.Object).GetMethod("FindObjectOfType", Type.EmptyTypes)
                    .MakeGenericMethod(type).Invoke(null, null);
                if (target == null) return "no active " + w[0];
                type.GetMethod("OnButtonClick").Invoke(target, new object[] { arg });
                break;
        }
        Host.Frame(0.02f);
        return Status();
    }

    static float Single(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

    static string Status()
    {
        string s = "scene=" + SceneManager.GetActiveScene().name + " state=" + StaticVariables.mGameState
            + " coins=" + StaticVariables.iTotalCoins + " level=" + StaticVariables.iSelectedLevel
            + " unlocked=" + StaticVariables.iUnlockedLevels;
        ThirdPersonUserControl player = UnityEngine.Object.FindObjectOfType<ThirdPersonUserControl>();
        // Health appears only in scenes that hold a player, which the level builder makes.
        if (player != null) s += " health=" + player.GetComponent<ThirdPersonCharacter>().mi_CurrentHealth;
        return s;
    }
}
