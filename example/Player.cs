/*
 * Runs one text command line at a time against the running scene and can print the visible UI tree
 * as text. Execute splits the line and dispatches on its first word: timed waits go to Engine.Run,
 * while click, hold and send first find an active object through Act, which runs the action, logs
 * any exception it throws and then advances one frame with Engine.Step. Click and Hold call the
 * pointer handlers of the scripts on that object itself, and Send uses SendMessage. Screen walks
 * every root with Describe and then adds the lines of the GUI labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's console: each command line waits, presses, holds, types or sends to the scene, or
/// prints the screen as text. The program and the tests drive the game through it.
/// </summary>
public static class Player
{
    public static void Execute(string line)
    {
        // Echoing each command first keeps it next to its output, so a transcript shows which
        // command produced which lines.
        Console.WriteLine("> " + line);
        // Because empty entries are dropped, repeated spaces between words are harmless, and a
        // blank or all-space line yields no words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    // A wait lets the game run for the given seconds with no input, e.g. "wait
                    // 0.5".
                    Engine.Run(Seconds(words[1]));
                    break;
                case "click":
                    Act(words[1], go => Click(go));
                    break;
                case "hold":
                    // The seconds are parsed before the object is looked up, so a bad number is
                    // reported even when the object is missing.
                    float seconds = Seconds(words[2]);
                    Act(words[1], go => Hold(go, seconds));
                    break;
                case "key":
                    // The key name is matched ignoring case, so "key space" and "key Space" both
                    // give KeyCode.Space; one frame is then stepped so the game can read the
                    // press.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    Engine.Step();
                    break;
                case "send":
                    string method = words[2];
                    // The fourth word is optional; without it the message is sent with no
                    // argument.
                    object arg = words.Length > 3 ? Arg(words[3]) : null;
                    Act(words[1], go => Send(go, method, arg));
                    break;
                case "show":
                    Console.Write(Screen());
                    break;
                // Nothing happens here; the loop in Program stops once it sees the line "quit".
                case "quit":
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0] + " (wait, click, hold, key, send, show, quit)");
                    break;
            }
        }
        catch (IndexOutOfRangeException)
        {
            // Reading a word the line does not have, such as "click" with no name, throws and
            // lands here.
            Console.WriteLine("missing argument: " + line);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException)
        {
            // An unknown key name throws ArgumentException and an unparsable number throws
            // FormatException; both are reported without stopping the program.
            Console.WriteLine("bad argument: " + line);
        }
    }

    /// <summary>What `show` prints: the scene name, each active object that shows something, GUI labels.</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in Engine.Roots())
        {
            Describe(root.transform, 0, sb);
        }
        foreach (string label in Engine.GuiLabels)
        {
            foreach (string part in label.Split('\n'))
            {
                if (part.Trim().Length > 0)
                {
                    sb.AppendLine("GUI: " + part.TrimEnd('\r'));
                }
            }
        }
        return sb.ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        // An object that is itself inactive is skipped together with everything below it, even
        // children that are active themselves.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        string what = "";
        Text text = t.GetComponent<Text>();
        if (text != null)
        {
            // Line breaks are flattened so each object stays on one output line.
            what += " \"" + (text.text ?? "").Replace("\r", "").Replace("\n", " ") + "\"";
        }
        Image image = t.GetComponent<Image>();
        if (image != null)
        {
            // The fill is shown only while it is below 1, e.g. an exp bar filled to 0.5 prints
            // "[exp_bar fill 0.50]".
            what += " [" + (image.sprite != null ? image.sprite.name : "-")
                + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") + "]";
        }
        Button button = t.GetComponent<Button>();
        if (button != null)
        {
            what += button.enabled && button.interactable ? " (button)" : " (button off)";
        }
        // A container that shows nothing itself is named only when something below it shows.
        StringBuilder below = new StringBuilder();
        for (int i = 0; i < t.childCount; i++)
        {
            Describe(t.GetChild(i), depth + 1, below);
        }
        if (what.Length > 0 || below.Length > 0)
        {
            // Each depth level indents two spaces, and the object's line comes before the lines of
            // its children.
            sb.AppendLine(new string(' ', depth * 2) + t.name + what);
            sb.Append(below);
        }
    }

    static float Seconds(string word)
    {
        // The invariant culture makes "0.5" parse the same on every machine locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static object Arg(string word)
    {
        int i;
        float f;
        // Integers are tried first, so "3" becomes an int, "2.5" a float and anything else stays a
        // string.
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
        {
            return i;
        }
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            return f;
        }
        return word;
    }

    /// <summary>Finds the active object by name or path and acts on it; the game's own exceptions are logged, as Unity's UI logs them.</summary>
    static void Act(string name, Action<GameObject> action)
    {
        // GameObject.Find returns only active objects and accepts a path such as "Top/BtnShop".
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Console.WriteLine("no active object: " + name);
            return;
        }
        try
        {
            action(go);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        // A frame is stepped even when the action threw, so its partial effects still run on.
        Engine.Step();
    }

    static void Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        // A disabled or non-interactable button does not fire its onClick, but the other pointer
        // handlers below still run.
        if (button != null && button.enabled && button.interactable)
        {
            button.onClick.Invoke();
        }
        PointerEventData data = new PointerEventData(EventSystem.current);
        bool mouseDown = false;
        foreach (MonoBehaviour c in Own(go))
        {
            // The Button is skipped because it also handles pointer clicks, and calling it here
            // would fire onClick a second time.
            if ((object)c == button)
            {
                continue;
            }
            if (c is IPointerDownHandler)
            {
                ((IPointerDownHandler)c).OnPointerDown(data);
            }
            if (c is IPointerUpHandler)
            {
                ((IPointerUpHandler)c).OnPointerUp(data);
            }
            if (c is IPointerClickHandler)
            {
                ((IPointerClickHandler)c).OnPointerClick(data);
            }
            // Scripts that use OnMouseDown rather than pointer interfaces are found by reflection.
            mouseDown |= c.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null;
        }
        if (mouseDown)
        {
            // SendMessage reaches every script on the object, so it is sent once after the loop
            // instead of once per script.
            go.SendMessage("OnMouseDown");
        }
    }

    static void Hold(GameObject go, float seconds)
    {
        PointerEventData data = new PointerEventData(EventSystem.current);
        foreach (MonoBehaviour c in Own(go))
        {
            if (c is IPointerDownHandler)
            {
                ((IPointerDownHandler)c).OnPointerDown(data);
            }
        }
        // The pointer stays down while the game runs for the hold time, and the same event data is
        // passed to the matching up calls.
        Engine.Run(seconds);
        foreach (MonoBehaviour c in Own(go))
        {
            if (c is IPointerUpHandler)
            {
                ((IPointerUpHandler)c).OnPointerUp(data);
            }
        }
    }

    /// <summary>The scripts on the object itself (not its children).</summary>
    static List<MonoBehaviour> Own(GameObject go)
    {
        // Only the object's own scripts are kept, so a press never reaches handlers on its
        // children.
        return new List<MonoBehaviour>(go.GetComponentsInChildren<MonoBehaviour>())
            .FindAll(c => c.gameObject == go);
    }

    static void Send(GameObject go, string method, object arg)
    {
        if (arg == null)
        {
            go.SendMessage(method);
        }
        else
        {
            go.SendMessage(method, arg);
        }
    }
}
