// Stand-in for the Unity player: starts the scene and drives it from text commands (tap, drag, wait, screen, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using BrivaRix.HiGame.Controller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Player
{
    /// <summary>Resets the engine, imports the prefabs, creates the camera and the GameController
    /// object, then runs 1 s of frames.</summary>
    public static Player Start()
    {
        Engine.Reset();
        foreach (var kv in UIPrefabs.Table) Resources.Import(kv.Key, kv.Value);
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("GameController").AddComponent<GameController>();
        Engine.Run(1f);
        return new Player();
    }

    /// <summary>Runs one command line; returns what it printed (also written to the console).</summary>
    public string Do(string command)
    {
        var output = new StringWriter();
        var words = (command ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "quit" : words[0])
            {
                case "quit":
                    break;
                case "tap" when words.Length == 2:
                    Tap(words[1], output);
                    break;
                case "drag" when words.Length == 2 || words.Length == 3:
                    Drag(words[1], words.Length == 3 ? words[2] : null, output);
                    break;
                case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                    Engine.Run(seconds);
                    break;
                case "screen" when words.Length == 1:
                    output.Write(Screen());
                    break;
                default:
                    output.WriteLine("unknown command: " + command + " (tap NAME, drag FROM [TO], wait SECONDS, screen, quit)");
                    break;
            }
        }
        catch (Exception e)
        {
            output.WriteLine(e);
        }
        var text = output.ToString();
        Console.Out.Write(text);
        return text;
    }

    /// <summary>One line per active object: name, world position, the text of a Text, the sprite and
    /// colour of an Image; indented by depth. Hidden objects ("[...]") are left out.</summary>
    public string Screen()
    {
        var sb = new StringBuilder();
        foreach (var root in Engine.SceneRoots())
            if (!root.name.StartsWith("[")) Print(root.transform, 0, sb);
        return sb.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        var p = t.position;
        sb.Append(' ', depth * 2).Append(t.name).Append(" (").Append((int)MathF.Round(p.x)).Append(", ").Append((int)MathF.Round(p.y)).Append(')');
        if (t.GetComponent<Text>() is Text text) sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
        if (t.GetComponent<Image>() is Image image) sb.Append(" [").Append(image.sprite == null ? "none" : image.sprite.name).Append(' ').Append(image.color).Append(']');
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
    }

    /// <summary>The first active object (depth first) whose name is name, or whose hierarchy path
    /// ends with it; "A/B" also finds B under an A at any depth.</summary>
    public GameObject Find(string name)
    {
        var parts = name.Split('/');
        foreach (var root in Engine.SceneRoots())
        {
            var found = Find(root.transform, new List<string>(), parts);
            if (found != null) return found;
        }
        return null;
    }

    static GameObject Find(Transform t, List<string> chain, string[] parts)
    {
        if (!t.gameObject.activeSelf || t.name.StartsWith("[")) return null;
        chain.Add(t.name);
        if (t.name == parts[parts.Length - 1])
        {
            int j = parts.Length - 2;
            for (int i = chain.Count - 2; i >= 0 && j >= 0; i--)
                if (chain[i] == parts[j]) j--;
            if (j < 0) return t.gameObject;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            var found = Find(t.GetChild(i), chain, parts);
            if (found != null) return found;
        }
        chain.RemoveAt(chain.Count - 1);
        return null;
    }

    void Tap(string name, TextWriter output)
    {
        var target = Find(name);
        if (target == null) { output.WriteLine("not found: " + name); return; }
        var data = new PointerEventData { pointerId = 0, position = target.transform.position };
        bool handled = Send(target, data, ExecuteEvents.pointerDownHandler)
            | Send(target, data, ExecuteEvents.pointerUpHandler)
            | Send(target, data, ExecuteEvents.pointerClickHandler);
        if (!handled) output.WriteLine("nothing handles a tap on " + name);
        Engine.Frame();
    }

    /// <summary>Down on from, two drags of (20, 0) at its point, then (with to) enter on to and a
    /// drag to its point, then up on from; a frame after each step.</summary>
    void Drag(string from, string to, TextWriter output)
    {
        var a = Find(from);
        var b = to == null ? null : Find(to);
        if (a == null || to != null && b == null) { output.WriteLine("not found: " + (a == null ? from : to)); return; }
        Vector2 start = a.transform.position;
        var data = new PointerEventData { pointerId = 0, position = start };
        Send(a, data, ExecuteEvents.pointerDownHandler);
        Engine.Frame();
        for (int i = 0; i < 2; i++)
        {
            data.delta = new Vector2(20, 0);
            Send(a, data, ExecuteEvents.dragHandler);
            Engine.Frame();
        }
        if (b != null)
        {
            Vector2 end = b.transform.position;
            data.delta = Vector2.zero;
            data.position = end;
            Send(b, data, ExecuteEvents.pointerEnterHandler);
            Engine.Frame();
            data.delta = end - start;
            Send(a, data, ExecuteEvents.dragHandler);
            Engine.Frame();
        }
        data.delta = Vector2.zero;
        Send(a, data, ExecuteEvents.pointerUpHandler);
        Engine.Frame();
    }

    /// <summary>To the object or its nearest ancestor that handles the event, if it is still there.</summary>
    static bool Send<T>(GameObject target, PointerEventData data, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        for (var t = target == null ? null : target.transform; t != null; t = t.parent)
            if (ExecuteEvents.Execute(t.gameObject, data, handler)) return true;
        return false;
    }
}

public static class Program
{
    /// <summary>Starts the player and runs the commands read from standard input until quit.</summary>
    public static void Main()
    {
        var player = Player.Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") player.Do(line);
    }
}
