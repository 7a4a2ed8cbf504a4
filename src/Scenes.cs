/*
 * Builds every scene in code, the way scene files would in the editor. All maps each scene name to
 * its builder, and Engine.Load runs the builder while Engine.building is set. Because of that
 * flag, AddComponent holds back Awake and OnEnable until the whole scene exists, so fields
 * assigned right after AddComponent are already in place when the scripts wake. Enemy, missile,
 * particle and leaderboard-row templates are built as ordinary objects and then handed to
 * Engine.Prefab, which takes them out of the scene. MainGame and Tutorial share one builder and
 * differ only in the three dummy flyers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds each scene's objects and prefabs with the engine's API and wires them as the scripts expect,
/// as the editor's scene files would. Art and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Game(false) and Game(true) build the same level; the flag only adds the tutorial's dummy
    /// targets.
    /// </summary>
    public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
    {
        { "Boot", Boot }, { "Menu", Menu }, { "MainGame", () => Game(false) }, { "Tutorial", () => Game(true) }
    };

    // Layers: 8 side walls, 9 player, 10 missiles, 11 enemies, 12 balls coming in, 15 top wall.
    const int PlayerLayer = 9, MissileLayer = 10, EnemyLayer = 11;

    /// <summary>
    /// One controller instance is shared by every rendered enemy part that Part makes, so a change
    /// to it reaches all enemies; it maps the "dead" trigger to the "Dead" state.
    /// </summary>
    static readonly RuntimeAnimatorController dying = new RuntimeAnimatorController
    {
        transitions = new Dictionary<string, string> { { "dead", "Dead" } }
    };

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local position at zero under
    /// its parent; a null parent leaves it at the root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    static Text Label(Transform parent, string name, string text, bool active = true)
    {
        Text label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Makes count sprites numbered from 1; for example, Art("Ball", 3) gives "Ball 1", "Ball 2"
    /// and "Ball 3".
    /// </summary>
    static List<Sprite> Art(string name, int count) =>
        Enumerable.Range(1, count).Select(i => new Sprite { name = name + " " + i }).ToList();

    static void Boot()
    {
        Make("BG").AddComponent<Image>();
        Make("AdManager").AddComponent<AdmobCode>();
        // The leaderboard script gets an empty list rather than none, so code that reads the
        // scores before any download finds zero entries.
        Make("HighScore").AddComponent<DreamLo>().highscoreList = new List<Highscore>();
        // Builds five sounds, each with its own clip of the same name, at volume 1 and pitch 1.
        Make("AudioManager").AddComponent<AudioManager>().sounds = new[] { "Hurt", "Impact", "Explosion", "Click", "Hit" }
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1, pitch = 1 }).ToArray();
        Make("ImageManager").AddComponent<ImageManager>().l_bgs = Art("Background", 6);
        GameObject track = Make("TrackPlayer");
        track.AddComponent<AudioSource>().clip = new AudioClip { name = "Track" };
        // Of the boot objects, only the music player is marked to outlive scene loads.
        track.AddComponent<DontDestroyOnLoad>();
        Make("Loader").AddComponent<Loader>();
    }

    static void Menu()
    {
        Make("BG").AddComponent<Image>();
        MenuCode menu = Make("Menu").AddComponent<MenuCode>();
        menu.m_main = Make("Main", menu.transform);
        // Each button is a label whose name and caption are the same word, so GameObject.Find
        // reaches it by its caption.
        foreach (string button in new[] { "Start", "Tutorial", "Leaderboards", "Credits", "Colour", "Quit" })
            Label(menu.m_main.transform, button, button);
        menu.soundBtn = Make("Sound", menu.m_main.transform);
        menu.soundBtn.AddComponent<Image>();
        menu.soundOn = new Sprite { name = "Sound on" };
        menu.soundOff = new Sprite { name = "Sound off" };
        // The panels start inactive, and GameObject.Find skips inactive objects, so their children
        // can't be found until a panel is shown.
        menu.m_leaderboards = Make("Leaderboards panel", menu.transform, false);
        Make("Content", menu.m_leaderboards.transform);
        Label(menu.m_leaderboards.transform, "Back", "Back");
        menu.m_credits = Make("Credits panel", menu.transform, false);
        Label(menu.m_credits.transform, "Credits text", "Credits");
        Label(menu.m_credits.transform, "Back", "Back");
        // The row is built at the root and turned into an asset, so neither it nor its Name and
        // Score children stay in the scene; copies keep the "LbTexts" tag.
        GameObject row = Label(null, "Row", "").gameObject;
        row.tag = "LbTexts";
        Label(row.transform, "Name", "");
        Label(row.transform, "Score", "");
        menu.p_texto = Engine.Prefab(row);
    }

    static void Game(bool tutorial)
    {
        // Layer 12, the incoming balls, passes through the side walls on layer 8. The player
        // passes through balls, enemies and missiles, and missiles pass through each other.
        Physics2D.IgnoreLayerCollision(12, 8);
        foreach (int layer in new[] { 12, EnemyLayer, MissileLayer }) Physics2D.IgnoreLayerCollision(PlayerLayer, layer);
        Physics2D.IgnoreLayerCollision(MissileLayer, MissileLayer);
        Make("BG").AddComponent<Image>();
        Manager manager = Make("Manager").AddComponent<Manager>();
        manager.speed = 4;
        manager.enemyDamage = 10;
        // Manager and Spawner point at each other, and both links are set before either script
        // wakes.
        Spawner spawner = Make("Spawner").AddComponent<Spawner>();
        spawner.c_manager = manager;
        manager.spawnerCode = spawner;

        GameObject player = Make("Player");
        player.tag = "Player";
        player.layer = PlayerLayer;
        // The player starts one unit above the ground's centre at y -4.5; the ground is stretched
        // to 40 units wide.
        player.transform.position = new Vector3(0, -3.5f);
        Dash dash = player.AddComponent<Dash>();
        dash.player = player;
        dash.c_manager = manager;
        player.AddComponent<Rigidbody2D>().mass = 0.3f;
        player.AddComponent<BoxCollider2D>();
        GameObject render = Make("Player Render", player.transform);
        render.AddComponent<Animator>();
        render.AddComponent<SpriteRenderer>().color = Color.black;
        // Swipe input lives on its own object, linked both ways with Dash.
        dash.swipeControls = Make("Swipe").AddComponent<Swipe>();
        dash.swipeControls.dash = dash;

        GameObject ground = Make("Ground");
        ground.tag = "Ground";
        ground.transform.position = new Vector3(0, -4.5f);
        ground.transform.localScale = new Vector3(40, 1, 1);
        ground.AddComponent<BoxCollider2D>();
        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        manager.mainCam = cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollow>().target = player.transform;
        Make("Walls").AddComponent<GenerateColliders>();
        manager.c_ui = Hud(manager);

        // Each template is built live and then removed from the scene by Prefab, so it never
        // updates or collides until a copy of it is made.
        spawner.p_bouncer = Engine.Prefab(Bouncer());
        spawner.p_mine = Engine.Prefab(Mine());
        spawner.p_flyer = Engine.Prefab(Flyer(Enemy_Flyer.FLevel.Level1));
        spawner.p_missile = Engine.Prefab(Missile());
        GameObject particles = Make("Death Particles");
        ParticleSystem.MainModule main = particles.AddComponent<ParticleSystem>().main;
        main.maxParticles = 5;
        particles.AddComponent<particleAttractorSpherical>();
        spawner.p_particula = Engine.Prefab(particles);
        // In the tutorial, three Dummy flyers stay in the scene at x -5, 0 and 5, at y 1; Flyer
        // gives Dummy ones DummyCode in place of Enemy_Collisions.
        if (tutorial)
            foreach (float x in new[] { -5f, 0f, 5f }) Flyer(Enemy_Flyer.FLevel.Dummy).transform.position = new Vector3(x, 1, 1);
    }

    /// <summary>
    /// Fills every HUD field on MainGameUI. The pause and death screens start inactive, and so do
    /// the Continue button, the Submitted note and the name alert under the death screen.
    /// </summary>
    static MainGameUI Hud(Manager manager)
    {
        MainGameUI ui = Make("HUD").AddComponent<MainGameUI>();
        ui.c_manager = manager;
        // The assignment stores the new object in the UI field and also gives its transform as the
        // parent of the labels that follow.
        Transform live = (ui.liveGameUI = Make("Live UI", ui.transform)).transform;
        ui.scoreTxt = Label(live, "Score", "");
        ui.multiTxt = Label(live, "Multiplier", "");
        ui.barra1 = Make("Life bar 1", live).AddComponent<Image>().transform;
        ui.barra2 = Make("Life bar 2", live).AddComponent<Image>().transform;
        foreach (string button in new[] { "Pause", "Left", "Right" }) Label(live, button, button);
        Transform pause = (ui.pauseScreen = Make("Pause screen", ui.transform, false)).transform;
        foreach (string button in new[] { "Resume", "Restart", "Main menu" }) Label(pause, button, button);
        Transform death = (ui.deathScreen = Make("Death screen", ui.transform, false)).transform;
        ui.endScoreTxt = Label(death, "End score", "");
        ui.continueButton = Label(death, "Continue", "Continue", false).gameObject;
        ui.videoButton = Label(death, "Watch video", "Watch video").gameObject;
        ui.leaderboardStuff = Make("Leaderboard", death);
        ui.input = Make("Name", ui.leaderboardStuff.transform).AddComponent<InputField>();
        Label(ui.leaderboardStuff.transform, "Submit", "Submit");
        ui.submited_Txt = Label(death, "Submitted", "Score submitted", false).gameObject;
        ui.alertPopup = Label(death, "Alert", "Type a name of 1 to 10 letters", false).gameObject;
        Label(death, "Main menu", "Main menu");
        return ui;
    }

    /// <summary>
    /// Every enemy root is tagged "Enemy" and has a Rigidbody2D; its layer is 11 unless given, as
    /// the bouncer's 12 is.
    /// </summary>
    static GameObject Enemy(string name, int layer = EnemyLayer)
    {
        GameObject root = Make(name);
        root.tag = "Enemy";
        root.layer = layer;
        root.AddComponent<Rigidbody2D>();
        return root;
    }

    /// <summary>
    /// A rendered part gets a sprite, an Animator and the shared dying controller; a trigger part
    /// gets a trigger circle. The bouncer puts both on one child, while the mine and the flyer use
    /// two.
    /// </summary>
    static GameObject Part(GameObject root, string name, bool render, bool trigger)
    {
        GameObject part = Make(name, root.transform);
        if (render)
        {
            part.AddComponent<SpriteRenderer>();
            part.AddComponent<Animator>().runtimeAnimatorController = dying;
        }
        if (trigger) part.AddComponent<CircleCollider2D>().isTrigger = true;
        return part;
    }

    static GameObject Bouncer()
    {
        // Layer 12 lets the ball pass the side walls and the player, per Game's collision
        // settings, and bounciness 1 keeps its speed on each bounce.
        GameObject ball = Enemy("Bouncer", 12);
        ball.AddComponent<CircleCollider2D>().bounciness = 1;
        ball.AddComponent<Enemy_Bouncer>().l_ballSprites = Art("Ball", 3);
        Part(ball, "Ball Render", true, true).AddComponent<Enemy_Collisions>();
        return ball;
    }

    static GameObject Mine()
    {
        GameObject mine = Enemy("Mine");
        mine.AddComponent<CircleCollider2D>();
        mine.AddComponent<Enemy_Mine>().speed = 1;
        Part(mine, "Mine Render", true, false);
        Part(mine, "Trigger", false, true).AddComponent<Enemy_Collisions>();
        return mine;
    }

    static GameObject Flyer(Enemy_Flyer.FLevel level)
    {
        GameObject flyer = Enemy("Flyer");
        // Kinematic, so gravity and collisions don't move the flyer; only its own code does.
        flyer.GetComponent<Rigidbody2D>().isKinematic = true;
        Enemy_Flyer code = flyer.AddComponent<Enemy_Flyer>();
        code.level = level;
        code.moveSpeed = 3;
        code.l_flySprites = Art("Flyer", 4);
        Part(flyer, "Flyer Render", true, false);
        GameObject trigger = Part(flyer, "Trigger", false, true);
        if (level == Enemy_Flyer.FLevel.Dummy) trigger.AddComponent<DummyCode>();
        else trigger.AddComponent<Enemy_Collisions>();
        return flyer;
    }

    static GameObject Missile()
    {
        // Not made with Enemy, so the missile has no "Enemy" tag and sits on layer 10, which the
        // player and other missiles ignore.
        GameObject missile = Make("Missile");
        missile.layer = MissileLayer;
        // A gravity scale of 0 keeps the missile flying straight; its speed of 6 is set on the
        // trigger child's script.
        missile.AddComponent<Rigidbody2D>().gravityScale = 0;
        missile.AddComponent<CircleCollider2D>().radius = 0.2f;
        missile.AddComponent<MissileCols>();
        Part(missile, "Trigger", false, true).AddComponent<Enemy_Missiles>().speed = 6;
        return missile;
    }
}
