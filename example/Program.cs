// The example host: it does the Unity player's part. It builds the scenes, starts scene 0 and runs
// the frames, driven by typed commands, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Set to the pointer position by stick down and drag and cleared by stick up; while set, every
    /// frame reports it as a stationary touch.
    /// </summary>
    static Vector2? finger; // the stick's finger, while it is held
    /// <summary>
    /// A one-shot touch: the next Frame sends it once and then clears it.
    /// </summary>
    static Touch? touch; // the touch of the next frame

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null) Console.Write(Run(line));
        Stop();
    }

    // A new run of the game from scene 0.
    public static void Start()
    {
        // Host state is cleared along with the engine, so a held stick or a pending touch never
        // carries into a new run.
        finger = null;
        touch = null;
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadSceneAsync(0);
        Engine.Frame();
    }

    // The end of the run: Unity writes the preferences on quitting.
    public static void Stop() => PlayerPrefs.Save();

    // Runs one command and gives what it prints.
    public static string Run(string line)
    {
        // Anything after '#' is dropped as a remark and repeated spaces are ignored, so a blank or
        // remark-only line has no first word and prints nothing.
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return "";
                case "wait":
                    // Seconds become 0.02 s frames, rounded: "wait 0.6" runs 30 frames, and "wait
                    // 0.001" runs none. The loop stops early once the game quits.
                    for (int i = (int)Math.Round(float.Parse(words[1]) / 0.02f); i > 0 && !Engine.Quit; i--) Frame();
                    return "";
                case "press":
                    return Press(words[1]);
                case "touch":
                    // Any phase word other than "ended" counts as Moved. "touch 10 20 ended"
                    // releases a finger at (10, 20) on the next frame.
                    touch = new Touch(Point(words, 1), words[3] == "ended" ? TouchPhase.Ended : TouchPhase.Moved);
                    return "";
                case "stick":
                    return Stick(words[1], new PointerEventData(Point(words, 2)));
                case "ad":
                    // A result name is matched ignoring case, so "finished" answers the pending ad
                    // as Finished.
                    if (words[1] == "none") Advertisement.Ready = false;
                    else if (!Advertisement.Answer(Enum.Parse<ShowResult>(words[1], true))) return "no ad is shown\n";
                    return "";
                case "load":
                    // A numeric argument loads by build index, and anything else loads by scene
                    // name.
                    if (int.TryParse(words[1], out int index)) SceneManager.LoadSceneAsync(index);
                    else SceneManager.LoadSceneAsync(words[1]);
                    Frame();
                    return "";
                case "show":
                    return Show();
            }
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
        {
            return "bad command: " + line + "\n";
        }
        return "unknown command: " + line + "\n";
    }

    /// <summary>
    /// The words at `at` and `at + 1` are read as x and y.
    /// </summary>
    static Vector2 Point(string[] words, int at) => new Vector2(float.Parse(words[at]), float.Parse(words[at + 1]));

    // While the stick is held, its finger is the first touch, as on a phone.
    static void Frame()
    {
        var touches = new List<Touch>();
        // The held finger goes in before the one-shot touch, so it is touch 0.
        if (finger is Vector2 at) touches.Add(new Touch(at, TouchPhase.Stationary));
        if (touch is Touch next) touches.Add(next);
        Input.SetTouches(touches.ToArray());
        touch = null;
        Engine.Frame();
    }

    // A click on a shown button wired to that method.
    static string Press(string key)
    {
        // Keys have the form "Something.Method". The first registered button with that key that is
        // both active and interactable wins, and no match leaves a default tuple whose button is
        // null.
        var (_, button, script) = Scenes.Buttons.FirstOrDefault(b => b.key == key && b.button.gameObject.activeInHierarchy && b.button.interactable);
        if (button is null) return "no " + key + " button is shown\n";
        try
        {
            // The method name is whatever follows the first dot, and it is called with no
            // arguments.
            script.GetType().GetMethod(key.Split('.')[1]).Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown by the game's method is printed rather than propagated, and the
            // click sound is then skipped.
            return e.InnerException + "\n";
        }
        UnityEngine.Object.FindObjectOfType<ButtonClick>()?.Play();
        return "";
    }

    static string Stick(string action, PointerEventData data)
    {
        var stick = UnityEngine.Object.FindObjectOfType<Joystick>();
        if (stick is null) return "no stick in this scene\n";
        switch (action)
        {
            case "down":
                stick.OnPointerDown(data);
                break;
            case "drag":
                stick.OnDrag(data);
                break;
            case "up":
                stick.OnPointerUp(data);
                finger = null;
                return "";
            default:
                return "bad command: stick " + action + "\n";
        }
        // Down and drag both record the pointer as the held finger, while up returns early after
        // clearing it.
        finger = data.position;
        return "";
    }

    // What a player would see and hear.
    static string Show()
    {
        var s = new StringBuilder($"scene {Engine.Scene} at {Time.time:0.00} s\n");
        foreach (var g in Engine.Objects)
        {
            var button = g.GetComponent<Button>();
            // Each object is described by the first kind that matches: text, slider, button, UI
            // panel, and otherwise a world object with its tag, position and z angle.
            if (g.GetComponent<Text>() is Text text) s.AppendLine($"text {g.name}: {text.text}");
            else if (g.GetComponent<Slider>() is Slider slider) s.AppendLine($"slider {g.name}: {slider.value:0.00}");
            else if (button is not null) s.AppendLine($"button {Scenes.Buttons.First(b => b.button == button).key}{(button.interactable ? "" : " (disabled)")}");
            else if (g.transform is RectTransform) s.AppendLine("panel " + g.name);
            else s.AppendLine($"object {g.name} [{g.tag}] at ({g.transform.position.x:0.00}, {g.transform.position.y:0.00}) angle {g.transform.eulerAngles.z:0}");
            // This line is added on top of the description above, for each object whose audio is
            // playing.
            if (g.GetComponent<AudioSource>() is { isPlaying: true }) s.AppendLine("sound " + g.name);
        }
        return s.ToString();
    }
}
