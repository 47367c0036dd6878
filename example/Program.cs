/*
 * Runs the game without a player: Main reads options and a command script, Start sets a fixed
 * 1920x1080 screen and loads the preload scene, and Run turns each script line into touches,
 * clicks, key presses or state dumps. Touches are kept in a dictionary keyed by finger id. Press,
 * Release and Drag only edit that dictionary; Frame hands it to Input, steps the engine one
 * sixtieth of a second, then drops ended touches and makes the rest stationary. So each input
 * change needs a Frame before the game sees it, and a Began or Moved phase lasts exactly one
 * frame. Click and Show find objects by searching the scene and skip those under a CanvasGroup at
 * alpha 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: registers the scenes, starts the preload scene, runs the engine loop at 60 frames a
/// second and plays typed commands, one a line, from standard input or a file.
/// </summary>
public static class Host
{
    public const float FRAME = 1f / 60f;

    // Pointer handlers of UI objects (sliders) by object name, registered by the scene builders.
    public static Dictionary<string, Action<Vector2>> Pointer = new Dictionary<string, Action<Vector2>>();

    /// <summary>
    /// The touches held between frames, keyed by finger id.
    /// </summary>
    static readonly Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();
    /// <summary>
    /// -1 means no tap yet, so the first tap can never count as a second one.
    /// </summary>
    static float lastTapTime = -1;
    static Vector2 lastTapPosition;

    public static void Main(string[] args)
    {
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            // "--data" takes the next argument as the PlayerPrefs folder; any other argument is
            // read as the command file, and a later one replaces an earlier one.
            if (args[i] == "--data" && i + 1 < args.Length)
                PlayerPrefs.Folder = args[++i];
            else
                input = new StreamReader(args[i]);
        }
        Start();
        string line;
        // Stops at the end of the input or when Run returns false for "quit".
        while ((line = input.ReadLine()) != null)
        {
            if (!Run(line))
                break;
        }
    }

    // Screen, scenes and the first scene, as the game starts.
    public static void Start()
    {
        // Clearing the fingers lets Start run again without touches left over from before.
        fingers.Clear();
        Screen.width = 1920;
        Screen.height = 1080;
        Screen.dpi = 400;
        Scenes.Register();
        SceneManager.LoadScene(DontDestroyCanvas.PRELOAD_SCENE);
        // One frame lets the preload scene build before the first command.
        Frame();
    }

    public static void Frame()
    {
        // Ordering by finger id keeps finger 0 first when two fingers are held.
        Input.SetTouches(fingers.Values.OrderBy(t => t.fingerId).ToArray());
        Engine.Step(FRAME);
        // ToArray copies the values because the loop writes to the dictionary. An ended touch was
        // seen for the frame just stepped and is now removed; the others become Stationary with
        // zero delta.
        foreach (Touch t in fingers.Values.ToArray())
        {
            Touch next = t;
            if (t.phase == TouchPhase.Ended)
            {
                fingers.Remove(t.fingerId);
                continue;
            }
            next.phase = TouchPhase.Stationary;
            next.deltaPosition = Vector2.zero;
            fingers[t.fingerId] = next;
        }
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames: "wait 0.5" steps 30 frames, while "wait 0.005" rounds to 0 and
        // steps none.
        for (int frames = Mathf.RoundToInt(seconds / FRAME); frames > 0; frames--)
            Frame();
    }

    // Runs one command line; false on quit.
    public static bool Run(string line)
    {
        int hash = line.IndexOf('#');
        if (hash >= 0)
            line = line.Substring(0, hash);
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return true;
        // The invariant culture reads "1.5" the same in any locale. A missing argument throws
        // IndexOutOfRangeException, and a malformed one throws FormatException.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        int frames = 1;
        switch (w[0])
        {
            case "wait":
                Wait(F(1));
                break;
            case "touch":
                Press(0, new Vector2(F(1), F(2)), 1);
                Frame();
                break;
            case "move":
                // The optional third number is the frame count, truncated by the cast: "move 100
                // 200 10.7" moves over 10 frames.
                Drag(new[] { new Vector2(F(1), F(2)) }, w.Length > 3 ? (int)F(3) : 1);
                break;
            case "release":
                Release(0);
                Frame();
                break;
            case "tap":
                Vector2 p = new Vector2(F(1), F(2));
                // A tap under 0.5 s of game time and under 20 pixels from the previous one gets
                // tapCount 2. For example, taps at (100,100) and then (110,105) are about 11.2
                // apart. Each tap itself takes two frames, about 0.033 s.
                bool second = lastTapTime >= 0 && Time.time - lastTapTime < 0.5f && (p - lastTapPosition).magnitude < 20;
                lastTapTime = Time.time;
                lastTapPosition = p;
                Press(0, p, second ? 2 : 1);
                Frame();
                Release(0);
                Frame();
                break;
            case "two":
                Press(0, new Vector2(F(1), F(2)), 1);
                Press(1, new Vector2(F(3), F(4)), 1);
                Frame();
                break;
            case "twomove":
                if (w.Length > 5)
                    frames = (int)F(5);
                Drag(new[] { new Vector2(F(1), F(2)), new Vector2(F(3), F(4)) }, frames);
                break;
            case "tworelease":
                Release(0);
                Release(1);
                Frame();
                break;
            case "click":
                Click(w[1]);
                Frame();
                break;
            case "pointer":
                if (Pointer.TryGetValue(w[1], out Action<Vector2> handler))
                    handler(new Vector2(F(2), F(3)));
                else
                    Console.WriteLine("no pointer target " + w[1]);
                Frame();
                break;
            case "key":
                // Key names are case-insensitive, so "key escape" gives KeyCode.Escape.
                Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                Frame();
                break;
            case "show":
                Console.Write(Show());
                break;
            case "prefs":
                foreach (var kv in PlayerPrefs.All)
                    Console.WriteLine(kv.Key + " = " + kv.Value);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
        return true;
    }

    static void Press(int id, Vector2 position, int tapCount)
    {
        // Replaces any touch already held under the same id.
        fingers[id] = new Touch { fingerId = id, position = position, phase = TouchPhase.Began, deltaTime = FRAME, tapCount = tapCount };
    }

    static void Release(int id)
    {
        // Releasing a finger that is not held does nothing.
        if (fingers.TryGetValue(id, out Touch t))
        {
            t.phase = TouchPhase.Ended;
            t.deltaPosition = Vector2.zero;
            fingers[id] = t;
        }
    }

    // Moves the held fingers to the targets in equal steps over the frames.
    static void Drag(Vector2[] targets, int frames)
    {
        frames = Math.Max(1, frames);
        // Each held finger starts from its current position; a finger that is not held would start
        // at its target.
        Vector2[] starts = targets.Select((_, i) => fingers.TryGetValue(i, out Touch t) ? t.position : targets[i]).ToArray();
        for (int f = 1; f <= frames; f++)
        {
            // The loop stops at the first index that is not held, so finger 1 never moves while
            // finger 0 is up.
            for (int i = 0; i < targets.Length && fingers.ContainsKey(i); i++)
            {
                Touch t = fingers[i];
                // With a start of (0,0), a target of (30,0) and 3 frames, x goes 10, 20, 30 with a
                // delta of 10 each frame.
                Vector2 next = Vector2.Lerp(starts[i], targets[i], (float)f / frames);
                t.deltaPosition = next - t.position;
                t.position = next;
                t.phase = TouchPhase.Moved;
                fingers[i] = t;
            }
            Frame();
        }
    }

    public static bool Click(string name)
    {
        // Takes the first visible button with that exact name; hidden duplicates are passed over.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name && Visible(b));
        if (button == null)
        {
            Console.WriteLine("no active button " + name);
            return false;
        }
        button.OnSubmit(null);
        return true;
    }

    public static string Show()
    {
        var s = new System.Text.StringBuilder();
        s.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        Camera cam = Camera.main;
        TheBall ball = UnityEngine.Object.FindObjectOfType<TheBall>();
        if (ball != null)
            s.AppendLine("ball: " + Where(ball.transform, cam) + " moving " + ball.isMoving + " surface " + Kit.Get<object>(ball, "currentSurface"));
        ZuckoController golfer = UnityEngine.Object.FindObjectOfType<ZuckoController>();
        if (golfer != null)
            s.AppendLine("golfer: " + Where(golfer.transform, cam) + " state " + Kit.Get<object>(golfer, "zuckoState"));
        if (cam != null)
            s.AppendLine("camera: " + cam.transform.position);
        InputManager input = UnityEngine.Object.FindObjectOfType<InputManager>();
        if (input != null)
            s.AppendLine("input: " + Kit.Get<object>(input, "inputState"));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Only enabled, non-empty, visible texts are listed, with line breaks shown as " / "
            // so each text stays on one output line.
            if (text.enabled && text.text.Length > 0 && Visible(text))
                s.AppendLine("text " + text.gameObject.name + ": " + text.text.Replace("\n", " / "));
        }
        return s.ToString();
    }

    // Not under a faded-out panel (a CanvasGroup at alpha 0).
    static bool Visible(Component c)
    {
        // Walks up from the component to the root. Any ancestor group at alpha exactly 0 hides it;
        // a partly faded group still counts as visible.
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha == 0)
                return false;
        }
        return true;
    }

    static string Where(Transform t, Camera cam)
    {
        // The cast to Vector2 drops the depth that WorldToScreenPoint returns in z.
        string screen = cam != null ? " screen " + (Vector2)cam.WorldToScreenPoint(t.position) : "";
        return "world " + t.position + screen;
    }
}
