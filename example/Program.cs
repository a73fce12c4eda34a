/*
 * Runs the bus game's scripts as a console program. SetUp registers the scene names and a loader
 * that builds the BusSelection and GamePlay objects in code. Main reads commands from standard
 * input and turns each into a button message, a trigger event, a scene load or a wait. A scene
 * load only takes effect inside Engine.Frame, so every command is followed by one frame before
 * Show prints the active objects and the saved values. MainMenu and LevelSelection are in the
 * build list, but the loader builds no objects for them.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The host: builds the scenes in code, wires the scripts' fields as a scene would, and plays the engine's part.</summary>
public static class Program
{
    /// <summary>
    /// Seconds per frame: used for the first frame, after each command and for each frame of a
    /// wait, so wait 1 runs about 50 frames.
    /// </summary>
    const float Step = 0.02f;

    /// <summary>Gives SceneManager the build list and the loader that creates each scene's objects.</summary>
    public static void SetUp()
    {
        // The order sets build indexes 0 to 3, which LoadScene(int) and Application.loadedLevel
        // use; GamePlay is index 3.
        SceneManager.buildList = new[] { "MainMenu", "LevelSelection", "BusSelection", "GamePlay" };
        SceneManager.loader = scene =>
        {
            if (scene == "BusSelection")
            {
                BuildBusSelection();
            }
            else if (scene == "GamePlay")
            {
                BuildGamePlay();
            }
        };
    }

    /// <summary>
    /// Objects that both built scenes share: an audio source, and the ads script that Show marks
    /// while its banner is up.
    /// </summary>
    static void BuildShared()
    {
        new GameObject("buttonclick").AddComponent<AudioSource>();
        new GameObject("Ads").AddComponent<GoogleMobileAdsDemoScript>();
    }

    static void BuildBusSelection()
    {
        BuildShared();
        // Starts disabled, so Show leaves it out until a script enables the image.
        new GameObject("Loading").AddComponent<Image>().enabled = false;
        var screen = new GameObject("BusSelection").AddComponent<BusSelectionScriptNew>();
        screen.busPrices = new[] { 1200, 2500, 4000 };
        // Gives every public GameObject or Text field of the screen a new object named after the
        // field, so GameObject.Find and the host's commands reach it by that name; for example,
        // the field cashText becomes the object cashText.
        foreach (var field in typeof(BusSelectionScriptNew).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(screen, new GameObject(field.Name));
            }
            else if (field.FieldType == typeof(Text))
            {
                field.SetValue(screen, new GameObject(field.Name).AddComponent<Text>());
            }
        }
        // These start inactive, so Find and Show skip them until the screen script activates them.
        foreach (var hidden in new[] { screen.BuyButton, screen.Locked, screen.BuyDialog, screen.NotEnoughCashDialog })
        {
            hidden.SetActive(false);
        }
    }

    static void BuildGamePlay()
    {
        BuildShared();
        var bus = new GameObject("Bus");
        bus.AddComponent<Rigidbody>();
        var light = new GameObject("Directional Light").AddComponent<Light>();
        light.intensity = 1f;
        bus.AddComponent<VehicleNitro>().directionligh = light;
        bus.AddComponent<CollisionDetection>();
        // A tagged object with a collider, so it can be named in an enter or exit command.
        new GameObject("Nitro") { tag = "nitro" }.AddComponent<Collider>();
        var checkpoint = new GameObject("Checkpoint") { tag = "Checkpoint" };
        checkpoint.AddComponent<Collider>();
        checkpoint.transform.position = new Vector3(0f, 0f, 100f);
        // Turns 90 degrees about the y axis; a reset to this checkpoint gives the bus this
        // rotation.
        checkpoint.transform.rotation = new Quaternion(0f, 0.7071068f, 0f, 0.7071068f);
        new GameObject("Flag").transform.parent = checkpoint.transform;
        new GameObject("LevelComplete").AddComponent<GameCompleteScript>();
        new GameObject("LevelFailed").AddComponent<GameFailScript>();
    }

    public static void Main(string[] args)
    {
        SetUp();
        // LoadScene only records the scene; the frame after it builds the objects and runs Awake,
        // OnEnable and Start.
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "BusSelection");
        Engine.Frame(Step);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into at most two parts, with the second keeping the rest of the line, so a
            // method or scene name is whatever follows the first space.
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2)
            {
                Console.WriteLine("Type OBJECT METHOD, enter OBJECT, exit OBJECT, wait SECONDS or load SCENE");
                continue;
            }
            if (words[0] == "wait")
            {
                // The bound is parsed again with the invariant culture on each pass, so the
                // decimal separator is always a dot.
                for (float waited = 0f; waited < float.Parse(words[1], CultureInfo.InvariantCulture); waited += Step)
                {
                    Engine.Frame(Step);
                }
            }
            else if (words[0] == "load")
            {
                SceneManager.LoadScene(words[1]);
            }
            else
            {
                var trigger = words[0] == "enter" || words[0] == "exit";
                var target = GameObject.Find(trigger ? words[1] : words[0]);
                var collider = target?.GetComponent<Collider>();
                // A trigger needs the named object's collider, which becomes the message argument,
                // and an active Bus to receive it; a plain command only needs the named object to
                // be active.
                if (target == null || trigger && (collider == null || GameObject.Find("Bus") == null))
                {
                    Console.WriteLine("No such active object (triggers need a collider and the Bus)");
                    continue;
                }
                if (trigger)
                {
                    GameObject.Find("Bus").SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", collider);
                }
                else
                {
                    // Reaches every component that has a method of that name, public or private;
                    // if none has it, an error goes to the error stream.
                    target.SendMessage(words[1]);
                }
            }
            // Runs after every command, so a requested load, or an Invoke that has fallen due,
            // takes effect before the printout.
            Engine.Frame(Step);
            Show();
        }
    }

    /// <summary>One line of what the player sees, and the saved values.</summary>
    static void Show()
    {
        // An object counts as seen when it is active and either has no Image or has it enabled; a
        // missing Image gives null != false, which is true.
        var seen = SceneManager.objects.Where(o => o.activeSelf && o.GetComponent<Image>()?.enabled != false).Select(o =>
        {
            var text = o.GetComponent<Text>();
            var body = o.GetComponent<Rigidbody>();
            var light = o.GetComponent<Light>();
            var ads = o.GetComponent<GoogleMobileAdsDemoScript>();
            return text != null ? $"{o.name} \"{text.text}\""
                : body != null ? $"{o.name} at {o.transform.position} speed {body.velocity.magnitude:0.00}"
                : light != null ? $"{o.name} {light.intensity:0.00}"
                : ads != null && ads.bannerShown ? o.name + " (banner)" : o.name;
        });
        // Keys that were never set print as 0, the GetInt default.
        Console.WriteLine($"[{SceneManager.activeScene}] {string.Join(", ", seen)} | UserCash {PlayerPrefs.GetInt("UserCash")}"
            + $" SelectedBus {PlayerPrefs.GetInt("SelectedBus")} CurrentLevel {PlayerPrefs.GetInt("CurrentLevel")}");
    }
}
