// Example host: does the engine's part for the game's scripts on the engine stand-in in stubs/. It builds each
// scene's objects and wires the fields that a scene would, then plays frames and takes typed commands
// (shared/JOBS.md lists them). Textures and materials are blank placeholders named after the fields they fill.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program {
    /// <summary>
    /// Make fills a public field with a new instance only when the field's type is exactly one of
    /// these, not a subclass, and the field is still null; GUIStyle is not an engine Object, so its
    /// placeholders get no name.
    /// </summary>
    static readonly Type[] blanks = { typeof(Texture), typeof(Material), typeof(GUISkin), typeof(GUIStyle) };

    static void Main() {
        // The invariant culture makes every float that the scripts and the host print or parse use
        // a dot as the decimal separator, whatever the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene("gameload", () => {
            Make("loader", typeof(gameload));
            Make("background", typeof(menuBG), typeof(GUITexture));
            Make("loading", typeof(loadingGUI), typeof(GUITexture));
        });
        Scene("mainMenu", MainMenu);
        Scene("levelload", () => {
            Make("loader", typeof(levelload));
            Make("loading", typeof(loadingGUI), typeof(GUITexture));
        });
        // Even tracks get weather 1 and odd ones 0, so rt2, rt4 and rt6 have weather 1. The value
        // is copied into weather, which is declared inside the loop, because the lambda runs only
        // when the scene loads, after the loop has left track at 7. The scene name is built now,
        // so it needs no copy.
        for (int track = 1; track <= 6; track++) {
            int weather = track % 2 == 0 ? 1 : 0;
            Scene("rt" + track, () => Race(weather));
        }
        Scene("ball", () => {
            var ball = Make("ball", typeof(Rigidbody), typeof(Collider), typeof(RollABall));
            ball.GetComponent<Collider>().size = new Vector3(1, 1, 1);
            ball.GetComponent<RollABall>().speed = 10;
        });
        // The ten menu cars cost 1000 × (n − 1): 0, 1000, up to 9000. Each is taken out of the
        // scene objects, so frames never run its scripts and scene loads never destroy it. It is
        // kept as a prefab under its name, where Resources.Load("menuCar3") finds it.
        for (int n = 1; n <= 10; n++) {
            var car = Make("menuCar" + n, typeof(menuCar));
            car.GetComponent<menuCar>().price = 1000 * (n - 1);
            car.GetComponent<menuCar>().speed = 20;
            Engine.objects.Remove(car);
            Engine.prefabs[car.name] = car;
        }
        // Every scene and prefab must be registered before this first load, which builds gameload
        // at once, before any frame.
        Load("gameload");
        // Commands are read one line at a time until a script quits the application or the input
        // ends.
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line.Trim());
    }

    /// <summary>
    /// The builder is stored, not run: Engine.LoadLevel calls it by name after clearing the old
    /// scene, and the printed line marks where each scene begins in the output.
    /// </summary>
    static void Scene(string name, Action build) => Engine.scenes[name] = () => {
        Console.WriteLine("scene " + name);
        build();
    };

    /// <summary>
    /// Application.LoadLevel only records the pending name. Calling Engine.LoadLevel straight after
    /// builds the scene now, rather than at the end of the next frame.
    /// </summary>
    static void Load(string scene) {
        Application.LoadLevel(scene);
        Engine.LoadLevel();
    }

    /// <summary>A scene object with those components, each blank art or style field filled with a placeholder.</summary>
    static GameObject Make(string name, params Type[] components) {
        var go = new GameObject(name);
        foreach (var type in components) {
            var c = go.AddComponent(type);
            foreach (var f in type.GetFields().Where(f => blanks.Contains(f.FieldType) && f.GetValue(c) == null)) {
                var blank = Activator.CreateInstance(f.FieldType);
                if (blank is Object o) o.name = f.Name;
                f.SetValue(c, blank);
            }
        }
        return go;
    }

    static void MainMenu() {
        // levelVariables keeps itself across scene loads, so a return to the menu reuses the old
        // one and its settings. Only when there is none is a new one made, with nine empty driver
        // entries.
        var levelVariables = GameObject.Find("levelVariables");
        if (!levelVariables) {
            levelVariables = Make("levelVariables", typeof(IRDSLevelLoadVariables), typeof(destroyLevelLoad));
            levelVariables.GetComponent<IRDSLevelLoadVariables>().carsDrivers =
                Enumerable.Range(0, 9).Select(i => new IRDSLevelLoadVariables.CarDriver()).ToArray();
        }
        var menu = Make("menu", typeof(mainMenu), typeof(AudioSource)).GetComponent<mainMenu>();
        menu.camMain = Make("camMain", typeof(Camera)).GetComponent<Camera>();
        menu.camGarage = Make("camGarage", typeof(Camera)).GetComponent<Camera>();
        menu.spawnPoint = Make("spawnPoint").transform;
        menu.pnlBanner = Make("banner");
        menu.pnlBanner.SetActive(false);
        menu.levelScript = levelVariables.GetComponent<IRDSLevelLoadVariables>();
        Make("pedestal", typeof(pedestal)).GetComponent<pedestal>().speed = 20;
        Make("background", typeof(menuBG), typeof(GUITexture));
    }

    /// <summary>A race scene as the race system builds it from the kept levelVariables.</summary>
    static void Race(int weather) {
        // Race needs the levelVariables that the main menu made. Slots 0 to numberOfAiCars − 1 are
        // AI cars that take carsDrivers in order, and the last slot is the player. With
        // numberOfAiCars 3, the AI cars get grid places 1 to 3 and the player gets 4. More AI cars
        // than carsDrivers entries throws.
        var variables = GameObject.Find("levelVariables").GetComponent<IRDSLevelLoadVariables>();
        var general = Make("GENERAL", typeof(gameplayControl), typeof(IRDSStatistics));
        general.GetComponent<gameplayControl>().levelWeather = weather;
        general.GetComponent<gameplayControl>().aiCoef = 1;
        GameObject player = null;
        for (int slot = 0; slot <= variables.numberOfAiCars; slot++) {
            bool isPlayer = slot == variables.numberOfAiCars;
            var driver = isPlayer ? null : variables.carsDrivers[slot];
            // The race system pilots every AI car; it pilots the player's car only when
            // autoThrottle is set. player is left holding the last car made, which is the
            // player's.
            player = Car(isPlayer ? variables.selectedCar : driver.car, isPlayer ? DATA.playerName : driver.driverName,
                !isPlayer || variables.autoThrottle, slot + 1);
        }
        // The statistics and the HUD controls both point at the player's car.
        general.GetComponent<IRDSStatistics>().playerCar = player.GetComponent<IRDSCarControllerAI>();
        var touch = Make("hud", typeof(TouchDetect), typeof(statsGUI), typeof(GUITexture), typeof(fps), typeof(GUIText)).GetComponent<TouchDetect>();
        touch.carControl = player.GetComponent<IRDSCarControllInput>();
        touch.carDrivetrain = player.GetComponent<IRDSDrivetrain>();
        Make("music", typeof(gameplayMusic), typeof(AudioSource));
        var track = Make("track");
        var camera = Make("camera", typeof(Camera), typeof(FollowTransform), typeof(ObliqueNear));
        camera.GetComponent<FollowTransform>().targetTransform = player.transform;
        camera.GetComponent<ObliqueNear>().plane = track.transform;
        touch.MainCamera = camera.GetComponent<Camera>();
    }

    static GameObject Car(string name, string driver, bool pilot, int gridPlace) {
        var car = Make(name, typeof(IRDSCarControllInput), typeof(IRDSDrivetrain), typeof(IRDSCarControllerAI), typeof(mixer));
        // Cars line up 6 units apart behind the origin at height 0.5: grid place 1 at z −6, place
        // 4 at z −24.
        car.transform.position = new Vector3(0, 0.5f, -6 * gridPlace);
        car.GetComponent<IRDSCarControllInput>().pilot = pilot;
        var ai = car.GetComponent<IRDSCarControllerAI>();
        ai.driverName = driver;
        ai.racePosition = gridPlace;
        // The wheels are made in the order FL, FR, RL, RR and become children of the car. Each
        // brake setter drives its own wheel's collider, and the mixer takes the wheels by that
        // index order.
        var tires = new[] { "FL", "FR", "RL", "RR" }.Select(side => {
            var wheel = Make("wheel" + side, typeof(IRDSWheel), typeof(WheelCollider), typeof(BrakeTorqueSetter));
            wheel.transform.parent = car.transform;
            wheel.GetComponent<BrakeTorqueSetter>().BrakedWheel = wheel.GetComponent<WheelCollider>();
            return wheel.GetComponent<IRDSWheel>();
        }).ToArray();
        var mix = car.GetComponent<mixer>();
        mix.aiScript = ai;
        (mix.tireFLScript, mix.tireFRScript, mix.tireRLScript, mix.tireRRScript) = (tires[0], tires[1], tires[2], tires[3]);
        // Because the body is a child of the car, the show command reaches it as CAR/body.
        var body = Make("body", typeof(Renderer), typeof(bodyMatSwap));
        body.transform.parent = car.transform;
        return car;
    }

    /// <summary>An object by name, inactive ones too; PARENT/CHILD names a child of that parent.</summary>
    static GameObject Find(string path) {
        // The first name must be a root object, and each following name a child of the one before;
        // with repeated names, the first in Engine.objects wins. Searching Engine.objects directly
        // includes inactive objects. A missing step gives ArgumentException, which Run reports as
        // a bad command.
        var names = path.Split('/');
        var go = Engine.objects.Find(o => o && o.name == names[0] && !o.transform.parent);
        foreach (var name in names.Skip(1)) go = go ? Engine.objects.Find(o => o && o.name == name && o.transform.parent == go.transform) : null;
        return go ?? throw new ArgumentException("no object " + path);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Run(string line) {
        // rest is everything after the command word with its inner spaces kept, so captions and
        // scene names may contain spaces. Only format, argument and index errors are caught;
        // "frames" with no count, for example, fails on words[1] and prints "bad command".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = line.Substring(words[0].Length).Trim();
        try {
            switch (words[0]) {
                case "frames":
                    // The loop stops early once a script quits.
                    for (int i = int.Parse(words[1]); i > 0 && !Engine.quit; i--) Frame();
                    break;
                case "click":
                    // The index picks which of this frame's buttons with the same caption is
                    // pressed, counting from 1. It is taken from the last word only when there are
                    // more than two words, so "click 2" presses a button captioned 2. A caption
                    // that ends in a number, such as "Car 3", must be given as "click Car 3 1".
                    GUI.pressedIndex = 1;
                    if (words.Length > 2 && int.TryParse(words[^1], out int k)) {
                        GUI.pressedIndex = k;
                        rest = rest.Substring(0, rest.LastIndexOf(' '));
                    }
                    GUI.pressed = rest;
                    Frame();
                    break;
                case "type":
                    // The typed text reaches the text field in this one frame only; the frame
                    // clears it.
                    GUI.typed = rest;
                    Frame();
                    break;
                case "key":
                    // An unknown key name throws ArgumentException, which is reported as a bad
                    // command.
                    Input.keyDown = Enum.Parse<KeyCode>(rest);
                    Frame();
                    break;
                case "tilt":
                    // Tilt and touch change the input without playing a frame, and each stays
                    // until it is changed again.
                    Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), 0);
                    break;
                case "touch":
                    // Fewer than four numbers lifts every finger. Otherwise one finger is held at
                    // the given position and moves by the delta after each frame.
                    Input.touches = words.Length < 5 ? new Touch[0] : new[] { new Touch {
                        position = new Vector2(Number(words[1]), Number(words[2])), deltaPosition = new Vector2(Number(words[3]), Number(words[4])) } };
                    break;
                case "send":
                    // The component list is copied first, so a method that adds or removes
                    // components doesn't break the loop.
                    foreach (var c in Find(words[1]).GetComponents().ToList()) Engine.Send(c, words[2]);
                    break;
                case "finish":
                    var ai = Find(words[1]).GetComponent<IRDSCarControllerAI>();
                    // The car then counts as finished with this time, and the statistics place it
                    // before the unfinished cars.
                    ai.endRace = true;
                    ai.totalTime = Number(words[2]);
                    break;
                case "seed":
                    UnityEngine.Random.InitState(int.Parse(words[1]));
                    break;
                case "load":
                    Load(rest);
                    break;
                case "screen":
                    // Prints what the last frame's OnGUI showed; each frame clears this list
                    // first.
                    GUI.shown.ForEach(Console.WriteLine);
                    break;
                case "show":
                    Show(Find(words[1]));
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        } catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
            Console.WriteLine("bad command: " + e.Message);
        }
    }

    /// <summary>One frame; a scene that the frame loaded is named, and a held finger moves on.</summary>
    static void Frame() {
        // Touch is a struct, so each finger is moved through its array element. The move comes
        // after the frame, so a frame sees the position it was given. With "touch 100 200 5 0" and
        // then "frames 3", the frames see x at 100, 105 and 110.
        Engine.Frame();
        for (int i = 0; i < Input.touches.Length; i++)
            Input.touches[i].position = new Vector2(Input.touches[i].position.x + Input.touches[i].deltaPosition.x, Input.touches[i].position.y + Input.touches[i].deltaPosition.y);
    }

    static void Show(GameObject go) {
        Console.WriteLine(go.name + " position " + go.transform.position + " rotation " + go.transform.rotation);
        // Transform is skipped because its values are printed above. Of each other component, only
        // public instance fields are listed, leaving out those declared on Component or the types
        // it derives from.
        foreach (var c in go.GetComponents().Where(c => !(c is Transform)))
            Console.WriteLine("  " + c.GetType().Name + string.Concat(c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => !f.DeclaringType.IsAssignableFrom(typeof(Component))).Select(f => " " + f.Name + "=" + Text(f.GetValue(c)))));
    }

    /// <summary>
    /// A reference prints as its object's name, and a component as its GameObject's name. The
    /// string case must come before the IEnumerable one, because a string is enumerable and would
    /// otherwise print as a list of characters. A float keeps up to three decimals, so 1.23456
    /// prints as 1.235.
    /// </summary>
    static string Text(object value) => value switch {
        null => "null",
        Component c => c.gameObject.name,
        Object o => o.name,
        string s => s,
        float f => f.ToString("0.###"),
        System.Collections.IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]",
        _ => value.ToString()
    };
}
