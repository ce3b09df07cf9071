/*
 * Drives the game from typed commands in place of the engine's player loop and input. The
 * constructor registers the scenes, fixes every frame at 0.02 seconds and loads the main menu. Run
 * splits a command line and turns it into a button click, a dropdown choice, a mouse press on a
 * world object, an axis value or a run of frames. Look prints what is on the screen. Each action
 * is followed by one Engine.Frame, so that its effects, such as a scene load queued by a listener,
 * have happened before the next command is read. HasQuit, set by the quitting event, ends waits
 * and Program's read loop.
 */
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the main menu, runs the frames and carries out typed commands.
/// </summary>
public class Host
{
    /// <summary>
    /// Set only from the Application.quitting handler, and it never turns back to false.
    /// </summary>
    public bool HasQuit { get; private set; }

    public Host(int? seed)
    {
        // With a seed given, Random is seeded before any scene is built, so every later random
        // draw follows from that seed.
        if (seed != null)
            Random.InitState(seed.Value);
        Scenes.Register();
        // Every frame advances the clock by this fixed step, so wait 1 runs 50 frames.
        Time.deltaTime = 0.02f;
        Application.quitting += () => HasQuit = true;
        // The load is only queued; the Frame below builds the menu and awakens it.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public void Run(string line)
    {
        // Runs of spaces collapse here, and labels are rejoined with single spaces, so "click End
        // Turn" still finds End Turn.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "click" when words.Length > 1:
                Click(string.Join(' ', words.Skip(1)));
                break;
            case "choose" when words.Length == 3:
                Choose(words[1], words[2]);
                break;
            // K is 1-based and defaults to 1; a third word that is not a number makes this case
            // fail and falls through to the unknown-command message.
            case "left" or "right" when words.Length == 2 || (words.Length == 3 && int.TryParse(words[2], out _)):
                Press(words[0] == "left" ? 0 : 1, words[1], words.Length == 3 ? int.Parse(words[2]) : 1);
                break;
            // Only the two axis names are accepted, and the value is read with the invariant
            // culture, so 0.5 parses under any locale.
            case "hold" when words.Length == 3 && words[1] is "Horizontal" or "Vertical" && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                Input.SetAxis(words[1], value);
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // The 1e-4 margin keeps float rounding from adding a frame: wait 0.1 runs five
                // frames of 0.02, not six. A quit during the wait stops it at once.
                for (float time = 0f; time < seconds - 1e-4f && !HasQuit; time += Time.deltaTime)
                    Engine.Frame();
                break;
            case "look":
                Console.Write(Look());
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    private void Click(string label)
    {
        // Takes the first active button whose object name matches; Look lists these names in
        // brackets.
        Button button = Engine.Live<Button>().FirstOrDefault(x => x.name == label);
        if (button == null)
        {
            Console.WriteLine("No button \"" + label + "\" on the screen.");
            return;
        }
        // A throwing listener is logged, not raised, so the session goes on and the frame below
        // still runs.
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }
        Engine.Frame();
    }

    private void Choose(string member, string option)
    {
        // Dropdowns are named after their character plus Moves, so "choose Templar 1" finds
        // TemplarMoves.
        TMP_Dropdown dropdown = Engine.Live<TMP_Dropdown>().FirstOrDefault(x => x.name == member + "Moves");
        if (dropdown == null || !dropdown.interactable || !int.TryParse(option, out int index) || index < 0 || index >= dropdown.options.Count)
        {
            Console.WriteLine("No usable choice " + option + " for " + member + " on the screen.");
            return;
        }
        // The dropdown fires its change event only when the index differs from the current one.
        dropdown.value = index;
        Engine.Frame();
    }

    /// <summary>
    /// Puts the mouse on the K-th active object of that name and presses the button for one frame.
    /// </summary>
    private void Press(int button, string name, int k)
    {
        // ElementAtOrDefault gives null for a K of 0 or less, or past the count, which ends in the
        // not-in-view message.
        GameObject target = Engine.ActiveObjects().Where(x => x.name == name).ElementAtOrDefault(k - 1);
        Camera camera = Camera.main;
        if (target == null || camera == null)
        {
            Console.WriteLine("No " + name + " " + k + " in view.");
            return;
        }
        Collider collider = target.GetComponent<Collider>();
        // Aims at the collider's center, which sits one unit above the feet for characters,
        // projected through the main camera.
        Input.mousePosition = camera.WorldToScreenPoint(target.transform.position + (collider != null ? collider.center : Vector3.zero));
        Input.PressMouseButton(button);
        Engine.Frame();
    }

    /// <summary>
    /// The loaded scene, each active canvas with its texts, dropdowns, sliders and buttons, then the
    /// active objects of the world.
    /// </summary>
    public string Look()
    {
        StringBuilder text = new StringBuilder("Scene " + SceneManager.loadedScene + "\n");
        // Only canvases on active objects are listed, so hidden screens such as the lose screen
        // are left out.
        foreach (Canvas canvas in Engine.Live<Canvas>())
        {
            text.AppendLine("Canvas " + canvas.name);
            Describe(canvas.transform, text, "  ");
        }
        text.AppendLine("World");
        Camera main = Camera.main;
        if (main != null)
            text.AppendLine("  Camera " + main.name + " at " + main.transform.position + " facing " + main.transform.forward);
        foreach (GameObject gameObject in Engine.ActiveObjects())
        {
            string at = " at " + gameObject.transform.position;
            // One object can give several lines, one for each of these components it carries.
            if (gameObject.GetComponent<PlayerMovement>() is PlayerMovement player)
                text.AppendLine("  " + gameObject.name + at + " heading " + gameObject.transform.eulerAngles.y.ToString("F0", CultureInfo.InvariantCulture) + ", running " + player.animator.GetBool("IsRunning"));
            if (gameObject.GetComponent<DungeonRoom>() is DungeonRoom room)
                text.AppendLine("  Room " + gameObject.name + at + ", doors " + room.connections + (room.bossTrigger.activeSelf ? ", boss trigger on" : ""));
            if (gameObject.GetComponent<TurnBasedCharacter>() is TurnBasedCharacter character)
                text.AppendLine("  Character " + gameObject.name + at + ", health " + character.CurrentHealth + "/" + character.maxHealth
                    + string.Concat(gameObject.transform.Cast<Transform>().Where(x => x.gameObject.activeSelf).Select(x => ", " + x.name + " on")));
            if (gameObject.GetComponent<DelayActive>() is DelayActive effect)
                text.AppendLine("  Effect " + gameObject.name + at + ", turned " + gameObject.transform.eulerAngles + ", " + string.Join(", ", effect.m_activeObj.Select(x => x.name + (x.activeSelf ? " on" : " off"))));
        }
        return text.ToString();
    }

    private static void Describe(Transform parent, StringBuilder text, string indent)
    {
        foreach (Transform child in parent)
        {
            GameObject gameObject = child.gameObject;
            // Skipping an inactive child also skips its whole subtree, because the recursion below
            // is never reached.
            if (!gameObject.activeSelf)
                continue;
            if (gameObject.GetComponent<TMP_Text>() is TMP_Text label && label.enabled)
                text.AppendLine(indent + gameObject.name + ": " + label.text);
            if (gameObject.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
                text.AppendLine(indent + gameObject.name + ": " + string.Join(" | ", dropdown.options) + "; choice " + dropdown.value + (dropdown.interactable ? "" : ", not usable"));
            if (gameObject.GetComponent<Slider>() is Slider slider)
                text.AppendLine(indent + gameObject.name + ": " + slider.normalizedValue.ToString("F2", CultureInfo.InvariantCulture));
            if (gameObject.GetComponent<Button>() != null)
                text.AppendLine(indent + "[" + gameObject.name + "]");
            if (gameObject.GetComponent<HealthTag>() != null)
                text.AppendLine(indent + "Health tag");
            Describe(child, text, indent + "  ");
        }
    }
}
