/*
 * Runs the game as a console session. Main registers the scenes and starts the host, then hands
 * each typed line to Commands.Run until input ends or Run returns false. Run splits the line into
 * words and maps the first word to Host calls: key presses, pointer moves, frame or time steps,
 * button clicks, or a listing of the active objects. A line with a missing argument or an
 * unreadable number is reported and skipped, so it does not end the session.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the game from typed commands, one a line, until quit, the end of input, or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Scenes.Register hands the host its build list, and it runs before Host.Start.
        Scenes.Register();
        Host.Start();
        Console.WriteLine("Title screen. Type help for the commands.");
        string line;
        // The loop body is empty because all the work is in the condition: a null from ReadLine
        // (end of input) stops the loop before Run is called, and a false from Run stops it
        // afterwards.
        while ((line = Console.ReadLine()) != null && Commands.Run(line))
        {
        }
    }
}

public static class Commands
{
    /// <summary>
    /// The key names here are the control names that InputSystem binds, for example leftShift for
    /// Sprint and leftButton for Attack.
    /// </summary>
    private const string Help =
        "press KEY       hold a key: w a s d, leftShift (sprint), space (dash), leftCtrl (crouch), 1 2 (weapons),\n" +
        "                3 4 (utility items), escape (menu), e (interact), leftButton (shoot)\n" +
        "release KEY     let it go\n" +
        "tap KEY         press, one frame, release, one frame\n" +
        "mouse X Y       move the pointer, in pixels of a 1920x1080 screen (960 540 is the player)\n" +
        "click BUTTON    click an active button by name\n" +
        "wait SECONDS    let the game run\n" +
        "screen          list the scene's active objects\n" +
        "help            this list\n" +
        "quit            leave";

    /// <summary>Runs one command; false once the session is over.</summary>
    public static bool Run(string line)
    {
        // RemoveEmptyEntries stops repeated spaces from making empty words. A blank line gives an
        // empty array, so FirstOrDefault returns null and the null case does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "press":
                    // A command with no key makes words[1] throw IndexOutOfRangeException, which
                    // the catch below turns into a skip message.
                    Host.Press(words[1]);
                    break;
                case "release":
                    Host.Release(words[1]);
                    break;
                case "tap":
                    // The frame between press and release lets button actions see the key go down
                    // on one frame and up on the next.
                    Host.Press(words[1]);
                    Host.RunFrames(1);
                    Host.Release(words[1]);
                    Host.RunFrames(1);
                    break;
                case "mouse":
                    // Both coordinates go through Number, so "mouse 960" is caught as incomplete
                    // and "mouse x 540" as unreadable.
                    Host.MovePointer(Number(words[1]), Number(words[2]));
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "wait":
                    Host.RunSeconds(Number(words[1]));
                    break;
                case "screen":
                    Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
                    foreach (GameObject go in Host.Objects().Where(o => o.activeInHierarchy)) Console.WriteLine("  " + Host.Describe(go));
                    break;
                case "help":
                    Console.WriteLine(Help);
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("Unknown command, skipped: " + line.Trim());
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // Only index and format errors are caught here; any other exception leaves Run and
            // ends Main.
            Console.WriteLine("Incomplete command, skipped: " + line.Trim());
        }
        // This also runs after a skipped command. It reports whether the game itself asked to
        // quit, for example because a Quit button was clicked.
        return !Host.QuitRequested;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse with a dot whatever the machine's locale is.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Clicks the button, then runs one frame, as a click lands within a frame.</summary>
    private static void Click(string name)
    {
        // An object is only a candidate while it is active in the hierarchy. The shop's Close
        // button is therefore not found while its ShopPanel parent is inactive. The first
        // candidate that has a Button wins.
        Button button = Host.Objects().Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null)
        {
            Console.WriteLine("No active button " + name);
            return;
        }
        // This calls the listeners that AddButton attached directly; no pointer events are sent.
        button.onClick.Invoke();
        Host.RunFrames(1);
    }
}
