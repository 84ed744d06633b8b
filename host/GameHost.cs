/*
 * Runs the game as a console program: it builds and loads scenes through Scenes and Engine, reads
 * one command per line, and turns each command into simulated input followed by stepped frames.
 * Main owns the input loop; Run parses a line and sends it to a handler. Each handler finds its
 * target with Find, checks it, acts, and then steps at least one frame, so that the game reacts
 * before the next command. Bad input is reported and skipped rather than ending the run, and
 * player prefs are saved when the game quits or the input runs out.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds each scene, runs the frames and passes on the player's input
/// from typed commands (see README).
/// </summary>
public class GameHost
{
    /// <summary>
    /// The number of in-between frames a touch is held. A tap or a drag therefore lasts 12 frames:
    /// one down, ten held, one up.
    /// </summary>
    const int HeldFrames = 10;

    /// <summary>
    /// Scenes are registered before the first scene is loaded, and prefs are opened first as well.
    /// One frame is then stepped, so the scene has run once before any command comes in.
    /// </summary>
    public GameHost(string prefsFile, string firstScene = "Title")
    {
        Scenes.Register();
        Engine.Reset();
        PlayerPrefs.Open(prefsFile);
        Engine.SceneLoaded += name => Console.WriteLine("-- scene " + name);
        Engine.LoadScene(firstScene);
        Frames(1);
    }

    public static void Main(string[] args)
    {
        // Reads the prefs path from the word after --prefs. If the flag is missing, or is the last
        // word, prefs.json is used.
        int at = Array.IndexOf(args, "--prefs");
        GameHost host = new GameHost(at >= 0 && at + 1 < args.Length ? args[at + 1] : "prefs.json");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Echoes each non-blank command only when input is redirected, so a transcript run
            // from a file shows every command next to its output.
            if (Console.IsInputRedirected && line.Trim() != "")
                Console.WriteLine("> " + line.Trim());
            if (!host.Run(line))
                return;
        }
        // Reached when the input ends; the quit command saves and returns instead.
        PlayerPrefs.Save();
    }

    /// <summary>Runs one command; false when the game ends.</summary>
    public bool Run(string line)
    {
        // A null separator array splits on any whitespace, and removing empty entries drops
        // repeated spaces.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped as comments.
        if (w.Length == 0 || w[0].StartsWith("#"))
            return true;
        // A missing word throws IndexOutOfRangeException and a bad number throws FormatException;
        // both print the usage line. ArgumentException comes from the lookup and state checks
        // below and prints its own message. Either way the run goes on.
        try
        {
            switch (w[0])
            {
                case "press": Press(w[1]); break;
                // A tap is a drag that starts and ends at the same point.
                case "tap": Pointer(Point(w, 1), Point(w, 1)); break;
                case "drag": Pointer(Point(w, 1), Point(w, 3)); break;
                case "key":
                    if (w[1] != "escape")
                        throw new FormatException();
                    Input.PressKey(KeyCode.Escape);
                    Frames(1);
                    break;
                case "hit": Hit(w[1]); break;
                case "event": Event(w[1], w[2], w.Length > 3 ? Arg(w[3]) : null); break;
                // Turns seconds into whole frames, rounding up. The 0.001 keeps an exact multiple
                // from gaining a frame through float error: 0.1 s at 0.02 s per frame can divide
                // to 5.0000001, and this still gives 5. Zero or negative times step no frames.
                case "wait": Frames((int)Math.Ceiling(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.FrameLength - 0.001)); break;
                case "focus":
                    // Any word other than on is sent as losing focus.
                    Engine.Broadcast("OnApplicationFocus", w[1] == "on");
                    Frames(1);
                    break;
                case "show":
                    // With no path, every root object is printed; with a path, just that object's
                    // subtree.
                    foreach (GameObject go in w.Length > 1 ? new[] { Find(w[1]) } : Engine.Roots())
                        Show(go, 0);
                    break;
                case "prefs":
                    foreach (var p in PlayerPrefs.All)
                        Console.WriteLine(p.Key + " = " + p.Value);
                    break;
                case "quit":
                    // Saved here as well, because returning false makes Main return before its own
                    // save.
                    PlayerPrefs.Save();
                    return false;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("usage: press PATH | tap X Y | drag X1 Y1 X2 Y2 | key escape | hit PATH | event PATH METHOD [ARG] | wait SECONDS | focus off|on | show [PATH] | prefs | quit");
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
        }
        return true;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step();
    }

    static Vector2 Point(string[] w, int at)
    {
        return new Vector2(float.Parse(w[at], CultureInfo.InvariantCulture), float.Parse(w[at + 1], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Tries bool first, then int, then float with the invariant culture, and falls back to the raw
    /// text. So "true" gives true, "3" gives int 3, "3.5" gives float 3.5 and "abc" stays a string.
    /// </summary>
    static object Arg(string text)
    {
        if (bool.TryParse(text, out bool b))
            return b;
        if (int.TryParse(text, out int i))
            return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
            return f;
        return text;
    }

    /// <summary>The object at a slash-separated path of names from a root object.</summary>
    public static GameObject Find(string path)
    {
        // Splits only at the first slash. The rest of the path, slashes included, goes to
        // Transform.Find under the root. Every root with a matching name is tried in turn, and the
        // first that holds the rest of the path wins.
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (GameObject root in Engine.Roots())
            if (root.name == parts[0])
            {
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null)
                    return t.gameObject;
            }
        throw new ArgumentException("no object at " + path);
    }

    /// <summary>
    /// Adds to Find the check that the object and all its parents are active, so that commands
    /// never act on hidden UI.
    /// </summary>
    static GameObject Active(string path)
    {
        GameObject go = Find(path);
        if (!go.activeInHierarchy)
            throw new ArgumentException(path + " is not active");
        return go;
    }

    static void Press(string path)
    {
        Button button = Active(path).GetComponent<Button>();
        if (button == null)
            throw new ArgumentException(path + " is not a button");
        // A button that is disabled or not interactable is refused, the way a real click would do
        // nothing.
        if (!button.interactable || !button.enabled)
            throw new ArgumentException(path + " is not interactable");
        button.onClick.Invoke();
        Frames(1);
    }

    /// <summary>A touch: down, held while it moves from one point to the other, up.</summary>
    static void Pointer(Vector2 from, Vector2 to)
    {
        Input.Feed(from, true);
        Frames(1);
        for (int i = 1; i <= HeldFrames; i++)
        {
            // Moves in equal steps from from to to. At i = HeldFrames the fraction is 1, so the
            // last held frame is already at the end point, where the touch is then released.
            Input.Feed(from + (to - from) * ((float)i / HeldFrames), true);
            Frames(1);
        }
        Input.Feed(to, false);
        Frames(1);
    }

    /// <summary>
    /// The ball in play touches the collider at the path. Each side gets the engine's messages, the
    /// contact at the ball and its normal pointing from the other side to it.
    /// </summary>
    static void Hit(string path)
    {
        // Takes whichever Ball FindObjectOfType returns; the command assumes there is one ball in
        // play.
        Ball ball = UnityEngine.Object.FindObjectOfType<Ball>();
        if (ball == null)
            throw new ArgumentException("no ball in play");
        GameObject target = Active(path);
        Collider2D other = target.GetComponent<Collider2D>();
        if (other == null || !other.enabled)
            throw new ArgumentException(path + " has no enabled collider");
        // Blocks are built on layer 8 (see Body in Scenes), so a block or changing-block shape
        // found on layer 0 is refused with the out-of-play message.
        if (target.layer == 0 && (target.GetComponent<BlockManager>() != null || target.GetComponent<ChangingBlock>() != null))
            throw new ArgumentException(path + " was hit and is out of play until the blocks are restored");
        Collider2D own = ball.GetComponent<Collider2D>();
        Vector2 at = ball.transform.position;
        // The normal points from the target's centre to the ball. The ball's contact gets this
        // normal and the target's contact gets its reverse, so each side's normal points at
        // itself.
        Vector2 normal = (at - (Vector2)target.transform.position).normalized;
        // If either collider is a trigger, both sides get trigger messages carrying the other
        // collider. Otherwise both get collision messages carrying a Collision2D.
        bool trigger = own.isTrigger || other.isTrigger;
        // Enter and Exit are sent together, with no frame between them, and the one frame is
        // stepped after both.
        foreach (string phase in new[] { "Enter2D", "Exit2D" })
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            // DontRequireReceiver lets objects without a handler for the message ignore it.
            target.SendMessage(message, trigger ? (object)own : new Collision2D(own, new ContactPoint2D(at, -normal)), SendMessageOptions.DontRequireReceiver);
            ball.SendMessage(message, trigger ? (object)other : new Collision2D(other, new ContactPoint2D(at, normal)), SendMessageOptions.DontRequireReceiver);
        }
        Frames(1);
    }

    /// <summary>An animation event: the method is called on the object's scripts.</summary>
    static void Event(string path, string method, object arg)
    {
        Active(path).SendMessage(method, arg);
        Frames(1);
    }

    static void Show(GameObject go, int depth)
    {
        // An inactive object is skipped together with its whole subtree, which matches what the
        // Active checks allow.
        if (!go.activeInHierarchy)
            return;
        string line = new string(' ', depth * 2) + go.name;
        Text text = go.GetComponent<Text>();
        // Newlines are flattened so that each object prints on a single line.
        if (text != null && text.enabled && text.text != "")
            line += " \"" + text.text.Replace("\n", " ") + "\"";
        Button button = go.GetComponent<Button>();
        if (button != null)
            line += button.interactable ? " [button]" : " [button: off]";
        Animator animator = go.GetComponent<Animator>();
        if (animator != null && animator.LastState != null)
            line += " <" + animator.LastState + ">";
        Console.WriteLine(line);
        foreach (Transform child in go.transform)
            Show(child.gameObject, depth + 1);
    }
}
