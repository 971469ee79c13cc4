// The Unity player's part: builds the objects that the game's scene would hold, runs frames, takes
// a player's typed commands and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
    /// <summary>
    /// Returned for any line that matches no case below, such as an empty line or a command with
    /// wrong or negative numbers.
    /// </summary>
    private const string Commands = "commands: play, restart, hold X Y N, release, wait N";

    // In the order of Screens: MAIN, GAME, END, PASS.
    private static GameObject[] screens;
    /// <summary>
    /// Every label, in the order made; Show keeps only those whose screen is active.
    /// </summary>
    private static List<Text> texts;
    private static Image capacity;

    public static void Main() {
        Build();
        Console.WriteLine(Show());
        // Reads until standard input ends, when ReadLine gives null; each reply is the screen
        // after that command.
        for (string _line; (_line = Console.ReadLine()) != null;) {
            Console.WriteLine(Command(_line));
        }
    }

    /// <summary>
    /// Loads a fresh scene and runs its first frame. Every object is made inactive, its fields
    /// set, then activated, as a scene loader does; prefabs stay inactive.
    /// </summary>
    public static void Build() {
        // Destroys every object of an earlier Build and drops running coroutines, so Build can run
        // again in one process, as the tests do.
        PlayerLoop.Clear();
        // An aspect of 1080/1920 = 0.5625 turns the camera's 20-unit height into the 11.25-unit
        // width.
        Screen.width = 1080;
        Screen.height = 1920;
        var _scene = new List<GameObject>();
        GameObject Make(string name, Vector3 position, string tag = null) {
            var _object = new GameObject(name) { tag = tag };
            // Objects start inactive, so AddComponent runs no Awake or OnEnable before the fields
            // below are set.
            _object.SetActive(false);
            _object.transform.position = position;
            _scene.Add(_object);
            return _object;
        }
        BoxCollider Box(GameObject owner, Vector3 size, bool trigger = false, float mass = 0) {
            // Only a positive mass adds a Rigidbody; the walls get none, so they touch only
            // objects that carry one.
            if (mass > 0) {
                owner.AddComponent<Rigidbody>().mass = mass;
            }
            var _box = owner.AddComponent<BoxCollider>();
            _box.size = size;
            _box.isTrigger = trigger;
            return _box;
        }

        // Top-down; its height equals orthographicSize, so ScreenColliders' top wall lands on the
        // screen's top edge. The field is 11.25 wide (x) and 20 high (z).
        var _camera = Make("Main Camera", new Vector3(0, 10, 0)).AddComponent<Camera>();
        _camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        _camera.orthographicSize = 10;
        Camera.main = _camera;

        var _zombie = Make("Zombie", Vector3.zero, "Zombie");
        Box(_zombie, new Vector3(1, 2, 1), mass: 1);
        _zombie.AddComponent<Zombie>().speed = 1;
        var _water = Make("Water", Vector3.zero, "Water");
        Box(_water, new Vector3(0.3f, 0.3f, 0.3f), true, 1);
        _water.AddComponent<Water>();
        // Zombie and Water leave the list, so the final activation skips them and they stay
        // inactive as the prefabs the pool list names.
        _scene.Clear();

        var _tower = Make("Squirter", new Vector3(0, -3, -8), "Squirter");
        Box(_tower, new Vector3(2, 2, 2), mass: 1);
        var _squirter = _tower.AddComponent<Squirter>();
        _squirter.squirterPower = 1800;
        _squirter.airportTower = Make("Tower", new Vector3(0, -3, -8)).transform;
        _squirter.squirtTransform = Make("Squirt Point", new Vector3(0, -3, -7)).transform;

        var _game = Make("GameManager", Vector3.zero).AddComponent<GameManager>();
        _game.minX = -4.5f;
        _game.minMaxZ = new Vector2(3, 8);
        _game.squirter = _squirter;
        Make("LevelManager", Vector3.zero).AddComponent<LevelManager>();
        var _pool = Make("ObjectPool", Vector3.zero).AddComponent<ObjectPool>();
        // The pool list is private, so reflection sets it while the pool's object is still
        // inactive, with sizes 10 and 50.
        typeof(ObjectPool).GetField("pools", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_pool, new List<ObjectPool.Pool> {
            new ObjectPool.Pool { name = "Zombie", size = 10, prefab = _zombie },
            new ObjectPool.Pool { name = "Water", size = 50, prefab = _water }
        });

        var _walls = Make("ScreenColliders", Vector3.zero, "ScreenColliders");
        var _colliders = _walls.AddComponent<ScreenColliders>();
        // All three walls are trigger boxes on one object without a body; their centers are left
        // at zero here.
        _colliders.leftCollider = Box(_walls, new Vector3(1, 20, 40), true);
        _colliders.rightCollider = Box(_walls, new Vector3(1, 20, 40), true);
        _colliders.topCollider = Box(_walls, new Vector3(40, 20, 1), true);

        var _screens = Make("ScreensManager", Vector3.zero).AddComponent<ScreensManager>();
        // Made in the order of the Screens values, so an index into this array casts to a Screens
        // value.
        screens = new[] { "Main", "Game", "End", "Pass" }.Select(n => Make(n + " Screen", Vector3.zero)).ToArray();
        texts = new List<Text>();
        Text Label(int screen, string text = "") {
            var _text = Make("Text", Vector3.zero).AddComponent<Text>();
            _text.text = text;
            // Parenting ties the label's activeInHierarchy to its screen, which is how Show picks
            // the texts to print.
            _text.transform.SetParent(screens[screen].transform);
            texts.Add(_text);
            return _text;
        }
        Label(0, "PLAY");
        _screens.gameScreenScore = Label(1);
        _screens.endScreenScore = Label(2);
        Label(2, "RESTART");
        _screens.passScreenScore = Label(3);
        _screens.levelPassedText = Label(3);
        Label(3, "NEXT");
        capacity = Make("Capacity", Vector3.zero).AddComponent<Image>();
        capacity.transform.SetParent(screens[1].transform);
        _screens.capacity = capacity;
        (_screens.mainScreen, _screens.gameScreen, _screens.endScreen, _screens.passScreen) = (screens[0], screens[1], screens[2], screens[3]);

        // Only the main screen starts shown.
        _scene.Except(screens.Skip(1)).ToList().ForEach(o => o.SetActive(true));
        // The activation above ran each object's Awake and OnEnable in creation order, with the
        // Game, End and Pass screens hiding their labels and the capacity image; this first frame
        // runs every Start once, then the Updates.
        PlayerLoop.Step();
    }

    public static string Command(string line) {
        var _words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Each word after the first becomes its number, or -1 when it is not a whole number of
        // zero or more: "hold 10 x 5" gives 10, -1, 5 and fails the hold case.
        var _numbers = _words.Skip(1).Select(w => int.TryParse(w, out var n) && n >= 0 ? n : -1).ToArray();
        var _shown = Shown();
        switch (_words.FirstOrDefault()) {
            // play is taken on MAIN or PASS, the screens labelled PLAY and NEXT.
            case "play" when _shown == Screens.MAIN || _shown == Screens.PASS:
                GameManager.Instance.PlayGame();
                break;
            case "restart" when _shown == Screens.END:
                GameManager.Instance.RestartGame();
                break;
            // Reached only when a guard above failed, so the button is not on the shown screen.
            case "play":
            case "restart":
                return "there is no such button on the " + _shown + " screen";
            case "hold" when _numbers.Length == 3 && _numbers.Min() >= 0:
                // The pointer is in screen pixels from the bottom left; it is set before the
                // frames run and kept after.
                Input.mousePosition = new Vector3(_numbers[0], _numbers[1], 0);
                Run(_numbers[2], true);
                break;
            case "release" when _numbers.Length == 0:
                // After a hold, GetMouseButtonUp is true in this one frame.
                Run(1, false);
                break;
            case "wait" when _numbers.Length == 1 && _numbers[0] >= 0:
                // wait 0 runs no frame and only shows the screen.
                Run(_numbers[0], false);
                break;
            default:
                return Commands;
        }
        return Show();
    }

    /// <summary>The shown screen, its texts, the capacity fill and each zombie's screen point.</summary>
    public static string Show() {
        var _texts = texts.Where(t => t.gameObject.activeInHierarchy).Select(t => t.text);
        var _zombies = GameObject.FindGameObjectsWithTag("Zombie").Select(z => Camera.main.WorldToScreenPoint(z.transform.position));
        // The fill prints as a whole percent, 0.97 as "97%"; zombies as truncated pixel points.
        return Shown() + ": " + string.Join(" ", _texts) + " | capacity " + (capacity.fillAmount * 100).ToString("F0") + "%"
            + string.Concat(_zombies.Select(p => " (" + (int)p.x + "," + (int)p.y + ")"));
    }

    private static Screens Shown() {
        // The first active screen's index, so the main screen wins if more than one is shown.
        return (Screens)Array.FindIndex(screens, s => s.activeInHierarchy);
    }

    private static void Run(int frames, bool held) {
        // The button state holds for all the frames; each step copies it to wasHeld at its end.
        Input.mouseHeld = held;
        for (int i = 0; i < frames; i++) {
            PlayerLoop.Step();
        }
    }
}
