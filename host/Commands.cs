// The host's input: one command a line, as DESIGN.md and the README list them.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    public bool Quit
    {
        get { return EngineLoop.quitRequested; }
    }

    /// <summary>Registers the scenes in build order and loads the first one (or the one named).</summary>
    public void Start(string firstScene = null)
    {
        Scenes.Register();
        EngineLoop.Reset();
        if (firstScene == null) EngineLoop.Start(); else EngineLoop.Start(firstScene);
        EngineLoop.Frame();
    }

    public void Stop()
    {
        PlayerPrefs.Save();
    }

    public void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        output.WriteLine("> " + line);
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string verb = words[0];
        try
        {
            switch (verb)
            {
                case "wait":
                    EngineLoop.Run(Number(words[1]));
                    break;
                case "click":
                    if (!UIInput.Click(Find(Rest(words, 1)))) output.WriteLine("nothing to click: " + Rest(words, 1));
                    EngineLoop.Frame();
                    break;
                case "hold":
                    {
                        GameObject target = Find(Rest(words, 1, 1));
                        UIInput.PointerDown(target);
                        EngineLoop.Run(Number(words[words.Length - 1]));
                        UIInput.PointerUp(target);
                        EngineLoop.Frame();
                        break;
                    }
                case "type":
                    if (!UIInput.Type(Find(words[1]), Rest(words, 2))) output.WriteLine("no input field: " + words[1]);
                    EngineLoop.Frame();
                    break;
                case "slide":
                    if (!UIInput.Slide(Find(Rest(words, 1, 1)), Number(words[words.Length - 1]))) output.WriteLine("no slider: " + Rest(words, 1, 1));
                    EngineLoop.Frame();
                    break;
                case "key":
                    Input.SetButton(words[1], true);
                    EngineLoop.Run(words.Length > 2 ? Number(words[2]) : Time.FrameLength);
                    Input.SetButton(words[1], false);
                    EngineLoop.Frame();
                    break;
                case "axis":
                    Input.SetAxis(words[1], Number(words[2]));
                    EngineLoop.Run(words.Length > 3 ? Number(words[3]) : Time.FrameLength);
                    Input.SetAxis(words[1], 0);
                    EngineLoop.Frame();
                    break;
                case "gui":
                    GUI.pressedLabel = Rest(words, 1);
                    EngineLoop.Frame();
                    break;
                case "show":
                    Show();
                    break;
                default:
                    output.WriteLine("unknown command: " + verb);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            output.WriteLine("bad command: " + line);
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static string Rest(string[] words, int from, int dropAtEnd = 0)
    {
        return string.Join(" ", words.Skip(from).Take(words.Length - from - dropAtEnd));
    }

    /// <summary>The active object of that name, preferring one the user can act on.</summary>
    static GameObject Find(string name)
    {
        var named = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToList();
        return named.FirstOrDefault(g => g.GetComponent<Selectable>() != null || g.GetComponent<IEventSystemHandler>() != null) ?? named.FirstOrDefault();
    }

    /// <summary>What the user sees: the scene, the active texts, the active buttons, the player's position.</summary>
    public void Show()
    {
        output.WriteLine("scene: " + Application.loadedLevelName);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (text.enabled && !string.IsNullOrEmpty(text.text)) output.WriteLine("text " + text.name + ": " + text.text);
        }
        foreach (string shown in GUI.shownTexts) output.WriteLine("gui: " + shown);
        var buttons = UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => s.enabled && s.interactable).Select(s => s.name).Distinct();
        output.WriteLine("buttons: " + string.Join(", ", buttons));
        GameObject player = GameObject.FindWithTag("Player");
        if (player) output.WriteLine("player: " + player.transform.position);
    }
}
