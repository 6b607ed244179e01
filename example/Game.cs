// The start: loads SampleScene, runs the frames and turns typed lines into keys and clicks, as Unity would.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads typed lines from the console, turns each into key events or a button click, runs the
/// requested number of frames and prints a one-line status of the HUD and scene. Load installs a
/// loader that rebuilds every scene object by hand and then calls OnValidate and Start on each
/// component through reflection. Apply records the input, runs Frame once or several times and
/// returns Status, which reads texts, fill amounts, colours and positions back from objects found
/// by name or tag. The scene list and the Input key sets are static and shared by every call, so
/// Load must run before the first Apply.
/// </summary>
public static class Game
{
    /// <summary>
    /// Apply returns this text for any line it does not recognise, and in that case runs no frame.
    /// </summary>
    public const string Lines = "lines: press E | release E | press F | release F | wait N | click Q1a..Q10c | restart | music | quit";

    public static void Main()
    {
        Load();
        string line;
        // hasQuit is tested before reading, so once a quit line has run, no further line is read
        // or answered; a null from ReadLine at the end of input also ends the loop.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Apply(line));
        }
    }

    // Loads SampleScene as play mode in the editor does: OnValidate, then Start, on every script.
    public static void Load()
    {
        // LoadScene empties the scene list before calling this loader, so each Load rebuilds every
        // object from scratch; the scene name is ignored, and OnValidate reaches every script
        // before any Start runs.
        SceneManager.loader = sceneName =>
        {
            SampleScene();
            Call("OnValidate");
            Call("Start");
        };
        SceneManager.LoadScene("SampleScene");
    }

    // Applies one typed line, runs its frames and tells what the game shows.
    public static string Apply(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Any word count other than two leaves argument null, so only the argument-less commands
        // can still match.
        string argument = words.Length == 2 ? words[1] : null;
        AISensor sensor = GameObject.FindGameObjectWithTag("Watcher").GetComponent<AISensor>();
        Button clicked = null;
        // Frames default to one, so a key or click line is followed by exactly one frame.
        int frames = 1;
        switch (words.Length == 0 ? "" : words[0])
        {
            case "press" when argument == "E" || argument == "F":
                Input.keysDown.Add(Enum.Parse<KeyCode>(argument));
                break;
            case "release" when argument == "E" || argument == "F":
                Input.keysUp.Add(Enum.Parse<KeyCode>(argument));
                break;
            // A failed parse or a count of zero or less still overwrites frames, but it falls to
            // default, which returns before any frame runs.
            case "wait" when int.TryParse(argument, out frames) && frames > 0:
                break;
            // The argument is an object name, such as Q1a for the first answer of question 1; a
            // name with no object, or an object with no Button, falls to default.
            case "click" when argument != null && GameObject.Find(argument)?.GetComponent<Button>() is Button button:
                clicked = button;
                // The button turns only while the answer sheet is shown and the button is still
                // open; otherwise the line just runs one frame and reports the button.
                if (sensor.fillPanel.enabled && clicked.interactable)
                {
                    sensor.TurnButtonToGreen(clicked);
                }
                break;
            case "restart" when argument == null:
                sensor.Restart();
                break;
            case "quit" when argument == null:
                sensor.Quit();
                break;
            case "music" when argument == null:
                sensor.StopMusic();
                break;
            default:
                return Lines;
        }
        // Key events added above are seen only in the first of these frames, because Frame clears
        // them afterwards.
        for (int i = 0; i < frames; i++)
        {
            Frame();
        }
        return Status(clicked);
    }

    // One frame: Update on every script, then OnDrawGizmos, then this frame's key events are gone.
    static void Frame()
    {
        Call("Update");
        Call("OnDrawGizmos");
        Input.keysDown.Clear();
        Input.keysUp.Clear();
    }

    static void Call(string method)
    {
        // ToArray copies both lists, so scripts that add objects or components during a pass do
        // not break the loop; objects added during the pass are visited on the next call.
        foreach (GameObject g in GameObject.scene.ToArray())
        {
            foreach (Component c in g.components.ToArray())
            {
                // Components with no method of this name are skipped; the method is invoked with
                // no arguments.
                c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
            }
        }
    }

    static string Status(Button clicked)
    {
        AISensor sensor = GameObject.FindGameObjectWithTag("Watcher").GetComponent<AISensor>();
        // The fields keep a fixed order, and the tests match the leading ones by position, so
        // reordering them breaks those patterns.
        string status = GameObject.Find("TimeText").GetComponent<TextMeshProUGUI>().text
            + " | " + sensor.pointText.text
            + " | " + sensor.lookCountText.text
            + " | detect " + sensor.taggedDetectBar.fillAmount.ToString("0.00")
            + " | peek image " + Shown(sensor.pikabu.enabled)
            + " | answer sheet " + Shown(sensor.fillPanel.enabled)
            + " | watcher " + (Gizmos.color == Color.red ? "sees the player" : "does not see the player")
            + " | game over " + Shown(sensor.gameOver.activeSelf)
            + " | camera " + Position("Main Camera")
            + " | enemy " + Position("Enemy")
            + " | music " + (sensor.gameMusic.enabled ? "on" : "off");
        if (clicked != null)
        {
            Color color = clicked.GetComponent<Image>().color;
            // Colours are compared exactly, so any colour other than pure green or pure red reads
            // as plain.
            status += " | " + clicked.gameObject.name + " " + (color == Color.green ? "green" : color == Color.red ? "red" : "plain")
                + (clicked.interactable ? " open" : " locked");
        }
        return status;
    }

    static string Shown(bool shown) => shown ? "shown" : "hidden";

    static string Position(string name)
    {
        Vector3 p = GameObject.Find(name).transform.position;
        // Invariant formatting always gives a point as the decimal mark, with one decimal place,
        // e.g. (0, 1.6, 0) becomes "(0.0, 1.6, 0.0)".
        return FormattableString.Invariant($"({p.x:0.0}, {p.y:0.0}, {p.z:0.0})");
    }

    // SampleScene as the Unity scene holds it: its objects, tags, layers and inspector values.
    static void SampleScene()
    {
        GameObject ground = new GameObject("Ground") { layer = 6 };
        ground.transform.position = new Vector3(0, -1, 0);
        // In this box model, size is a half-extent, so the ground spans -50 to 50 in x and z and
        // -2 to 0 in y.
        ground.AddComponent<Collider>().size = new Vector3(50, 1, 50);

        GameObject player = new GameObject("Player") { tag = "Player" };
        GameObject cameraPosition = new GameObject("CameraPosition");
        cameraPosition.transform.position = new Vector3(0, 1.6f, 0);
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.transform.position = new Vector3(0, 5, -10);
        mainCamera.AddComponent<MoveCamera>().cameraPosition = cameraPosition.transform;

        Image detect = Add<Image>("DetectBar", "Detect");
        Add<Image>("Pikabu", "Pikabu");
        Add<AudioSource>("GameMusic", "GameMusic");
        new GameObject("GameOver") { tag = "GameOver" };
        Add<TextMeshProUGUI>("LookCount", "LookCount");
        Add<TextMeshProUGUI>("PointText", "PointText");
        Add<Image>("FillPanel", "FillPanel");
        // Ten questions with three answers each give 30 buttons, named Q1a to Q10c.
        for (int q = 1; q <= 10; q++)
        {
            new GameObject("QuestionPanel" + q) { tag = "QuestionPanel" };
            for (int answer = 0; answer < 3; answer++)
            {
                // The first answer of each question is the right one.
                Button button = Add<Button>("Q" + q + "abc"[answer], answer == 0 ? "CorrectAnswerButton" + q : "WrongAnswers" + q);
                // Status reads each button's colour from this Image.
                button.gameObject.AddComponent<Image>();
            }
        }

        // Ten units in front of the player, looking aside; one peek turns it only part of the way.
        GameObject watcher = new GameObject("Watcher") { tag = "Watcher" };
        watcher.transform.position = new Vector3(0, 0, 10);
        watcher.transform.rotation = Quaternion.Euler(0, 90, 0);
        AISensor sensor = watcher.AddComponent<AISensor>();
        sensor.detectBar = detect;
        Set(sensor, "playerObject", player);
        Set(sensor, "strength", 24f);

        GameObject enemy = new GameObject("Enemy");
        enemy.transform.position = new Vector3(-15, 1, 5);
        enemy.AddComponent<NavMeshAgent>();
        enemyAIPatrol patrol = enemy.AddComponent<enemyAIPatrol>();
        // 1 << 6 gives 64, which matches the ground layer only.
        Set(patrol, "groundLayer", new LayerMask { value = 1 << ground.layer });
        Set(patrol, "range", 20f);

        Timer timer = new GameObject("Timer").AddComponent<Timer>();
        timer.timeValue = 120;
        // TimeText has no tag; Status finds it by name.
        timer.timeText = Add<TextMeshProUGUI>("TimeText", null);
    }

    static T Add<T>(string name, string tag) where T : Component, new()
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }

    // Private [SerializeField] fields, set as Unity's loader sets them.
    static void Set(object script, string field, object value)
    {
        // If no private instance field has this name, GetField returns null and SetValue throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
