/*
 * Stands in for the engine and the player. Main registers the scene builders, loads scene 0, then
 * passes each line of standard input to Execute until input ends or Engine.quit is set. Execute
 * maps a command's first word to frames, messages, key presses or a printout of the active
 * hierarchy. Main prints any failure instead of stopping.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the splash scene, then takes one command a line from standard
/// input for what a player's taps and the physics would do, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // This must come first, as Load runs the builder at Engine.scenes[0].
        Scenes.Register();
        Engine.Load(0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                // Methods reached through SendMessage run by reflection, which wraps what they
                // throw, so the inner exception's message is the useful one.
                Console.WriteLine($"cannot do '{line}': {(e.InnerException ?? e).Message}");
            }
        }
    }

    public static void Execute(string line)
    {
        // Repeated spaces give no empty words, and a blank line has no first word, so it falls to
        // the default case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Seconds become 60-per-second frames, rounded: wait 0.05 runs 3 frames and wait
                // 0.02 runs 1, and Frame then scales each 1/60 by Time.timeScale.
                for (var frames = Math.Round(float.Parse(words[1]) * 60); frames > 0 && !Engine.quit; frames--)
                    Engine.Frame(1 / 60f);
                break;
            case "send":
                // The optional fourth word is passed as an int if it parses, otherwise as the
                // active object of that name.
                Named(words[1]).SendMessage(words[2], words.Length < 4 ? null : int.TryParse(words[3], out var number) ? number : Named(words[3]));
                break;
            case "touch":
                Named(words[1]).SendMessage("OnTriggerEnter", Named(words[2]).GetComponent<Collider>());
                break;
            case "press":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "walk":
                Named("Player").GetComponent<Animator>().SetFloat("InputVertical", float.Parse(words[1]));
                break;
            case "show":
                Console.WriteLine($"scene {Application.loadedLevel}, timeScale {Time.timeScale:0.###}, prefs: "
                    + string.Join(", ", PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value)));
                foreach (var root in Engine.roots.ToList())
                    Show(root, "  ");
                break;
            default:
                throw new ArgumentException("unknown command");
        }
    }

    /// <summary>
    /// Objects under an inactive parent are not found either, since the search only walks active
    /// subtrees.
    /// </summary>
    static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

    /// <summary>
    /// An inactive object hides its whole subtree, and each level of depth indents by two more
    /// spaces.
    /// </summary>
    static void Show(Transform transform, string indent)
    {
        if (!transform.gameObject.activeSelf)
            return;
        Console.WriteLine(indent + transform.gameObject.name + " " + transform.position
            + string.Concat(transform.gameObject.GetComponents<Component>().Select(Shows)));
        for (var i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), indent + "  ");
    }

    /// <summary>
    /// Components with no case, Transform included, add nothing, and an Animator lists only its
    /// bools that are true.
    /// </summary>
    static string Shows(Component component) => component switch
    {
        Text text => $" text \"{text.text}\"",
        Image image => $" image {image.sprite?.name ?? "none"} fill {image.fillAmount:0.##} alpha {image.color.a}",
        AudioSource sound => $" sound {sound.volume:0.##}" + (sound.isPlaying ? " playing" : ""),
        Rigidbody body => $" kinematic {body.isKinematic}",
        Animator animator => string.Concat(animator.bools.Where(b => b.Value).Select(b => " " + b.Key)),
        MapCanvasController map => " map on " + map.playerTransform?.gameObject.name,
        Player player => " wears " + player.playerMat.mainTexture?.name,
        _ => ""
    };
}
