/*
 * Builds every scene in code from a sceneLoaded handler: build index 0 gets the start menu, and
 * any other index gets the same level. Objects the run reads later are kept in static fields,
 * which each build overwrites. Scripts are added to active objects, so their Awake runs inside
 * AddComponent, before the following Set calls fill their fields; those fields are in place by
 * Start, which runs on the next frame. Set finds fields by name, so a name that no field has fails
 * while the scene is built.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Splines;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The engine's part that its scene files would play: the scenes in build order, each built in
/// code when it loads, with the tags, layers, names and serialized fields the scripts expect.
/// Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Overwritten on every load. Canvas, Menu and About are set by both builders, so after a load
    /// they point at that scene's objects.
    /// </summary>
    public static GameObject Player, Hammer, MainCamera, Canvas, Menu, About, ExitQuestion, InfoPanel, Marker, Hermelina, Enemy, Gem, Block,
        LeverPlatform, LeverStones, Wall, Door, Platform, Skull;
    public static PlayableDirector Intro, PlatformTimeline, StonesTimeline, SkullTimeline;

    public static void Install()
    {
        // Reset runs first, so objects and handlers from an earlier run are gone before the
        // handler below is added.
        Engine.Reset();
        Engine.Scenes = new[] { "StartMenu", "Level1", "Level2" };
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // Level1 and Level2 both take the else branch and get the same layout.
            if (scene.buildIndex == 0) BuildStartMenu();
            else BuildLevel();
        };
    }

    /// <summary>
    /// SetParent with worldPositionStays false makes position local to the parent. An object made
    /// inactive, or placed under an inactive parent, keeps its scripts asleep until it becomes
    /// active in the hierarchy.
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.SetParent(parent?.transform, false);
        gameObject.transform.localPosition = position;
        gameObject.SetActive(active);
        return gameObject;
    }

    // A box standing on its object's origin.
    static void Box(GameObject gameObject, float width, float height, bool trigger)
    {
        var box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Using half the height as the offset puts the bottom edge on the origin, so a 1.5 high
        // box spans y 0 to 1.5.
        box.offset = new Vector2(0, height / 2);
        box.isTrigger = trigger;
    }

    static void BuildStartMenu()
    {
        Canvas = Make("Canvas", Vector3.zero);
        Menu = Make("Menu", Vector3.zero, Canvas);
        About = Make("About", Vector3.zero, Canvas, active: false);
        var continueButton = Make("Continue", Vector3.zero, Menu);
        Make("Text", Vector3.zero, continueButton).AddComponent<TextMeshProUGUI>().text = "Continue";
        // The Button sits on the Continue object, and the run reads its interactable flag after
        // the first frame.
        Canvas.AddComponent<StartController>().Set("MenuGo", Menu).Set("AboutGo", About).Set("ContinueGameBtn", continueButton.AddComponent<Button>());
    }

    static void BuildLevel()
    {
        new GameObject("EventManager").AddComponent<EventManager>();

        // Prefabs sit under an inactive holder, so only their clones wake.
        var prefabs = Make("Prefabs", Vector3.zero, active: false);
        // The holder's children keep their own active flag set to true, so a clone, made without a
        // parent, is active at once.
        var particles = Make("Particles", Vector3.zero, prefabs);
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<ParticleDestroy>();
        var playerNumber = Make("PlayerNumber", Vector3.zero, prefabs);
        playerNumber.AddComponent<TextMeshProUGUI>();
        playerNumber.AddComponent<PlayerDamage>();
        var enemyNumber = Make("EnemyNumber", Vector3.zero, prefabs);
        enemyNumber.AddComponent<TextMeshProUGUI>();
        enemyNumber.AddComponent<EnemyDamage>().Set("ParticleSpiderDeath", particles);

        // The floor ends at x 40 above a lower floor.
        foreach (var (x, top, width) in new[] { (15f, 0f, 50f), (45f, -3f, 10f) })
        {
            // The box's base sits one unit below top, so its upper face is at top. The first floor
            // spans x -10 to 40 and y -1 to 0, and the second spans x 40 to 50 and y -4 to -3.
            var ground = Make("Ground", new Vector3(x, top - 1));
            ground.layer = LayerMask.NameToLayer("Ground");
            Box(ground, width, 1, false);
        }
        var tilemap = Make("Tilemap", Vector3.zero).AddComponent<Tilemap>();
        for (int x = 10; x <= 20; x++)
            for (int y = -3; y <= -1; y++) tilemap.SetTile(new Vector3Int(x, y, 0), new Tile());
        tilemap.gameObject.AddComponent<MapController>().Set("tileCurrent", tilemap);

        Player = Make("Player", Vector3.zero, tag: "Player");
        Player.AddComponent<Rigidbody2D>();
        Box(Player, 0.6f, 1.5f, false);
        // The hammer is an inactive child at local (0.8, 0.1), so its HammerCollider wakes only
        // when something activates it; PlayerWeapon gets it as Weapon.
        Hammer = Make("Hammer", new Vector3(0.8f, 0.1f), Player, "Hammer", false);
        Box(Hammer, 0.5f, 0.5f, true);
        Hammer.AddComponent<HammerCollider>().Set("HammerParticlePrefab", particles.GetComponent<ParticleSystem>());
        Player.AddComponent<PlayerController>().Set("animator", Player.AddComponent<Animator>()).Set("hammerSound", Player.AddComponent<AudioSource>());
        Player.AddComponent<PlayerWeapon>().Set("Weapon", Hammer);
        // A trigger of the same size as the player's body, on a child tagged PlayerCollider. Its
        // prefab fields are public and assigned directly, after its Awake has run.
        var sensor = Make("PlayerCollider", Vector3.zero, Player, "PlayerCollider");
        Box(sensor, 0.6f, 1.5f, true);
        var playerCollider = sensor.AddComponent<PlayerCollider>();
        playerCollider.PlayerDamagePrefab = playerNumber;
        playerCollider.EnemyDamagePrefab = enemyNumber;

        // Floors are 10 high; each has its camera limits.
        var limits = Make("CameraLimits", Vector3.zero);
        // Index 0 is the floor at y 0 and index 1 the floor at y 10, and both sides span x -5 to
        // 35.
        var left = new[] { Make("Left0", new Vector3(-5, 0), limits).transform, Make("Left1", new Vector3(-5, 10), limits).transform };
        var right = new[] { Make("Right0", new Vector3(35, 0), limits).transform, Make("Right1", new Vector3(35, 10), limits).transform };
        var targets = Make("CameraTargets", Vector3.zero);
        // The camera targets share the names Plosina and Kameny with the platform and the falling
        // stones built further down.
        Make("Plosina", new Vector3(17, 3), targets);
        Make("Kameny", new Vector3(20, 4), targets);
        // Tagged MainCamera so that Camera.main finds it.
        MainCamera = Make("Main Camera", new Vector3(0, 0, -10), tag: "MainCamera");
        MainCamera.AddComponent<Camera>();
        var cameraRoll = MainCamera.AddComponent<CameraRoll>().Set("Player", Player).Set("TargetPositions", targets.transform)
            .Set("CameraLimitsLeft", left).Set("CameraLimitsRight", right);
        Make("Background", new Vector3(0, 0, 10)).AddComponent<Paralax>();

        Canvas = Make("Canvas", Vector3.zero);
        // The three HUD elements are created inline as the canvas's children and handed to
        // CanvasUpdate in one chain.
        Canvas.AddComponent<CanvasUpdate>().Set("PlayerLiveValue", Make("Lives", Vector3.zero, Canvas).AddComponent<TextMeshProUGUI>())
            .Set("HealthBar", Make("HealthBar", Vector3.zero, Canvas).AddComponent<Slider>())
            .Set("ImageHealthBar", Make("HealthBarFill", Vector3.zero, Canvas).AddComponent<Image>());
        // The panels start hidden, and the run checks their activeSelf after the matching step.
        InfoPanel = Make("InfoPanel", Vector3.zero, Canvas, active: false);
        Menu = Make("Menu", Vector3.zero, Canvas, active: false);
        About = Make("About", Vector3.zero, Canvas, active: false);
        ExitQuestion = Make("ExitQuestion", Vector3.zero, Canvas, active: false);
        Canvas.AddComponent<Restart>();

        Door = Make("Door", new Vector3(-6, 0), tag: "GoNextLevel");
        Box(Door, 1, 2, true);
        Marker = Make("Info", new Vector3(3, 0));
        Box(Marker, 1, 2, true);
        // The exclamation mark hangs 2.5 above the marker, with its sprite turned off.
        var exclamation = Make("Vykricnik", new Vector3(0, 2.5f), Marker);
        exclamation.AddComponent<SpriteRenderer>().enabled = false;
        exclamation.AddComponent<Animator>();
        Marker.AddComponent<InfoTrigger>();
        // Hermelina stands at x 6, where the run's first walk stops inside her trigger.
        Hermelina = Make("Hermelina", new Vector3(6, 0));
        Box(Hermelina, 1, 2, true);
        Hermelina.AddComponent<HermelinaEvents>().Set("InfoPanel", InfoPanel);

        var enemies = Make("Enemies", Vector3.zero);
        // The spider at x 10 starts with 30 lives and deals 5. Its public fields are set after its
        // Awake, so Awake sees their defaults.
        Enemy = Make("Spider", new Vector3(10, 0), enemies, "Enemy");
        Enemy.AddComponent<SpriteRenderer>();
        Enemy.AddComponent<SplineAnimate>();
        Box(Enemy, 1, 1, true);
        var enemyData = Enemy.AddComponent<EnemyData>();
        enemyData.EnemyLive = 30;
        enemyData.Damage = 5;
        enemyData.EnemyDamagePrefab = enemyNumber;
        var gems = Make("Gems", Vector3.zero);
        Gem = Make("Gem", new Vector3(13, 0), gems, "Health");
        // The gem's trigger is a child raised 0.3, so the Health script sits on the child, not on
        // the object tagged Health.
        var gemTrigger = Make("GemTrigger", new Vector3(0, 0.3f), Gem);
        Box(gemTrigger, 0.5f, 0.5f, true);
        gemTrigger.AddComponent<Health>();
        var blocks = Make("Blocks", Vector3.zero);
        // Besides the floors and the player, the only box that is not a trigger.
        Block = Make("Block", new Vector3(37, 0), blocks, "Block");
        Box(Block, 1, 1, false);

        // The levers stand at x 17 and 20, each a 0.4 wide trigger spanning x 16.8 to 17.2 and
        // 19.8 to 20.2.
        LeverPlatform = Make("Paka_Plosina1", new Vector3(17, 0), tag: "Paka");
        LeverStones = Make("Paka_stoneStorm", new Vector3(20, 0), tag: "Paka");
        foreach (var lever in new[] { LeverPlatform, LeverStones })
        {
            Box(lever, 0.4f, 1.5f, true);
            lever.AddComponent<Animator>();
            lever.AddComponent<Paka>();
        }
        Wall = Make("Wall", new Vector3(23, 0));
        Box(Wall, 0.5f, 2, true);
        Wall.AddComponent<Breakable>();
        // The platform starts at y -2, and raisePlatform below lifts it to y 0.
        Platform = Make("Plosina", new Vector3(17, -2));
        // The skull starts inactive, and openPortal shows it.
        Skull = Make("Lebka", new Vector3(25, 1), active: false);
        var stones = Make("Kameny", new Vector3(20, 6));
        stones.AddComponent<ParticleSystem>();
        stones.AddComponent<AudioSource>();
        var kameny = stones.AddComponent<Kameny>();

        // The timelines' content, and what EventsObjects replays after a reload.
        UnityAction raisePlatform = () => Platform.transform.position = new Vector3(17, 0);
        UnityAction openPortal = () => Skull.SetActive(true);
        Intro = Make("Intro", Vector3.zero).AddComponent<PlayableDirector>();
        Intro.gameObject.AddComponent<CS_Start>();
        PlatformTimeline = Make("TL_PlosinaLevel1", Vector3.zero).AddComponent<PlayableDirector>();
        // Playing a director raises played at once, so Play stands for the whole timeline: the
        // lever's PakaTrigger, then the raised platform.
        PlatformTimeline.played += director => { LeverPlatform.GetComponent<Paka>().PakaTrigger(); raisePlatform(); };
        StonesTimeline = Make("TL_Kameny", Vector3.zero).AddComponent<PlayableDirector>();
        // The stones timeline triggers its lever, starts the stone rain and shakes the camera in
        // one call.
        StonesTimeline.played += director => { LeverStones.GetComponent<Paka>().PakaTrigger(); kameny.StartStoneRain(); cameraRoll.CameraShake(); };
        SkullTimeline = Make("TL_Lebka", Vector3.zero).AddComponent<PlayableDirector>();
        SkullTimeline.played += director => openPortal();
        // GameEvents gets the three directors through fields named like their objects.
        Make("GameEvents", Vector3.zero).AddComponent<GameEvents>().Set("TL_PlosinaLevel1", PlatformTimeline)
            .Set("TL_Kameny", StonesTimeline).Set("TL_Lebka", SkullTimeline);
        var eventsObjects = Make("EventsObjects", Vector3.zero).AddComponent<EventsObjects>();
        eventsObjects.Plosina1 = new UnityEvent();
        eventsObjects.Plosina1.AddListener(raisePlatform);
        eventsObjects.Lebka = new UnityEvent();
        eventsObjects.Lebka.AddListener(openPortal);
        // Lebka gets a third listener that destroys the wall, which its timeline's handler does
        // not do.
        eventsObjects.Lebka.AddListener(() => Object.Destroy(Wall));

        // The manager wakes last, once the objects it saves and loads are in place.
        var manager = Make("MainManager", Vector3.zero, active: false);
        manager.AddComponent<MainManager>().Set("EnemyParent", enemies.transform).Set("BlockParent", blocks.transform)
            .Set("HealthParent", gems.transform).Set("Player", Player).Set("MainCamera", MainCamera);
        // MenuController is added to the active canvas, so it wakes now, while MainManager still
        // sleeps.
        Canvas.AddComponent<MenuController>().Set("MenuGo", Menu).Set("AboutGo", About).Set("ExitQuestion", ExitQuestion)
            .Set("MainManagerGo", manager);
        // Activation wakes MainManager, whose fields are all set by now.
        manager.SetActive(true);
    }
}
