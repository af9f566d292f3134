// The host's part of the Unity engine: starts the player on scene 0, runs frames and turns typed
// commands into the clicks, key presses, drags and button events a player would make.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs each line of standard input as one command until the input ends; the first argument, if
    /// any, names the PlayerPrefs file.
    /// </summary>
    public static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : "PlayerPrefs.prefs");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Only FormatException, ArgumentException and IndexOutOfRangeException are reported as
            // a bad command, such as frames with no count or key with a name KeyCode lacks; any
            // other exception leaves Main.
            try { Run(line); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    // Loads scene 0 and runs its first frame, as the player does before anyone can click.
    public static void Boot(string prefsPath)
    {
        Host.Boot(prefsPath, Scene0.Build);
        Host.Frame();
    }

    public static void Run(string line)
    {
        // Splits on whitespace but keeps a double-quoted run as one word without its quotes: click
        // "New game" gives the two words click and New game.
        string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        float x, z;
        // Exactly two numbers after click mean a map point, as in click 3 5; any other second word
        // is taken as an object's name.
        bool onMap = words.Length == 3 && words[0] == "click" && float.TryParse(words[1], out x) && float.TryParse(words[2], out z);
        // Only commands whose second word names an object look it up; frames, key and gui read a
        // count, a key name or a button label there, and a map click has no name.
        GameObject target = words.Length > 1 && !onMap && words[0] != "frames" && words[0] != "key" && words[0] != "gui" ? Target(words[1]) : null;
        // An empty or blank line has no words and does nothing.
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "frames":
                // Runs the given number of frames; zero or a negative count runs none.
                for (int i = int.Parse(words[1]); i > 0; i--)
                    Host.Frame();
                break;
            case "click":
                if (onMap)
                    ClickMap(float.Parse(words[1]), float.Parse(words[2]));
                else if (target != null)
                    Host.Click(target);
                break;
            case "send":
                if (target == null)
                    break;
                int number;
                // The message goes to the nearest object up the hierarchy with a public method of
                // that name; a fourth word is sent as an int when it parses, as in send Name
                // Method 2, and as a string otherwise.
                target = WithMethod(target, words[2]);
                if (words.Length < 4)
                    target.SendMessage(words[2]);
                else if (int.TryParse(words[3], out number))
                    target.SendMessage(words[2], number);
                else
                    target.SendMessage(words[2], words[3]);
                break;
            case "drag":
                if (target != null)
                    Drag(WithMethod(target, "BeginDrag"), float.Parse(words[2]), float.Parse(words[3]));
                break;
            case "pick":
                // The index goes to the dropdown on the named object or its nearest parent; a name
                // with no dropdown does nothing.
                Dropdown dropdown = target == null ? null : target.GetComponentInParent<Dropdown>();
                if (dropdown != null)
                    dropdown.value = int.Parse(words[2]);
                break;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(words[1]));
                // A frame follows at once, since the key counts as pressed during the next frame
                // only.
                Host.Frame();
                break;
            case "gui":
                Host.PressButton(words[1]);
                // The press is read in the next frame's OnGUI pass, so one frame is run at once.
                Host.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    // An object by name, or else the object showing that text.
    static GameObject Target(string name)
    {
        // A name lookup first; failing that, the first active object whose enabled Text reads
        // exactly the given string, which is how a quoted caption finds its button.
        GameObject go = GameObject.Find(name) ?? Host.Scene.FirstOrDefault(o => o.activeInHierarchy && Shown(o) == name);
        if (go == null)
            Console.WriteLine("nothing on screen called " + name);
        return go;
    }

    static string Shown(GameObject go)
    {
        Text text = go.GetComponent<Text>();
        return text != null && text.enabled ? text.text : null;
    }

    // The object itself or its nearest parent with a script that has the method.
    static GameObject WithMethod(GameObject go, string method)
    {
        // GetMethods without flags sees public methods only, so a private handler does not count;
        // with no match up to the root the object itself is returned.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.gameObject.GetComponents<MonoBehaviour>().Any(mb => mb.GetType().GetMethods().Any(m => m.Name == method)))
                return t.gameObject;
        return go;
    }

    static void ClickMap(float x, float z)
    {
        RaycastHit hit;
        // The ray starts 100 units above the point and points down with a length of 200, so it
        // finds colliders between heights 100 and -100.
        if (Physics.Raycast(new Ray(new Vector3(x, 100, z), Vector3.down), out hit, 200))
        {
            Console.WriteLine("clicked " + hit.collider.name + " at " + hit.collider.transform.position);
            Host.Click(hit.collider.gameObject);
        }
        else
            Console.WriteLine("nothing there");
    }

    // What the card's event trigger does: BeginDrag, OnDrag, then EndDrag for a card in the list
    // or Remove for a squad slot.
    static void Drag(GameObject card, float dx, float dy)
    {
        PointerEventData pointer = new PointerEventData { delta = new Vector2(dx, dy) };
        GameObject select = GameObject.Find("SquadSelect");
        // A card that is one of the picker's four squad slots is removed rather than dropped;
        // without a SquadSelect object every card counts as a list card.
        bool slot = select != null && select.GetComponent<Squadpicker>().currSquadButtons.Contains(card);
        card.SendMessage("BeginDrag", pointer);
        card.SendMessage("OnDrag", pointer);
        card.SendMessage(slot ? "Remove" : "EndDrag", pointer);
    }

    static void Show()
    {
        // Prints every active object with non-empty text, then the IMGUI lines from the last
        // frame.
        foreach (GameObject go in Host.Scene.Where(o => o.activeInHierarchy && !string.IsNullOrEmpty(Shown(o))))
            Console.WriteLine(go.name + ": " + Shown(go));
        foreach (string drawn in Host.drawn)
            Console.WriteLine(drawn);
    }
}
