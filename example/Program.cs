// The host's part: starts the game at example/scenes/start.scene and feeds it a user's input, one
// command a line from standard input, printing what the game logs as it goes:
//   wait S | click PATH | tap PATH | tap X,Y | drag PATH X,Y | type PATH TEXT | screen | load SCENE | quit
// Flags: --platform Android|IPhonePlayer, --language ChineseSimplified|... (Unity's SystemLanguage).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

class Program
{
    static void Main(string[] args)
    {
        // Flags are read in pairs, so a flag with no value after it is ignored. An unknown enum
        // name makes Enum.Parse throw.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--platform") Host.Platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
            else if (args[i] == "--language") Host.Language = Enum.Parse<SystemLanguage>(args[i + 1]);
        }
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "src", "Assets"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
        Host.Reset();
        Host.PersistentDataPath = Path.Combine(root, "example", "save");
        Host.Start(Path.Combine(root, "src", "Assets"), Path.Combine(root, "example", "scenes"), "start");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most three words, so the TEXT of "type PATH TEXT" keeps its inner
            // spaces. Runs of spaces count as one.
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit") return;
            if (words[0] == "wait")
            {
                if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Host.Wait(seconds);
                else Console.WriteLine("wait S");
                continue;
            }
            if (words[0] == "screen")
            {
                Console.Write(Host.Screen());
                continue;
            }
            // "tap X,Y" is tried first. An argument that is not a point falls through and is
            // looked up as an object path.
            if (words[0] == "tap" && Point(words.Length > 1 ? words[1] : "", out Vector2 at))
            {
                Tap(at);
                continue;
            }
            // Opens a scene as the editor would, for a scene nothing in the game loads (DriveTest).
            if (words[0] == "load" && words.Length > 1)
            {
                SceneManager.LoadScene(words[1]);
                Host.Frame();
                continue;
            }
            // GameObject.Find returns only active objects, so inactive ones are reported as
            // missing.
            GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
            if (target == null)
            {
                Console.WriteLine(words.Length > 1 ? "no active object " + words[1] : "unknown command " + words[0]);
                continue;
            }
            switch (words[0])
            {
                case "click":
                    Host.Click(target);
                    break;
                case "tap":
                    Tap(Host.ScreenPoint(target));
                    break;
                case "drag":
                    if (Point(words.Length > 2 ? words[2] : "", out Vector2 to)) Host.Drag(target, to);
                    else Console.WriteLine("drag PATH X,Y");
                    break;
                case "type":
                    target.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }
    }

    // A mouse press and release at a screen point.
    static void Tap(Vector2 at)
    {
        // Each step gets its own frame, so the UI sees the press before the release.
        Host.Press(at);
        Host.Frame();
        Host.Release();
        Host.Frame();
    }

    // A screen point written X,Y.
    static bool Point(string text, out Vector2 point)
    {
        // For example, "12.5,30" gives (12.5, 30). "12,5,30" has three parts and fails. The
        // invariant culture keeps the comma free to act only as the separator.
        string[] xy = text.Split(',');
        // The point stays zero whenever false is returned.
        point = Vector2.zero;
        if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return false;
        point = new Vector2(x, y);
        return true;
    }
}
