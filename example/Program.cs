// The host's part that Unity would play: builds the two scenes in code as their scene files would
// hold them (art is a blank placeholder), runs frames, and turns typed commands into the player's
// taps and the physics engine's trigger contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// The hill scene's result screen, reassigned each time Hill builds; it is null until the first
    /// build, which Shown reads as off the screen. The results, next, replay and menu commands
    /// reach it only through this field.
    /// </summary>
    static GameObject results;

    /// <summary>
    /// Opens the menu first, then runs one command for each input line until ReadLine returns null
    /// at the end of input; frames pass only through the wait command.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Registers the scenes and loads the menu.
    /// </summary>
    public static void Start()
    {
        // Position in this array is the build index: 0 builds the menu and 1 the hill, so
        // LoadScene(0) opens the menu.
        SceneManager.Builders = new Action[] { Menu, Hill };
        SceneManager.LoadScene(0);
    }

    public static void Wait(float seconds)
    {
        // Runs seconds × 60 steps of 1/60 s, rounded to the nearest whole frame: wait 0.5 runs 30
        // steps, and wait 0.005 rounds to 0 and runs none.
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            Time.Step(1 / 60f);
        }
    }

    /// <summary>
    /// Each command first checks that its button or object is on the screen, then calls the same
    /// method that a tap or a physics contact would. FindObjectOfType looks for the menu again on
    /// every call, and it is null while the hill is loaded. A missing argument throws
    /// IndexOutOfRangeException and a bad number throws FormatException; both print the same
    /// message as an unknown word.
    /// </summary>
    public static void Command(string line)
    {
        // Repeated spaces give no empty words, and a blank line gives no words at all, so
        // FirstOrDefault returns null and the null case does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        PlayMenuManager menu = Object.FindObjectOfType<PlayMenuManager>();
        GameController game = GameController.Instance;
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "mode":
                    int mode = int.Parse(words[1]);
                    // A lock lies over its mode's button until the level opens it.
                    GameObject modeLock = menu == null ? null : mode == 1 ? menu.Cup : mode == 2 ? menu.Champ : null;
                    // A mode number other than 1 or 2 has no lock, so it is accepted whenever the
                    // menu is present; mode 1 is refused while CupLock is active.
                    Tap(menu != null && !Shown(modeLock), () => menu.SetMode(mode));
                    break;
                case "play":
                    // The only check here is that the menu is loaded; the scene change goes
                    // through the SceneSwaper that Menu adds.
                    Tap(menu != null, () => Object.FindObjectOfType<SceneSwaper>().NextScene());
                    break;
                case "left":
                case "right":
                    // left passes -1 and right passes +1, and both are accepted only while the
                    // ride screen and all its parents are active; with no controller, game?.
                    // yields null and Shown returns false.
                    Tap(Shown(game?.RideScreen), () => game.StartRotate(words[0] == "left" ? -1 : 1));
                    break;
                case "release":
                    Tap(Shown(game?.RideScreen), () => game.EndRotate());
                    break;
                case "jump":
                    // Hill builds the jump and land buttons hidden under a hidden jump screen, so
                    // these taps need both the screen and the button turned on.
                    Tap(Shown(game?.ButtonJump), () => game.JumpButton());
                    break;
                case "land":
                    Tap(Shown(game?.ButtonDown), () => game.DownButton());
                    break;
                case "enter":
                    // Every trigger that Hill makes is named and tagged with the same word, so
                    // enter FlyEnd, for example, hands that object's collider to MoveControl as a
                    // contact would; an unmatched tag or no MoveControl is refused.
                    GameObject trigger = GameObject.FindGameObjectsWithTag(words[1]).FirstOrDefault();
                    Tap(trigger != null && MoveControl.Instance != null, () => MoveControl.Instance.OnTriggerEnter(trigger.GetComponent<Collider>()));
                    break;
                case "pause":
                    Tap(Shown(game?.Game), () => game.SetPause(true));
                    break;
                case "resume":
                    Tap(Shown(game?.PauseScreen), () => game.SetPause(false));
                    break;
                case "results":
                    Tap(Shown(game?.ScoresScreen), () =>
                    {
                        // Hides the leaderboard before showing the results, so the two are never
                        // shown together after this tap.
                        game.ScoresScreen.SetActive(false);
                        results.SetActive(true);
                    });
                    break;
                case "next":
                    Tap(Shown(game?.NextButton), () =>
                    {
                        // NextButton lies under the result screen, so this tap needs both of them
                        // active; results is hidden first and NextStage runs after.
                        results.SetActive(false);
                        game.NextStage();
                    });
                    break;
                case "replay":
                    // Both replay and menu are accepted from either the result screen or the pause
                    // screen.
                    Tap(Shown(results) || Shown(game?.PauseScreen), () => game.Replay());
                    break;
                case "menu":
                    Tap(Shown(results) || Shown(game?.PauseScreen), () => game.LoadMenu());
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Unknown command: " + line);
        }
    }

    /// <summary>
    /// activeInHierarchy is false when the object or any of its parents is inactive, so a button
    /// under a hidden screen counts as off the screen.
    /// </summary>
    static bool Shown(GameObject button)
    {
        return button != null && button.activeInHierarchy;
    }

    static void Tap(bool shown, Action click)
    {
        if (shown)
        {
            click();
        }
        else
        {
            Console.WriteLine("Not on the screen now.");
        }
    }

    /// <summary>
    /// The screen as text: every shown text, picture and red warning, one line for the parts of one
    /// object.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().buildIndex + ", time scale " + Time.timeScale);
        // Texts always count; an Image counts only when it has a sprite or when its colour equals
        // Color.red in every field.
        var parts = Object.FindObjectsOfType<Behaviour>().Where(b => b is Text || b is Image image && (image.sprite != null || image.color.Equals(Color.red)));
        // Grouping by parent puts the parts of one object on one line; all top-level parts share a
        // single group.
        foreach (var group in parts.GroupBy(b => b.transform.parent))
        {
            // A part prints its text; otherwise its sprite's name; otherwise "red", which only the
            // red images kept above can reach.
            Console.WriteLine("  " + string.Join("  ", group.Select(b => b.gameObject.name + ": " + ((b as Text)?.text ?? ((Image)b).sprite?.name ?? "red"))));
        }
        // Lists only sources whose isPlaying is set, such as Wind, which Hill starts while
        // building.
        Console.WriteLine("Sounds: " + string.Join(", ", Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.gameObject.name)));
        // Among the objects the builders make, only the hill's skier has an Animator, so in the
        // menu this line is skipped.
        Animator animator = Object.FindObjectOfType<Animator>();
        if (animator != null)
        {
            Console.WriteLine("State " + animator.GetInteger("State"));
        }
    }

    /// <summary>
    /// A null parent leaves the object at the top level; the components are added when the object
    /// is created.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var made = new GameObject(name, components);
        made.transform.parent = parent?.transform;
        return made;
    }

    /// <summary>
    /// Built inactive, so neither it nor anything made under it counts as shown until other code
    /// activates it.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject made = Make(name, parent);
        made.SetActive(false);
        return made;
    }

    /// <summary>
    /// Makes an object that holds just the given component and returns that component rather than
    /// the object.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Makes a top-level object with a Collider whose name and tag are both the given word, which
    /// is the form the enter command looks up by tag.
    /// </summary>
    static GameObject Trigger(string tag)
    {
        return new GameObject(tag, typeof(Collider)) { tag = tag };
    }

    /// <summary>
    /// The player prefab with its progress and its level, bar and coin UI, spawned on waking.
    /// </summary>
    static void Spawner()
    {
        // Both builders call this, so each scene gets its own InitPrefab; the three UI fields
        // point at children of the prefab object itself.
        var player = new GameObject("Player", typeof(PlayerSetup)) { prefab = true };
        PlayerSetup setup = player.GetComponent<PlayerSetup>();
        setup.LvlText = Label("Level", player);
        setup.ExpBar = Add<Image>("ExpBar", player);
        setup.MoneyText = Label("Coins", player);
        Add<InitPrefab>("InitPrefab", null).Prefab = player;
    }

    static void Menu()
    {
        Spawner();
        PlayMenuManager menu = Add<PlayMenuManager>("PlayMenu", null);
        // Both lock labels are children of PlayMenu, and their active state is what the mode
        // command reads as locked.
        menu.Cup = Label("CupLock", menu.gameObject, "Cup opens at level 2").gameObject;
        menu.Champ = Label("ChampLock", menu.gameObject, "Championship opens at level 5").gameObject;
        Add<SceneSwaper>("SceneSwaper", null);
    }

    static void Hill()
    {
        Spawner();
        GameController game = Add<GameController>("GameController", null);
        // minScale and maxScale are private, so Set writes them by reflection; the strings must
        // match the field names exactly.
        Set(game, "minScale", 0.1f);
        Set(game, "maxScale", 1f);
        game.RoundNumber = 1;
        game.StartTimer = 10;
        game.ScaleCircle = 1;

        GameObject sounds = Make("Sounds", null);
        game.SndWInd = Add<AudioSource>("Wind", sounds);
        // Only Wind is started here; every other source stays silent until the game plays it.
        game.SndWInd.Play();
        game.SndDown = Add<AudioSource>("Landing", sounds);
        game.SndJump = Add<AudioSource>("TakeOff", sounds);
        game.SndWin = Add<AudioSource>("Win", sounds);
        game.SndRide = Add<AudioSource>("Ride", sounds);
        game.SndPass = Add<AudioSource>("Pass", sounds);
        game.SndSoundtrack = Add<AudioSource>("MenuSoundtrack", sounds);
        game.SndSoundtrackhill = Add<AudioSource>("HillSoundtrack", sounds);

        GameObject canvas = Make("Canvas", null);
        game.Game = Make("Game", canvas);
        // The pause screen starts hidden and sits beside Game under the canvas, not inside it.
        game.PauseScreen = Hidden("PauseScreen", canvas);
        Label("Paused", game.PauseScreen, "Paused");
        game.Startbutton = Make("StartButton", game.Game);
        game.WindScreen = Make("WindScreen", game.Game);
        game.StartTimerText = Label("Countdown", game.WindScreen);
        game.WindText = Label("Wind", game.WindScreen);
        game.WindArrow = Make("WindArrow", game.WindScreen, typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>();
        game.WindArrowImage = game.WindArrow.GetComponent<Image>();

        // The ride, jump and scores screens all start hidden inside Game.
        game.RideScreen = Hidden("RideScreen", game.Game);
        game.Circle = Make("BalanceCircle", game.RideScreen, typeof(RectTransform)).GetComponent<RectTransform>();
        game.LeftCircle = Make("LeftButton", game.RideScreen, typeof(RectTransform)).GetComponent<RectTransform>();
        game.RightCircle = Make("RightButton", game.RideScreen, typeof(RectTransform)).GetComponent<RectTransform>();
        game.LeftStrip = Add<Image>("LeftStrip", game.RideScreen);
        game.RightStrip = Add<Image>("RightStrip", game.RideScreen);

        game.JumpScreen = Hidden("JumpScreen", game.Game);
        game.CircleBeginFly = Make("TimingCircle", game.JumpScreen, typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>();
        game.CircleBeginFlyImage = game.CircleBeginFly.GetComponent<Image>();
        // The sprites are given names so that Show prints the timing circle's state as readable
        // words.
        game.CircleGreen = new Sprite { name = "green, press now" };
        game.CircleRed = new Sprite { name = "red" };
        game.ButtonJump = Hidden("JumpButton", game.JumpScreen);
        game.ButtonDown = Hidden("DownButton", game.JumpScreen);

        game.ScoresScreen = Hidden("ScoresScreen", game.Game);
        ScoresManager scores = Add<ScoresManager>("Leaderboard", game.ScoresScreen);
        // ScoresManager picks an index into its Nations list and reads Flags at that same index,
        // so these codes must keep that list's order and count.
        scores.Flags = new[] { "KOR", "NOR", "POL", "RUS", "SWE", "GBR" }.Select(n => new Sprite { name = n }).ToArray();
        // The row is a prefab that AddRow clones once for each competitor under the leaderboard;
        // its fields point at its own children.
        var row = new GameObject("Row", typeof(ScoresList), typeof(GridLayoutGroup), typeof(Image)) { prefab = true };
        scores.Row = row.GetComponent<ScoresList>();
        scores.Row.Grid = row.GetComponent<GridLayoutGroup>();
        scores.Row.Fon = row.GetComponent<Image>();
        scores.Row.Position = Label("Place", row);
        scores.Row.Flag = Add<Image>("Flag", row);
        scores.Row.Name = Label("Name", row);
        scores.Row.ScoreNov = Label("Round", row);
        scores.Row.TotalScore = Label("Total", row);

        // The result screen sits beside Game under the canvas and is kept in the results field,
        // because the results and next commands switch it on and off directly.
        results = Hidden("ResultScreen", canvas);
        ResultControl result = results.AddComponent<ResultControl>();
        result.Gear = Label("Gear", results);
        result.Distance = Label("Distance", results);
        result.Score = Label("Marks", results);
        result.Exp = Label("Experience", results);
        result.Reward = Label("Coins", results);
        result.WinorLose = Label("Outcome", results);
        game.NextButton = Hidden("NextButton", results);

        var player = new GameObject("Skier", typeof(NavMeshAgent), typeof(Collider), typeof(Rigidbody), typeof(Animator));
        player.GetComponent<NavMeshAgent>().enabled = false;
        player.GetComponent<Rigidbody>().isKinematic = true;
        MoveControl move = player.AddComponent<MoveControl>();
        move.anim = player.GetComponent<Animator>();
        move.Target = Make("Body", player).transform;
        move.CurrentPoint = Make("TakeOffPoint", null).transform;
        move.CurrentPoint.position = new Vector3(0, -40, 100);
        move.RandomPoints = new[] { Make("StopLeft", null), Make("StopRight", null) };
        move.Direction = new Vector3(0, 0.3f, 1);
        // FlyEnd, Ground and UnderGround go to MoveControl as one-element arrays; FlyStart and Fly
        // are set on no field and are there to be found by the enter command.
        move.FlyEnd = new[] { Trigger("FlyEnd") };
        move.Ground = new[] { Trigger("Ground") };
        move.UnderGround = new[] { Trigger("UnderGround") };
        Trigger("FlyStart");
        Trigger("Fly");
        game.Player = player.transform;
        game.StartPos = Make("StartPos", null).transform;

        // This camera holds the CameraShake that CameraShake.Instance finds, and its SmoothFollow
        // tracks the skier.
        var camera = new GameObject("Camera", typeof(Camera), typeof(SmoothFollow), typeof(CameraShake));
        move.cam = camera.GetComponent<Camera>();
        move.CameraFollow = camera.GetComponent<SmoothFollow>();
        move.CameraFollow.target = player.transform;

        // These objects only carry the components, so that TropyManager.Instance and
        // GBNHZshow.Instance find one in the scene.
        new GameObject("Records", typeof(TropyManager));
        new GameObject("Ads", typeof(GBNHZshow));
    }

    /// <summary>
    /// A private field that the scene sets.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // GetField returns null when the type itself declares no non-public instance field of that
        // name, and SetValue on that null then throws NullReferenceException; a value of the wrong
        // type throws ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
