// The host's scenes: what Unity's scene files would hold, built in code from the game's classes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Layer numbers, not masks; users build masks with 1 &lt;&lt; layer.
    /// </summary>
    public const int BlockLayer = 8, PlayerLayer = 9;
    /// <summary>
    /// Row cycles through this order, and BuildMatch looks up block prefabs by these exact names.
    /// </summary>
    static readonly string[] BlockTypes = { "Cake", "Snowy Cake", "Cookie", "Waffle", "Red Velvet", "Pie" };
    /// <summary>
    /// One color per fighter, so at most four fighters.
    /// </summary>
    static readonly string[] Colors = { "Red", "Blue", "Green", "Yellow" };
    /// <summary>
    /// Each name becomes a sound and clip of the same name; only BackGround loops.
    /// </summary>
    static readonly string[] SoundNames = { "BackGround", "RoundStart", "GameOver", "Hit", "Cheering", "CrumbyFloor", "Trampoline", "Hazard" };
    /// <summary>
    /// One row per fighter, ten keys in the order Keys reads them: left, right, jump, fall, attack,
    /// power attack, counter, trap, power-up, ultimate.
    /// </summary>
    static readonly KeyCode[][] Bindings =
    {
        new[] { KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S, KeyCode.F, KeyCode.G, KeyCode.H, KeyCode.T, KeyCode.Y, KeyCode.U },
        new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.I, KeyCode.O, KeyCode.P },
        new[] { KeyCode.Keypad4, KeyCode.Keypad6, KeyCode.Keypad8, KeyCode.Keypad5, KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad7, KeyCode.Keypad9, KeyCode.Keypad0 },
        new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0 },
    };

    /// <summary>The menu buttons of the running scene, by name.</summary>
    public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();
    /// <summary>Objects whose showing and hiding the host prints.</summary>
    public static readonly List<GameObject> Banners = new List<GameObject>();
    /// <summary>
    /// Fighters in build order, so position i is player number i + 1.
    /// </summary>
    public static readonly List<Player> Fighters = new List<Player>();
    /// <summary>
    /// Only row blocks of the arena; stays empty in the tutorial.
    /// </summary>
    public static Block[] Blocks = new Block[0];

    /// <summary>
    /// Effect prefabs by name, cleared with each scene build.
    /// </summary>
    static readonly Dictionary<string, GameObject> fx = new Dictionary<string, GameObject>();
    /// <summary>
    /// Set by BuildMatch before MakeBlock reads them.
    /// </summary>
    static Sprite cookieSprite, trampolineSprite;
    static GameObject fallingBlockFX;

    public static void Register()
    {
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Selection", BuildSelection);
        // Game and Tutorial share one builder; the flag picks the layout.
        Engine.RegisterScene("Game", () => BuildMatch(false));
        Engine.RegisterScene("Tutorial", () => BuildMatch(true));
    }

    static void Begin()
    {
        // Each build resets the shared tables, so no button, banner, fighter or cached effect from
        // the last scene survives.
        Buttons.Clear(); Banners.Clear(); Fighters.Clear(); fx.Clear();
        Blocks = new Block[0];
    }

    static GameObject Obj(string name, float x, float y, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        // Parenting keeps local values, and x, y are then set as local position: relative to the
        // parent, or world coordinates at z = 0 when there is none.
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Shown(GameObject go, bool active)
    {
        // Shown sets the starting visibility and adds the object to Banners so the host reports
        // it.
        go.SetActive(active);
        Banners.Add(go);
        return go;
    }

    static T Box<T>(GameObject go, float width, float height, bool trigger) where T : Collider2D
    {
        T box = go.AddComponent<T>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Box(GameObject go, float width, float height, bool trigger) => Box<BoxCollider2D>(go, width, height, trigger);

    /// <summary>
    /// Each image gets its own unparented object with a RectTransform.
    /// </summary>
    static Image Ui(string name) => new GameObject(name, typeof(RectTransform), typeof(Image)).GetComponent<Image>();

    static Image[] Uis(string name, int count)
    {
        var images = new Image[count];
        // Names are 1-based: Uis("P1 Health", 5) gives P1 Health 1 to P1 Health 5.
        for (int i = 0; i < count; i++) images[i] = Ui(name + " " + (i + 1));
        return images;
    }

    /// <summary>A prefab that removes itself after its lifetime; 0 keeps it.</summary>
    static GameObject Fx(string name, float lifetime = 1f)
    {
        // A repeated name returns the cached prefab, so the lifetime from the first request wins
        // and later ones are ignored.
        if (fx.TryGetValue(name, out GameObject prefab)) return prefab;
        prefab = Engine.Prefab(new GameObject(name) { tag = "FX" });
        // A lifetime of 0 or less adds no DestroyByTime, so the prefab stays.
        if (lifetime > 0) prefab.AddComponent<DestroyByTime>().lifetime = lifetime;
        return fx[name] = prefab;
    }

    static FloatVariable Float(float value)
    {
        var variable = ScriptableObject.CreateInstance<FloatVariable>();
        variable.Value = value;
        return variable;
    }

    static KeyCodeSO Key(KeyCode[] keys, int index)
    {
        var key = ScriptableObject.CreateInstance<KeyCodeSO>();
        // A null binding row gives every action KeyCode.None; the tutorial dummy is built this
        // way.
        key.keyCodeInput = keys == null ? KeyCode.None : keys[index];
        return key;
    }

    static GetInput Keys(KeyCode[] keys)
    {
        var input = ScriptableObject.CreateInstance<GetInput>();
        input.moveLeft = Key(keys, 0); input.moveRight = Key(keys, 1); input.jump = Key(keys, 2); input.fall = Key(keys, 3);
        input.attack = Key(keys, 4); input.powerAttack = Key(keys, 5); input.counterAttack = Key(keys, 6);
        input.useTrap = Key(keys, 7); input.usePowerUp = Key(keys, 8); input.useUlti = Key(keys, 9);
        return input;
    }

    static void BuildMenu()
    {
        Begin();
        MenuManager menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        Buttons["Play"] = () => menu.LoadScene("Selection");
        Buttons["Tutorial"] = () => menu.LoadScene("Tutorial");
        // The three menu actions are exposed by name for Host.Click.
        Buttons["Exit"] = menu.ExitGame;
    }

    static void BuildSelection()
    {
        Begin();
        CharacterSelection selection = new GameObject("CharacterSelection").AddComponent<CharacterSelection>();
        GameObject[] Slots(string kind, bool active)
        {
            var slots = new GameObject[4];
            // Four slots per kind, one per player, named like P1 Active.
            for (int i = 0; i < 4; i++) slots[i] = Shown(new GameObject("P" + (i + 1) + " " + kind), active);
            return slots;
        }
        // Only the Inactive slots start shown.
        GameObject[] active = Slots("Active", false), idle = Slots("Idle", false), inactive = Slots("Inactive", true);
        selection.p1Active = active[0]; selection.p2Active = active[1]; selection.p3Active = active[2]; selection.p4Active = active[3];
        selection.p1Idle = idle[0]; selection.p2Idle = idle[1]; selection.p3Idle = idle[2]; selection.p4Idle = idle[3];
        selection.p1Inactive = inactive[0]; selection.p2Inactive = inactive[1]; selection.p3Inactive = inactive[2]; selection.p4Inactive = inactive[3];
        selection.readyUI = Slots("Ready", false);
        // The timer starts shown, and its SelectionTimer counts down whenever it is active.
        selection.timer = Shown(new GameObject("Timer"), true);
        selection.timer.AddComponent<SelectionTimer>();
    }

    /// <summary>"Game" is the arena with four fighters and the round loop; "Tutorial" a long floor, a fighter and a dummy.</summary>
    static void BuildMatch(bool tutorial)
    {
        Begin();
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.sounds = Array.ConvertAll(SoundNames, n => new Sound { soundName = n, audioClip = new AudioClip { name = n }, volume = 1f, loop = n == "BackGround" });

        GameObject camera = Obj("Main Camera", 0, 20, null, "MainCamera");
        // Obj places the camera at z = 0; it is then moved to z = -10.
        camera.transform.position = new Vector3(0, 20, -10);
        camera.AddComponent<Test>(); camera.AddComponent<CameraShake>(); camera.AddComponent<SlowMotion>();
        new GameObject("UIManager").AddComponent<UIManager>().outLine = Shown(Ui("OutLine").gameObject, true).GetComponent<Image>();
        // The power crystal list sits on the object tagged GameController.
        new GameObject("GameController") { tag = "GameController" }.AddComponent<PowerCrystalList>();

        // These must be set before any MakeBlock call below.
        cookieSprite = new Sprite { name = "Cookie Floor" };
        trampolineSprite = new Sprite { name = "Trampoline Floor" };
        fallingBlockFX = Fx("FallingBlockFX");
        var blockPrefabs = new Dictionary<string, GameObject>();
        // Each prefab is a full block built at the origin, so it also goes through MakeBlock.
        foreach (string type in BlockTypes) blockPrefabs[type] = Engine.Prefab(MakeBlock(type, 0, 0).gameObject);

        var blocks = new List<Block>();
        var starts = new List<Vector2>();
        if (tutorial)
        {
            // Platforms span -10 to 30, 36 to 96, 102 to 156 and 162 to 250, leaving three 6-wide
            // gaps centred at 33, 99 and 159.
            Platform(10, 0, 40); Platform(66, 0, 60); Platform(129, 0, 54); Platform(206, 0, 88);
            foreach (float pit in new[] { 33f, 99f, 159f })
            {
                // Each border is a 6×2 trigger filling one gap, 6 below the floor.
                GameObject border = Obj("TutorialBorder", pit, -6);
                border.AddComponent<TutorialBorder>();
                Box(border, 6, 2, true);
            }
            starts.Add(new Vector2(0, 2)); starts.Add(new Vector2(26, 2));
        }
        else
        {
            int typeIndex = 0;
            // Rows at y 16, 22 and 28 hold 10, 6 and 4 blocks; typeIndex runs from 0 to 20 across
            // them.
            Row(blocks, 16, -18, 18, ref typeIndex);
            Row(blocks, 22, -10, 10, ref typeIndex);
            Row(blocks, 28, -6, 6, ref typeIndex);
            // Small side platforms at the middle row's height, out at x = ±16.
            Platform(-16, 22, 4); Platform(16, 22, 4);
            // Solid 2×120 walls at x = ±34 close the sides of the arena.
            foreach (float x in new[] { -34f, 34f }) Box(Obj("Boundary", x, 0).AddComponent<BoundaryCheck>().gameObject, 2, 120, false);
            // Two starts 2 above the bottom row, two 2 above the middle row.
            starts.Add(new Vector2(-14, 18)); starts.Add(new Vector2(14, 18)); starts.Add(new Vector2(-6, 24)); starts.Add(new Vector2(6, 24));
        }
        Blocks = blocks.ToArray();

        // The shared safe point sits 2 above the bottom row's centre.
        Transform safePoint = Obj("Safe Point", 0, 18).transform;
        // In the arena each fighter gets its own binding row; in the tutorial only fighter 0 gets
        // keys.
        for (int i = 0; i < starts.Count; i++) Fighters.Add(MakeFighter(i, starts[i], Keys(i == 0 || !tutorial ? Bindings[i] : null), safePoint));
        GameObject[] roots = Fighters.ConvertAll(f => f.gameObject).ToArray();
        // Every computer player receives all fighter roots, its own included.
        foreach (Player fighter in Fighters) fighter.aiGO.GetComponent<CharacterAI>().test = roots;

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.isTutorialMode = tutorial;
        manager.isSpawnBird = !tutorial;
        // The tutorial list alternates fighter 0's and fighter 1's AI objects; the arena has one
        // per fighter.
        manager.characterAIs = tutorial ? new[] { Fighters[0].aiGO, Fighters[1].aiGO, Fighters[0].aiGO, Fighters[1].aiGO } : Fighters.ConvertAll(f => f.aiGO).ToArray();
        // Only fighter 0 counts as a human in the tutorial; in the arena all four do.
        List<Player> humans = tutorial ? Fighters.GetRange(0, 1) : Fighters;
        manager.players = humans.ConvertAll(f => f.GetComponent<PlayerMovement>()).ToArray();
        manager.playersAtk = humans.ConvertAll(f => f.GetComponent<PlayerAttack>()).ToArray();
        manager.playersPower = humans.ConvertAll(f => f.GetComponent<UsePowerUp>()).ToArray();
        manager.playersPowerAtk = humans.ConvertAll(f => f.GetComponent<PlayerPowerAttack>()).ToArray();
        manager.playersTrap = humans.ConvertAll(f => f.GetComponent<SetTrap>()).ToArray();
        manager.playersUlti = humans.ConvertAll(f => f.GetComponent<PlayerUltimate>()).ToArray();
        manager.playersCounter = humans.ConvertAll(f => f.GetComponent<CounterAttack>()).ToArray();
        manager.powerUps = new[] { PowerUpPrefab<CrumbyFloor>("CrumbyFloor"), PowerUpPrefab<Trampoline>("Trampoline"), PowerUpPrefab<KnockArmour>("KnockArmour") };
        GameObject crystal = Engine.Prefab(new GameObject("PowerCrystal") { tag = "PowerCrystal" });
        Box(crystal, 1, 1, true);
        crystal.AddComponent<PowerCrystal>();
        manager.powerCrystal = crystal;
        manager.cakeBlock = blockPrefabs["Cake"]; manager.snowyCakeBlock = blockPrefabs["Snowy Cake"]; manager.cookieBlock = blockPrefabs["Cookie"];
        manager.waffleBlock = blockPrefabs["Waffle"]; manager.redVelvetBlock = blockPrefabs["Red Velvet"]; manager.pieBlock = blockPrefabs["Pie"];
        manager.snowCakeSprites = new[] { new Sprite { name = "Snowy Cake 1" }, new Sprite { name = "Snowy Cake 2" }, new Sprite { name = "Snowy Cake 3" } };
        manager.powerUpSpawnFX = Fx("PowerUpSpawnFX", 1.2f);
        // Each point is an x, y pair 0.6 above a floor top: the bottom row's top is at 17, so
        // 17.6, and the tutorial floor's top is at 1, so 1.6.
        float[][] powerUpPoints = tutorial ? new[] { new[] { 12f, 1.6f } } : new[] { new[] { -10f, 17.6f }, new[] { 10f, 17.6f }, new[] { 0f, 23.6f } };
        float[][] crystalPoints = tutorial ? new[] { new[] { 16f, 1.6f } } : new[] { new[] { -2f, 17.6f }, new[] { 2f, 29.6f }, new[] { -16f, 23.6f } };
        manager.powerUpSpawnLocation = Array.ConvertAll(powerUpPoints, p => new PowerUpSpawnLocation { location = Obj("PowerUp Spawn", p[0], p[1]).transform });
        manager.powerCrystalSpawnLocation = Array.ConvertAll(crystalPoints, p => new PowerCrystalSpawnLocation { location = Obj("Crystal Spawn", p[0], p[1]).transform });
        manager.birdGoingRight = Bird("BirdGoingRight", 6); manager.birdGoingLeft = Bird("BirdGoingLeft", -6);
        manager.leftBirdSpawn = Obj("Left Bird Spawn", -40, 30).transform; manager.rightBirdSpawn = Obj("Right Bird Spawn", 40, 30).transform;

        if (tutorial)
        {
            // Fighter 1 is the tutorial dummy; the method returns before GameLoop and hazards are
            // built, so the tutorial has neither.
            GameObject dummy = roots[1];
            dummy.AddComponent<TutDisableMovement>();
            TutorialPatrol patrol = dummy.AddComponent<TutorialPatrol>();
            patrol.endPosition2 = Obj("End Position 2", 86, 2).transform;
            patrol.endPosition3 = Obj("End Position 3", 146, 2).transform;
            TutorialHealth health = dummy.AddComponent<TutorialHealth>();
            health.isPatrol = true;
            health.player = roots[0];
            health.locationOne = Obj("Location One", 60, 2).transform;
            health.locationTwo = Obj("Location Two", 130, 2).transform;
            health.locationThree = Obj("Location Three", 200, 2).transform;
            roots[0].AddComponent<TutorialPlayer>();
            return;
        }

        GameLoop loop = new GameObject("GameLoop").AddComponent<GameLoop>();
        loop.players = roots;
        // Relies on the Marker child name set in MakeFighter.
        loop.playerMarkers = Fighters.ConvertAll(f => f.transform.Find("Marker").gameObject).ToArray();
        Image Banner(string name) => Shown(Ui(name).gameObject, true).GetComponent<Image>();
        // Each banner is stored in its own field and in inGameTexts; all start shown and are
        // tracked in Banners.
        loop.inGameTexts = new[] { loop.roundStart = Banner("RoundStart"), loop.roundFinish = Banner("RoundFinish"), loop.roundWinner = Banner("RoundWinner"),
            loop.countDown3 = Banner("CountDown3"), loop.countDown2 = Banner("CountDown2"), loop.countDown1 = Banner("CountDown1"), loop.go = Banner("Go") };

        EnvironmentHazard hazard = new GameObject("EnvironmentHazard").AddComponent<EnvironmentHazard>();
        hazard.snowBall = SnowBall("SnowBall", 30); hazard.snowBallPos = Obj("SnowBall Left", -19, 17.6f).transform;
        hazard.SnowBallRight = SnowBall("SnowBallRight", -30); hazard.SnowBallRightPos = Obj("SnowBall Right", 19, 17.6f).transform;
        // Left punches push +0.2 and right ones -0.2; their heights 18, 24 and 30 are 2 above each
        // row.
        hazard.snowPunchLeft = SnowPunch("SnowPunchLeft", 0.2f); hazard.snowPunchRight = SnowPunch("SnowPunchRight", -0.2f);
        hazard.snowPunchLeftPos = Array.ConvertAll(new[] { 18f, 24f, 30f }, y => Obj("SnowPunch Left", -32, y).transform);
        hazard.snowPunchRightPos = Array.ConvertAll(new[] { 18f, 24f, 30f }, y => Obj("SnowPunch Right", 32, y).transform);
        hazard.snowBallLeftWarningPos = Obj("Warning Left", -18, 20).transform;
        hazard.snowBallRightWarningPos = Obj("Warning Right", 18, 20).transform;
        // The warning sign removes itself after 3 s.
        hazard.warningSign = Fx("WarningSign", 3f);
    }
}
