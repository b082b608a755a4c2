using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part on the phone: loads scene 0, then reads commands from standard input,
/// one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Resolved against the working directory, so the PlayerPrefs file lands under the
        // directory the program is started in.
        Start(Path.GetFullPath("PersistentData"));
        // Quit is checked before each read, so the line that makes the game quit is the last one
        // read.
        for (string line; !Host.quit && (line = Console.ReadLine()) != null;)
        {
            Command(line);
        }
    }

    public static void Start(string persistentDataPath)
    {
        Host.Reset(persistentDataPath, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
        Scenes.Register();
        Application.LoadLevel(0);
        // LoadLevel only records the request, and this step builds scene 0 at its end, before the
        // first command arrives.
        Host.Step();
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string Word(int i) => i < words.Length ? words[i] : "";
        switch (Word(0))
        {
            case "click":
                if (Find(Word(1)) is GameObject button)
                    Host.Click(button.GetComponent<tk2dUIItem>());
                Host.Step();
                break;
            case "tap":
                if (Find(Word(1)) is GameObject tapped)
                    Host.Send(tapped, "OnMouseUp");
                Host.Step();
                break;
            case "send":
                if (Find(Word(1)) is GameObject target)
                    Host.Send(target, Word(2));
                Host.Step();
                break;
            case "key":
                if (Enum.TryParse(Word(1), out KeyCode key))
                    Host.Press(key);
                else
                    Console.WriteLine("no key " + Word(1));
                // Press shows the key as down on the next step and as up on the step after, so two
                // steps deliver both.
                Host.Step();
                Host.Step();
                break;
            case "wait":
                float.TryParse(Word(1), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
                // This counts frames, not game seconds. An input of 0.5 gives 30 steps, and an
                // unparsed or negative value gives none. While timeScale is 0, game time stays
                // still.
                for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
                    Host.Step();
                break;
            case "look":
                Console.WriteLine("scene " + Application.loadedLevelName);
                Look(null, "");
                break;
            default:
                Console.WriteLine("commands: click NAME, tap NAME, key KEY, wait SECONDS, send NAME METHOD, look");
                break;
        }
    }

    /// <summary>
    /// The active object of that name, with or without "(Clone)".
    /// </summary>
    public static GameObject Find(string name)
    {
        // The suffix is stripped from both sides, so Hero finds Hero(Clone). Of several matches
        // the earliest created wins, and inactive ones never match, so BackTitleBtn skips the one
        // under the hidden PauseDialog.
        var found = Host.Objects.FirstOrDefault(go => go.activeInHierarchy && go.name.Replace("(Clone)", "") == name.Replace("(Clone)", ""));
        if (found == null)
            Console.WriteLine("no active object " + name);
        return found;
    }

    static void Look(Transform parent, string indent)
    {
        // activeSelf is enough here because the recursion never enters an inactive object, so its
        // children are skipped along with it.
        foreach (var go in Host.Objects.Where(o => o.activeSelf && o.transform.parent == parent).ToList())
        {
            var p = go.transform.position;
            string line = FormattableString.Invariant($"{indent}{go.name} ({p.x:0.###}, {p.y:0.###}, {p.z:0.###})");
            if (go.GetComponent<tk2dBaseSprite>() is tk2dBaseSprite sprite)
                line += " sprite " + sprite.spriteName;
            if (go.GetComponent<tk2dSpriteAnimator>()?.clipName is string clip)
                line += " animation " + clip;
            if (go.GetComponent<tk2dTextMesh>() is tk2dTextMesh text)
                line += " text \"" + text.text + "\"";
            Console.WriteLine(line);
            Look(go.transform, indent + "  ");
        }
    }
}
