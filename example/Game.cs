// The engine's loop for a typed session: taps the named button on screen, types into the field on screen,
// sends pause / resume, runs frames until nothing waits, and prints the screen.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each instance drives the one global Engine: the constructor retargets the save folder and
/// rebuilds the scene, and Step can then be called any number of times, each call returning what
/// was written to Console.Out during it.
/// </summary>
public class Game
{
    public Game(string dataPath)
    {
        Application.persistentDataPath = dataPath;
        // Dropping the cached table makes the next read load PlayerPrefs.txt from the folder set
        // just above, not values read from an earlier folder.
        PlayerPrefs.Reload();
        Engine.quitRequested = false;
        // LoadScene calls sceneBuilder, and every requested reload calls it again, so it has to be
        // set first.
        Engine.sceneBuilder = Scene.Build;
        Engine.LoadScene();
    }

    public string Step(string line)
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Script output such as logs, audio lines and opened URLs lands in the returned text;
        // finally puts the real console back even if something throws.
        Console.SetOut(output);
        try
        {
            this.Input(line);
            // At least five frames run; while a coroutine waits or a reload is pending, frames go
            // on up to 36000, which at 1/60 s each is 600 s of game time. Sleeping 1 ms while busy
            // gives pending HTTP requests real time to complete between frames.
            for (int frame = 0; frame < 5 || (Engine.Busy && frame < 36000); frame++)
            {
                Engine.Frame();
                Thread.Sleep(Engine.Busy ? 1 : 0);
            }
            Console.Write(Screen());
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    private void Input(string line)
    {
        if (line == "pause" || line == "resume")
        {
            Engine.Send("OnApplicationPause", line == "pause");
        }
        else if (line.StartsWith("type "))
        {
            var field = Engine.ActiveOf<InputField>().LastOrDefault();
            if (field != null)
            {
                // The text after the five-character prefix is typed, with a literal backslash-n
                // turned into a newline, so type a\nb gives two lines.
                field.text = line.Substring(5).Replace("\\n", "\n");
            }
        }
        else if (line != string.Empty)
        {
            // When names repeat, as ok does in the dialog and the input panels, the last active
            // match in root order is clicked.
            var button = Engine.ActiveOf<Button>().LastOrDefault(b => b.gameObject.name == line);
            if (button == null)
            {
                Console.WriteLine("(no button \"" + line + "\" on screen)");
            }
            else
            {
                button.Click();
            }
        }
    }

    public static string Screen()
    {
        var screen = new StringBuilder("== screen ==\n");
        foreach (var root in Engine.roots.Where(r => r.activeInHierarchy))
        {
            var items = root.Tree().Where(go => go.activeInHierarchy).Select(go =>
            {
                var text = go.GetComponent<Text>()?.text.Replace("\n", " / ");
                if (go.GetComponent<Button>() != null)
                {
                    return "[" + go.name + (text == go.name ? string.Empty : ": " + text) + "]";
                }
                if (go.GetComponent<InputField>() != null)
                {
                    return "<input: " + go.GetComponent<InputField>().text.Replace("\n", "\\n") + ">";
                }
                if (go.GetComponent<Image>() != null)
                {
                    return "water colour " + go.GetComponent<Image>().color;
                }
                // Only the object named Fish reports its x scale, e.g. 1.3 as size 1.30; other
                // objects give their text, and null or empty items are dropped below.
                return go.name == "Fish" ? "size " + go.transform.localScale.x.ToString("0.00") : text;
            });
            var shown = string.Join(" | ", items.Where(i => !string.IsNullOrEmpty(i)));
            screen.Append(shown == string.Empty ? string.Empty : root.name + ": " + shown + "\n");
        }
        return screen.ToString();
    }
}
