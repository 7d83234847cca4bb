// The start: plays the Unity player's part. Builds each scene in code, runs frames,
// takes a player's lines from stdin and prints the screen as text.
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Created on the first Start only and kept across later calls, so restarts reuse the same
    /// listener and its scores; Main disposes it once stdin ends.
    /// </summary>
    public static Dreamlo server;

    static void Main()
    {
        Start();
        string line;
        // Each line is one command for Do; the loop ends at the end of input, not on a failed
        // command.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                // Script methods run through reflection, which wraps their exceptions, so the
                // inner message is the one the script threw.
                Console.WriteLine(e.InnerException?.Message ?? e.Message);
            }
        }
        server.Dispose();
    }

    public static void Start()
    {
        // Maps public0 to private0 and so on, the same codes that LevelAssets gives levels 1 to 3,
        // so each level has its own board.
        server ??= new Dreamlo(Enumerable.Range(0, 3).ToDictionary(i => "public" + i, i => "private" + i));
        Engine.scenes = new()
        {
            ["Preloaded"] = Preloaded, ["MainMenu"] = MainMenu, ["shop"] = Shop, ["levels"] = Levels, ["main"] = Flight
        };
        // Clearing every object, kept ones included, makes a second Start begin from nothing;
        // Engine.Load alone spares objects marked to keep.
        GameObject.all.Clear();
        Input.axes.Clear();
        // Frame returns true after a frame that loaded a scene, so this runs frames until one
        // passes with no scene change.
        Engine.Load("Preloaded");
        while (Engine.Frame()) ;
    }

    /// <summary>
    /// Runs one command, whose first word names the action and whose second is usually an object's
    /// name, then runs frames until one ends without a scene load; screen alone prints and returns
    /// without running a frame.
    /// </summary>
    public static void Do(string line)
    {
        string[] w = line.Split(' ');
        float F(int i) => float.Parse(w[i]);
        // Only active objects match, and the first in creation order wins; with one word or no
        // match g is null, and a command that needs it throws, which Main prints.
        var g = GameObject.all.FirstOrDefault(o => w.Length > 1 && o.name == w[1] && o.activeInHierarchy);
        switch (w[0])
        {
            case "wait":
                // At .02 seconds a frame, "wait 1" runs RoundToInt(50) = 50 frames, while "wait
                // 0.01" rounds 0.5 to even and runs none here.
                for (int i = 0; i < Mathf.RoundToInt(F(1) / Time.deltaTime); i++) Engine.Frame();
                break;
            // A Button is clicked by invoking its listeners directly, with no mouse input.
            case "click" when g.GetComponent<Button>() != null:
                g.GetComponent<Button>().onClick.Invoke();
                break;
            case "click":
                var cam = Camera.main;
                // With no camera, the object's own position serves as the screen point.
                Input.mousePosition = cam == null ? g.transform.position : cam.WorldToScreenPoint(g.transform.position);
                Input.down = true;
                Engine.Frame();
                // Up is left set for the frame loop after the switch; Frame clears down and up at
                // its end, so each lasts one frame.
                Input.up = true;
                break;
            // "swipe x1 y1 x2 y2" in screen pixels: held down at the first point for one frame,
            // moved to the second for another, released on the next.
            case "swipe":
                Input.mousePosition = new Vector3(F(1), F(2));
                Input.down = true;
                Engine.Frame();
                Input.mousePosition = new Vector3(F(3), F(4));
                Engine.Frame();
                Input.up = true;
                break;
            case "type":
                // Every word after the name becomes the text, joined with single spaces; it is
                // assigned directly, so no change event runs.
                g.GetComponent<InputField>().text = string.Join(' ', w.Skip(2));
                break;
            case "key":
                // The axis keeps this value through later frames until another key command or
                // Start changes it.
                Input.axes[w[1]] = F(2);
                break;
            case "press":
                // "press name x y" gives a screen position; with fewer words the object's own
                // position is used.
                var e = new PointerEventData { position = w.Length > 3 ? new Vector2(F(2), F(3)) : g.transform.position };
                // Only handlers on g itself get the event, not those on its children.
                foreach (var h in g.components.OfType<IPointerDownHandler>()) h.OnPointerDown(e);
                break;
            case "release":
                foreach (var h in g.components.OfType<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
                break;
            case "screen":
                // Prints the scene name, then one line per active object in creation order: its
                // name, its position and rotation only when not zero, and each component Show can
                // describe.
                Console.WriteLine("== " + Engine.scene);
                foreach (var o in GameObject.all.Where(o => o.activeInHierarchy))
                {
                    Vector3 p = o.transform.position, r = o.transform.eulerAngles;
                    Console.WriteLine(string.Join(' ', new[] { o.name, p.magnitude > 0 ? "at " + p : null, r.magnitude > 0 ? "turned " + r : null }
                        .Concat(o.components.Select(Show)).Where(s => s != null)));
                }
                return;
        }
        while (Engine.Frame()) ;
    }

    /// <summary>
    /// Newlines in a Text become slashes so each object stays on one line; components with no case
    /// give null, which screen drops.
    /// </summary>
    static string Show(Component c) => c switch
    {
        Text t => '"' + t.text.Replace('\n', '/') + '"',
        InputField f => '"' + f.text + '"',
        Image i => i.color.ToString(),
        MeshRenderer m => string.Join(' ', m.materials.Select(x => x.color)),
        _ => null
    };

    /// <summary>
    /// The new object registers itself in GameObject.all and carries a RectTransform as its first
    /// component, which transform reads.
    /// </summary>
    static GameObject Make(string name, Component parent = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }

    static T Make<T>(string name, Component parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Returns the object rather than the Collider so callers can set its tag or add components;
    /// the box is centred on position.
    /// </summary>
    static GameObject Box(string name, Component parent, Vector3 position, Vector3 size)
    {
        var c = Make<Collider>(name, parent);
        c.transform.position = position;
        c.size = size;
        return c.gameObject;
    }

    /// <summary>
    /// Fills serialized fields by name on the object's runtime type; private fields declared in a
    /// base class are not found, and a name not found makes GetField return null, so SetValue
    /// throws.
    /// </summary>
    static void Set(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    static void Click(string name, UnityAction call, Component parent = null) => Make<Button>(name, parent).onClick.AddListener(call);

    // Prefabs live under an inactive object, never awakened, updated or found.
    static Transform Prefabs()
    {
        var g = Make("Prefabs");
        // Anything made under it counts as inactive, since activeInHierarchy checks each parent.
        g.SetActive(false);
        return g.transform;
    }

    /// <summary>
    /// Level i (0 to 2) is named "Level i+1", allows 30 seconds and a drone height of 6, and gives
    /// 100 + 50 * i coins, so 100, 150 and 200; all three share one layout.
    /// </summary>
    static Level[] LevelAssets(Transform prefabs) => Enumerable.Range(0, 3).Select(i =>
    {
        var l = ScriptableObject.CreateInstance<Level>();
        l.lvlName = "Level " + (i + 1);
        l.time = 30;
        l.coins = 100 + 50 * i;
        l.maxDroneHeight = 6;
        l.publicCode = "public" + i;
        l.privateCode = "private" + i;
        l.level = Make("Level" + (i + 1), prefabs);
        var level = l.level.transform;
        // Component.tag here only reads, so the tag is set on the GameObject.
        Box("Ring", level, new Vector3(0, 2, 12), new Vector3(2, 2, 1)).AddComponent<Animator>().gameObject.tag = "Ring";
        Box("Obstacle", level, new Vector3(4, 2, 8), new Vector3(2, 4, 2));
        // The finish is a wall 20 by 20 units across at z 25, beyond the obstacle at z 8 and the
        // ring at z 12.
        Box("Finish", level, new Vector3(0, 2, 25), new Vector3(20, 20, 1)).tag = "Win";
        return l;
    }).ToArray();

    static DronesColors Colors()
    {
        var dc = ScriptableObject.CreateInstance<DronesColors>();
        // Five colours, one for each of the five colour items that Shop makes, index for index.
        dc.colors = new[] { Color.white, Color.red, Color.green, new Color(0, 0, 1), new Color(1, 1, 0) };
        return dc;
    }

    static void Preloaded()
    {
        Make<Preloaded>("Preloaded");
        var lb = Make<Leaderboards>("Leaderboards");
        // The levels hang under a fresh inactive holder, so their layouts are neither updated nor
        // found in this scene.
        Set(lb, "levelsId", LevelAssets(Prefabs()));
        Set(lb, "dreamloURL", server.url);
    }

    static void MainMenu()
    {
        Make<Camera>("Camera");
        var mm = Make<MainMenuManager>("MainMenu");
        var tap = Make<Text>("TapToPlay");
        tap.text = "tap to play";
        var panel = Make<Image>("NamePanel");
        Set(mm, "pressToPlayText", tap.gameObject);
        Set(mm, "enterNamePanel", panel.gameObject);
        Set(mm, "nameInput", Make<InputField>("Name", panel));
        // Confirm sits under NamePanel, so the click command finds it only while that panel is
        // active.
        Click("Confirm", mm.Confirm, panel);
    }

    static void Coins()
    {
        var u = Make<UpdateCoinsBatteryUI>("Coins");
        Set(u, "coinsT", u.gameObject.AddComponent<Text>());
    }

    /// <summary>
    /// For example, Items("Drone", {0, 300, 500}) makes Drone0Item to Drone2Item costing 0, 300 and
    /// 500, each holding an Image named Drone0 and so on, with a Button and Info and Cost texts.
    /// </summary>
    static ShopItem[] Items(string kind, int[] costs) => costs.Select((cost, i) =>
    {
        var item = Make<ShopItem>(kind + i + "Item");
        item.isDrone = kind == "Drone";
        item.id = i;
        item.cost = cost;
        Set(item, "lockedCol", Color.red);
        Set(item, "unlockedCol", Color.white);
        Set(item, "currentCol", Color.green);
        var b = Make<Image>(kind + i, item);
        // The Button gets no listener here.
        b.gameObject.AddComponent<Button>();
        Make<Text>(kind + i + "Info", b);
        Make<Text>(kind + i + "Cost", b);
        return item;
    }).ToArray();

    static void Shop()
    {
        var cam = Make<Camera>("Camera");
        Set(cam.gameObject.AddComponent<ShopCamera>(), "tran", cam.transform);
        Coins();
        var sm = Make<ShopManager>("ShopManager");
        var models = sm.gameObject.AddComponent<DroneModelColorUpdate>();
        Set(models, "drones", Enumerable.Range(0, 3).Select(i => Make<MeshRenderer>("Model" + i).transform).ToArray());
        Set(models, "dc", Colors());
        Set(sm, "droneItems", Items("Drone", new[] { 0, 300, 500 }));
        Set(sm, "colorItems", Items("Color", new[] { 0, 100, 100, 200, 200 }));
        Click("Levels", () => sm.LoadScene("levels"));
        Click("Menu", () => sm.LoadScene("MainMenu"));
    }

    static void Levels()
    {
        // The camera sits at z -10, looking along +z at the level buttons on z 0.
        Make<Camera>("Camera").transform.position = new Vector3(0, 0, -10);
        var lsm = Make<LevelSceneManager>("LevelMap");
        Set(lsm, "levelButtons", Enumerable.Range(0, 3).Select(i =>
        {
            // Buttons sit at x -3, 0 and 3; with the camera at (0, 0, -10), clicking Level1 at
            // (-3, 0, 0) sets the mouse to (-3, 0, 10) * 100 + (400, 300) = (100, 300, 1000).
            var b = Box("Level" + (i + 1), null, new Vector3(3 * i - 3, 0, 0), new Vector3(1, 1, 1)).AddComponent<LevelButton>();
            b.level = i;
            b.gameObject.AddComponent<MeshRenderer>();
            return b;
        }).ToArray());
        Set(lsm, "nma", Make<NavMeshAgent>("Marker"));
        Set(lsm, "levelN", Make<Text>("LevelNumber"));
        Set(lsm, "recordLevelTime", Make<Text>("Record"));
        Click("Play", lsm.Play);
        Click("Shop", () => lsm.LoadScene("shop"));
    }

    static void Flight()
    {
        var prefabs = Prefabs();
        // One settings asset is shared by all three controllers, so a change to it reaches every
        // drone.
        var drone = ScriptableObject.CreateInstance<Drone>();
        drone.speed = 250;
        drone.maxSpeed = 7;
        drone.minVerticalVelToSlowDown = .1f;
        drone.verticalSlowDown = 4;
        drone.verticalSpeed = 15;
        drone.rotationAngle = 20;
        drone.rotationSmoothSpeed = 5;
        var dc = Colors();
        dc.drones = Enumerable.Range(0, 3).Select(i =>
        {
            // Each drone is a 1 by 0.5 by 1 box at (0, 2, 3) with a Rigidbody, so the engine moves
            // it each step and reports its trigger contacts.
            var dm = Box("Drone" + i, prefabs, new Vector3(0, 2, 3), new Vector3(1, .5f, 1)).AddComponent<DroneManager>();
            dm.gameObject.AddComponent<Rigidbody>();
            dm.gameObject.AddComponent<DroneController>().drone = drone;
            dm.mr = dm.gameObject.AddComponent<MeshRenderer>();
            Set(dm, "coinsBonusRing", 10);
            return dm.gameObject;
        }).ToArray();

        var gm = Make<GameManager>("GameManager");
        var cm = gm.gameObject.AddComponent<CoinsManager>();
        var ui = gm.gameObject.AddComponent<GameUI>();
        Set(gm, "dc", dc);
        // A fresh set of level assets, separate from those Preloaded gives Leaderboards, with
        // their layouts under this scene's holder.
        Set(gm, "levels", LevelAssets(prefabs));
        Coins();
        Set(gm, "timeLeftT", Make<Text>("Time"));
        Make<AdsManager>("Ads");

        var win = Make<Image>("WinPanel");
        Set(gm, "winGUI", win.gameObject);
        Set(cm, "coinsWinBonus", Make<Text>("WinCoins", win));
        Set(ui, "leaderboardNames", Make<Text>("Names", win));
        Set(ui, "leaderboardTimes", Make<Text>("Times", win));
        // Both panels hold a button named Map, and the click command takes the first active one,
        // so which runs depends on which panel is active.
        Click("Next", () => ui.LoadScene("main"), win);
        Click("Map", () => ui.LoadScene("levels"), win);
        var lose = Make<Image>("LosePanel");
        Set(gm, "loseGUI", lose.gameObject);
        Set(cm, "coinsLoseBonus", Make<Text>("LoseCoins", lose));
        Click("Retry", () => ui.LoadScene("main"), lose);
        Click("Map", () => ui.LoadScene("levels"), lose);

        var gui = Make("Controls").transform;
        Set(gm, "gui", gui.gameObject);
        var js = Make<Joystick>("Joystick", gui);
        js.transform.position = new Vector3(50, 50);
        ((RectTransform)js.transform).sizeDelta = new Vector2(200, 200);
        Make<Image>("Knob", js);
        // Press and release on Up call gm.UpMove(true) and gm.UpMove(false); Down does the same
        // with DownMove.
        Make<Hold>("Up", gui).on = gm.UpMove;
        Make<Hold>("Down", gui).on = gm.DownMove;

        var cam = Make<CameraFollow>("Camera");
        cam.gameObject.AddComponent<Camera>();
        Set(cam, "offset", new Vector3(0, 3, -6));
        Set(cam, "smoothSpeed", 5f);
        var swipe = Make<SwipeManager>("Swipe");
        Set(swipe, "minMove", .1f);
        // A swipe up also ends any downward move, and a swipe down ends any upward one.
        Set(swipe, "up", Event(() => { gm.UpMove(true); gm.DownMove(false); }));
        Set(swipe, "down", Event(() => { gm.DownMove(true); gm.UpMove(false); }));
    }

    static UnityEvent Event(UnityAction call)
    {
        var e = new UnityEvent();
        e.AddListener(call);
        return e;
    }

    // A hold button: true on press, false on release.
    class Hold : Component, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Must be set before a press or release reaches this button, or the call throws.
        /// </summary>
        public Action<bool> on;

        public void OnPointerDown(PointerEventData eventData) => on(true);
        public void OnPointerUp(PointerEventData eventData) => on(false);
    }
}
