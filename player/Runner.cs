/*
 * Runs the game headless from script lines. Boot clears the engine, puts the game's static fields
 * back to their first values, collects engine output into Lines and loads a scene built by
 * SceneBook. Exec splits each line into a command and its arguments and calls Tap, Drag, Wait,
 * Show or Tree. Tap and Drag move the engine's pointer and step frames one at a time. Show and
 * Tree print a text picture of objects found by hierarchy path. A bad command, a missing object or
 * a bad number becomes an error line and does not end the run, so Boot must come before any
 * command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Bones2D;

/// <summary>
/// The engine's part: boots a scene, runs the frames and feeds the pointer from script commands.
/// </summary>
public static class Runner
{
    /// <summary>
    /// Every line the engine has printed since the last Boot, in order; Boot empties it.
    /// </summary>
    public static readonly List<string> Lines = new List<string>();

    /// <summary>Starts afresh at the named scene; prefs kept in prefsFile when given.</summary>
    public static void Boot(string scene = "MapPage", string prefsFile = null, int seed = -1, bool echo = false)
    {
        Engine.Reset();
        ResetGameStatics();
        Lines.Clear();
        // Each output line is kept, and is also written to the console when echo is set.
        Engine.Output = line => { Lines.Add(line); if (echo) Console.WriteLine(line); };
        PlayerPrefs.FilePath = prefsFile;
        // A negative seed, the default -1, leaves Unity's random state as it is, so only a seed of
        // 0 or more makes runs repeat.
        if (seed >= 0) UnityEngine.Random.InitState(seed);
        // The loaders are set before the load below, so the scene and any popup are built by
        // SceneBook.
        Engine.SceneLoader = SceneBook.Build;
        Engine.PrefabLoader = SceneBook.BuildPopup;
        SceneManager_Load(scene);
    }

    static void SceneManager_Load(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // One frame is stepped after the load, so the new scene has run once before the first
        // command.
        Engine.Step();
    }

    /// <summary>
    /// Each reassignable static field of the game's assembly, paired with the value it held when
    /// the first Boot ran; filled once and reused by every later Boot.
    /// </summary>
    static List<KeyValuePair<System.Reflection.FieldInfo, object>> s_statics;

    /// <summary>Statics of the game outlive a scene, as on a device; a new run starts them as they first were.</summary>
    static void ResetGameStatics()
    {
        // The snapshot is taken only on the first call, so every later run starts from the values
        // the statics had then.
        if (s_statics == null)
        {
            s_statics = new List<KeyValuePair<System.Reflection.FieldInfo, object>>();
            // Generic type definitions are skipped because their static fields cannot be read
            // without type arguments. Const and readonly fields are left out, so only fields that
            // can be assigned are kept.
            foreach (var type in typeof(GamePageManager).Assembly.GetTypes().Where(x => !x.IsGenericTypeDefinition))
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        s_statics.Add(new KeyValuePair<System.Reflection.FieldInfo, object>(field, field.GetValue(null)));
        }
        foreach (var pair in s_statics)
        {
            // Values other than collections, objects included, are written back as the very value
            // that was captured.
            object value = pair.Value;
            // A collection kept in a static starts empty again.
            if (value is System.Collections.IEnumerable && !(value is string))
                value = Activator.CreateInstance(value.GetType());
            pair.Key.SetValue(null, value);
        }
    }

    public static void Wait(float seconds)
    {
        // Advances the engine by the given seconds of game time.
        Engine.Run(seconds);
    }

    public static GameObject Find(string path)
    {
        var go = GameObject.Find(path);
        // GameObject.Find reaches only active objects, so an inactive object fails here; Exec
        // turns the exception into an error line.
        if (go == null) throw new ArgumentException("no active object " + path);
        return go;
    }

    /// <summary>Press and release over the object's centre.</summary>
    public static void Tap(string path)
    {
        // The pointer is held down for one frame and released for the next. A further frame
        // follows, so whatever reacts to the release has stepped before the next command.
        Vector3 p = ScreenCentre(Find(path));
        Engine.SetPointer(p, true);
        Engine.Step();
        Engine.SetPointer(p, false);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Press on path, move to target, sweep across its area for seconds, release.</summary>
    public static void Drag(string path, string target, float seconds = 0)
    {
        Vector3 from = ScreenCentre(Find(path));
        GameObject to = Find(target);
        Vector3 centre = ScreenCentre(to);
        Vector2 half = ScreenHalfSize(to);
        Engine.SetPointer(from, true);
        Engine.Step();
        // Ten frames glide from the press point to the target's centre; at i = 10 the fraction is
        // 1, so the last one lands exactly on the centre.
        const int moveFrames = 10;
        for (int i = 1; i <= moveFrames; i++)
        {
            Engine.SetPointer(Vector3.Lerp(from, centre, i / (float)moveFrames), true);
            Engine.Step();
        }
        // The sweep lasts seconds times the frame rate, in frames; at 60 frames a second, 1.5 s
        // gives 90 frames. A value of 0 gives no sweep, so the drag only moves and releases.
        int sweepFrames = Mathf.RoundToInt(seconds * Engine.FrameRate);
        for (int i = 1; i <= sweepFrames; i++)
        {
            // A zigzag that covers the whole area: across in 0.3 s, down and up in 2 s.
            float t = i / (float)Engine.FrameRate;
            // x runs a full cycle every 0.3 s and y every 2 s. At t = 0.15, Zigzag(0.5) = -1, so
            // the pointer is at the left edge.
            Vector3 p = centre + new Vector3(half.x * Zigzag(t / 0.3f), half.y * Zigzag(t / 2f), 0);
            Engine.SetPointer(p, true);
            Engine.Step();
        }
        // The release happens back at the centre, not at the last sweep point.
        Engine.SetPointer(centre, false);
        Engine.Step();
        Engine.Step();
    }

    // 1 at 0, -1 at 0.5, 1 again at 1.
    static float Zigzag(float u) => 2 * Mathf.Abs(2 * (u - (float)Math.Floor(u)) - 1) - 1;

    static Vector3 ScreenCentre(GameObject go)
    {
        // The position is the transform plus any BoxCollider2D offset scaled by lossyScale.
        // Rotation is not applied, and the screen depth is dropped below.
        Vector3 world = go.transform.position;
        var box = go.GetComponent<BoxCollider2D>();
        if (box != null)
        {
            Vector3 s = go.transform.lossyScale;
            world += new Vector3(box.offset.x * s.x, box.offset.y * s.y, 0);
        }
        // Needs a camera tagged as the main camera in the scene.
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        return new Vector3(screen.x, screen.y, 0);
    }

    /// <summary>
    /// The size comes from the box collider if there is one, else the RectTransform's sizeDelta,
    /// else the sprite's pixels at 100 a unit, and else half a unit. Each is scaled by lossyScale.
    /// </summary>
    static Vector2 ScreenHalfSize(GameObject go)
    {
        Vector3 s = go.transform.lossyScale;
        Vector2 size = new Vector2(0.5f, 0.5f);
        var box = go.GetComponent<BoxCollider2D>();
        var rect = go.GetComponent<RectTransform>();
        var sr = go.GetComponent<SpriteRenderer>();
        // Example: a 2 x 1 box at scale 1 gives a half size of 2*40 by 1*40, that is (80, 40)
        // pixels.
        if (box != null) size = new Vector2(box.size.x * s.x, box.size.y * s.y);
        else if (rect != null) size = new Vector2(rect.sizeDelta.x * s.x, rect.sizeDelta.y * s.y);
        else if (sr != null && sr.sprite != null) size = new Vector2(sr.sprite.rect.width / 100f * s.x, sr.sprite.rect.height / 100f * s.y);
        // World units to pixels (100 a unit on this screen), a little inside the edge.
        return size * 50f * 0.8f;
    }

    /// <summary>One line: active flag, world position, scale and each component's visible state.</summary>
    public static string Show(string path)
    {
        // FindAny is used so that inactive objects can still be described.
        var go = FindAny(path);
        var t = go.transform;
        var sb = new StringBuilder();
        sb.Append(path).Append(go.activeInHierarchy ? " active" : " inactive")
            .Append(" pos=").Append(V(t.position)).Append(" scale=").Append(V(t.localScale));
        foreach (var c in go.GetComponents<Component>())
        {
            // Each component matches only its first case, and components of other types add
            // nothing. Collider2D matches any 2D collider, which is printed under its own type
            // name.
            switch (c)
            {
                case SpriteRenderer sr:
                    sb.Append(" | SpriteRenderer ").Append(sr.enabled ? "" : "off ").Append("sprite=").Append(Name(sr.sprite)).Append(" a=").Append(F(sr.color.a));
                    break;
                case Image img:
                    sb.Append(" | Image sprite=").Append(Name(img.sprite)).Append(" a=").Append(F(img.color.a));
                    break;
                case RawImage raw:
                    sb.Append(" | RawImage texture=").Append(raw.texture == null ? "none" : raw.texture.name + " " + raw.texture.width + "x" + raw.texture.height);
                    break;
                case Collider2D col:
                    sb.Append(" | ").Append(c.GetType().Name).Append(col.enabled ? " on" : " off");
                    break;
                case Toggle tg:
                    sb.Append(" | Toggle ").Append(tg.isOn ? "on" : "off");
                    break;
                case Armature arm:
                    sb.Append(" | Armature");
                    // Only children of the child named "slots" that have a SpriteRenderer with a
                    // sprite are listed, each as name=sprite; without a "slots" child only the
                    // word Armature is shown.
                    var slots = arm.transform.Find("slots");
                    for (int i = 0; slots != null && i < slots.childCount; i++)
                    {
                        var slot = slots.GetChild(i).GetComponent<SpriteRenderer>();
                        if (slot != null && slot.sprite != null)
                            sb.Append(' ').Append(slots.GetChild(i).name).Append('=').Append(Name(slot.sprite));
                    }
                    break;
            }
        }
        return sb.ToString();
    }

    /// <summary>The hierarchy below path, or every root.</summary>
    public static string Tree(string path = null)
    {
        var sb = new StringBuilder();
        if (path == null)
        {
            // With no path, every root the engine reports is printed one after another.
            foreach (var root in Engine.GetRoots())
                Tree(root.transform, 0, sb);
        }
        else
        {
            Tree(FindAny(path).transform, 0, sb);
        }
        // The trim removes the last newline, so the text never ends with a line break.
        return sb.ToString().TrimEnd('\n');
    }

    static void Tree(Transform t, int depth, StringBuilder sb)
    {
        // Indents two spaces a level. "[off]" follows activeSelf, so a child of an inactive parent
        // is not marked. Components other than the Transform are listed by type name.
        sb.Append(new string(' ', depth * 2)).Append(t.name).Append(t.gameObject.activeSelf ? "" : " [off]").Append(" (")
            .Append(string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)))
            .Append(")\n");
        for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), depth + 1, sb);
    }

    /// <summary>Like GameObject.Find, but reaches inactive objects too, so show can tell they are off.</summary>
    static GameObject FindAny(string path)
    {
        var go = GameObject.Find(path);
        // An active object is found directly. Otherwise the first part of the path names a root,
        // and Transform.Find looks up the rest, which also reaches inactive children.
        if (go != null) return go;
        string[] parts = path.Split('/');
        // Several roots may share the name; the first that holds the rest of the path wins.
        foreach (var root in Engine.GetRoots().Where(x => x.name == parts[0]))
        {
            var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
            if (t != null) return t.gameObject;
        }
        throw new ArgumentException("no object " + path);
    }

    static string Name(Sprite s)
    {
        if (s == null) return "none";
        // Prefers the texture's name and falls back on the sprite's name when there is no texture
        // or its name is empty.
        return s.texture != null && !string.IsNullOrEmpty(s.texture.name) ? s.texture.name : s.name;
    }

    /// <summary>
    /// Uses the invariant culture with at most two decimals: 0.5 prints "0.5", 1 prints "1" and
    /// 0.125 prints "0.13".
    /// </summary>
    static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
    static string V(Vector3 v) => "(" + F(v.x) + "," + F(v.y) + "," + F(v.z) + ")";

    /// <summary>Runs one script line; an unknown command or object is an error line.</summary>
    public static void Exec(string line)
    {
        // Everything from '#' on is a comment. A line that is blank after that does nothing.
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        // A null separator splits on any whitespace, and empty pieces are dropped.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "tap": Tap(w[1]); break;
                // A missing argument raises IndexOutOfRangeException and a bad number raises
                // FormatException; both are caught below. "drag a b 1.5" sweeps for 1.5 s.
                case "drag": Drag(w[1], w[2], w.Length > 3 ? float.Parse(w[3], CultureInfo.InvariantCulture) : 0); break;
                case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "show": Engine.Print(Show(w[1])); break;
                case "tree": Engine.Print(Tree(w.Length > 1 ? w[1] : null)); break;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            // The message starts with the trimmed command, with its comment already removed.
            Engine.Error(new Exception(line.Trim() + ": " + e.Message));
        }
    }
}
