// The host's input: one command a line, as DESIGN.md and the README list them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text lines instead of an engine front end. Start gets a scene running, and
/// Run turns each line into pointer, key, axis or GUI input followed by simulated frames through
/// EngineLoop. Show prints what is visible. Every reply, error notices included, goes to the one
/// TextWriter given at construction. Start has to come before Run, since commands look for objects
/// in the loaded scene.
/// </summary>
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
        // Statics are restored before the scene starts, so objects made while it loads see the
        // first-start values; the final Frame leaves a live scene for Run.
        ResetGameStatics();
        if (firstScene == null) EngineLoop.Start(); else EngineLoop.Start(firstScene);
        EngineLoop.Frame();
    }

    /// <summary>
    /// Filled on the first ResetGameStatics call and never retaken, so every later start returns to
    /// the same values.
    /// </summary>
    static Dictionary<FieldInfo, object> initialStatics;

    /// <summary>A new run of the program: the game's static fields go back to the values they had at the first start.</summary>
    static void ResetGameStatics()
    {
        // Every assignable static field declared in GameData's assembly: consts and readonly
        // fields are skipped, as are open generic types and compiler-generated types.
        var fields = typeof(GameData).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute), false))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        // Both the snapshot and each restore hold copies, so the game's changes to a list or array
        // never reach the snapshot and one run cannot leak into the next.
        if (initialStatics == null) initialStatics = fields.ToDictionary(f => f, f => Copy(f.GetValue(null)));
        foreach (var pair in initialStatics) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object value)
    {
        // Shallow only: an array is cloned, and a generic list is rebuilt by its type's
        // constructor with the list as argument; elements, and any other value, are shared as they
        // are.
        if (value is Array array) return array.Clone();
        return value is IList list && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), list) : value;
    }

    public void Stop()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Blank lines and lines starting with # are skipped without echo; any other line is echoed
    /// with "&gt; " before its result. Empty words are dropped, so "click  Play" equals "click
    /// Play".
    /// </summary>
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
                        // hold NAME SECONDS [DX DY]: with DX DY the pointer moves by that much after the press.
                        int numbers = words.Length > 4 && words.Skip(words.Length - 3).All(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) ? 3 : 1;
                        // Example: "hold Stick 2 10 0" has six words ending in three numbers, so
                        // it presses Stick, drags it by (10, 0), waits 2 seconds and releases;
                        // "hold Fire Button 1.5" holds "Fire Button" for 1.5 seconds.
                        GameObject target = Find(Rest(words, 1, numbers));
                        UIInput.PointerDown(target);
                        if (numbers == 3) UIInput.Drag(target, new Vector2(Number(words[words.Length - 2]), Number(words[words.Length - 1])));
                        EngineLoop.Run(Number(words[words.Length - numbers]));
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
                    // Without a duration the button stays down for one frame length, so a bare
                    // "key Jump" is a single press.
                    EngineLoop.Run(words.Length > 2 ? Number(words[2]) : Time.FrameLength);
                    Input.SetButton(words[1], false);
                    EngineLoop.Frame();
                    break;
                case "axis":
                    {
                        // The axis name may contain spaces; the value is the second-to-last word,
                        // and the axis goes back to 0 afterwards.
                        string axis = Rest(words, 1, 2);
                        Input.SetAxis(axis, Number(words[words.Length - 2]));
                        EngineLoop.Run(Number(words[words.Length - 1]));
                        Input.SetAxis(axis, 0);
                        EngineLoop.Frame();
                        break;
                    }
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
            // Only a missing word (IndexOutOfRangeException) or a non-number (FormatException) is
            // reported here; other exceptions reach the caller.
            output.WriteLine("bad command: " + line);
        }
    }

    static float Number(string word)
    {
        // Invariant culture, so "0.5" parses the same under any system locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static string Rest(string[] words, int from, int dropAtEnd = 0)
    {
        // For "slide Music Volume 0.8", Rest(words, 1, 1) skips the verb, drops the last word and
        // gives "Music Volume".
        return string.Join(" ", words.Skip(from).Take(words.Length - from - dropAtEnd));
    }

    /// <summary>The active object of that name (else the active text that shows it), preferring one the user can act on.</summary>
    static GameObject Find(string name)
    {
        // Names are matched first; shown text only when no object has that name. A match with a
        // Selectable or event handler wins, so a button beats a same-named label; no match gives
        // null.
        var named = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToList();
        if (named.Count == 0) named = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text == name).Select(t => t.gameObject).ToList();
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
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            if (!image.enabled) continue;
            // Filled images print as bars with two decimals (fillAmount 0.5 prints 0.50); other
            // images only when they have a sprite.
            if (image.type == Image.Type.Filled) output.WriteLine("bar " + image.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            else if (image.sprite != null) output.WriteLine("image " + image.name + ": " + image.sprite.name);
        }
        foreach (string shown in GUI.shownTexts) output.WriteLine("gui: " + shown);
        // Interactable selectables and enabled event triggers together, each name listed once.
        var buttons = UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => s.enabled && s.interactable).Select(s => s.name)
            .Concat(UnityEngine.Object.FindObjectsOfType<EventTrigger>().Where(t => t.enabled).Select(t => t.name)).Distinct();
        output.WriteLine("buttons: " + string.Join(", ", buttons));
        // Line breaks inside a label become spaces, so the list stays on one line.
        if (GUI.shownButtons.Count > 0) output.WriteLine("gui buttons: " + string.Join(", ", GUI.shownButtons.Select(b => b.Replace("\n", " "))));
        foreach (Furniture piece in UnityEngine.Object.FindObjectsOfType<Furniture>()) output.WriteLine("furniture " + piece.name + ": " + piece.transform.position + " " + piece.transform.eulerAngles.y);
        GameObject player = GameObject.FindWithTag("Player");
        if (player) output.WriteLine("player: " + player.transform.position);
        var things = UnityEngine.Object.FindObjectsOfType<Decoration>().Concat<Component>(UnityEngine.Object.FindObjectsOfType<PickupItem>()).Concat(UnityEngine.Object.FindObjectsOfType<Transportation>());
        foreach (Component thing in things.Where(c => c.GetComponent<Collider>() && c.GetComponent<Collider>().enabled)) output.WriteLine("object " + thing.name + ": " + thing.transform.position);
        // Only soil whose collider is on and that is plowed or planted; the plant's name loses its
        // "(Clone)" suffix.
        foreach (Soil soil in UnityEngine.Object.FindObjectsOfType<Soil>().Where(t => t.GetComponent<Collider>().enabled && (t.isPlowed || t.plantObject))) output.WriteLine("soil " + soil.name + ": " + soil.GetComponent<MeshFilter>().mesh.name + (soil.plantObject ? ", " + soil.plantObject.name.Replace("(Clone)", "") : ""));
        foreach (AnimalController a in UnityEngine.Object.FindObjectsOfType<AnimalController>()) output.WriteLine("animal " + a.name.Replace("(Clone)", "") + " " + a.animal?.animalName + ": " + a.transform.position);
        foreach (ActorController villager in UnityEngine.Object.FindObjectsOfType<ActorController>()) output.WriteLine("villager " + villager.npcName + ": " + villager.transform.position);
        var playing = UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.name);
        if (playing.Any()) output.WriteLine("particles: " + string.Join(", ", playing));
        if (Camera.main) output.WriteLine("camera: " + Camera.main.transform.position);
    }
}
