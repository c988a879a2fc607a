// Unity's part: the game's scenes, built in code with the objects, tags, layers, prefabs and public fields
// that its scripts look up or use, filled as the editor would fill them. Art and sound are blank placeholders.
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

static class Scenes
{
    /// <summary>
    /// Books sit on this layer, and Book gives each one the mask 1 &lt;&lt; 8 = 256, so a raycast
    /// with that mask hits only books.
    /// </summary>
    const int BookLayer = 8;

    /// <summary>The scenes in build order, by the names the scripts load.</summary>
    public static void AddToBuild()
    {
        // Build order sets the indices: Menu is 0, Giriş 1, Bölüm1 2, Bölüm2 3 and Bölüm3 4. The
        // host loads index 0, and a name passed to LoadScene must match one of these exactly or it
        // resolves to -1 and is only logged.
        SceneManager.AddToBuild("Menu", Menu);
        SceneManager.AddToBuild("Giriş", Intro);
        SceneManager.AddToBuild("Bölüm1", Level1);
        SceneManager.AddToBuild("Bölüm2", Level2);
        SceneManager.AddToBuild("Bölüm3", Level3);
    }

    static void Menu()
    {
        var main = Make("MainPanel");
        main.AddComponent<MainMenu>();
        var settings = Make("SettingsPanel");
        settings.AddComponent<SettingsMenu>().audiomix = new AudioMixer { name = "Mixer" };
        // The panel is inactive from the start, so its behaviours neither Awake nor run until it
        // is activated.
        settings.SetActive(false);
        Button("SettingsButton", main, settings);
        Button("BackButton", settings, main);
    }

    /// <summary>
    /// The button object sits inside the panel it closes and holds a reference to both that panel
    /// and the one it opens.
    /// </summary>
    static void Button(string name, GameObject panel, GameObject opens)
    {
        var button = Make(name, parent: panel).AddComponent<OpenMenu>();
        button.open_menu = opens;
        button.close_menu = panel;
    }

    static void Intro()
    {
        // At level 0 the player gets search only, with no fireball or typhoon prefabs.
        var player = Player(0);
        var dede = Make("Dede", new Vector3(0, 0, 5), tag: "Dede");
        dede.AddComponent<Dede>().player = player.transform;
        var story = Make("Story").AddComponent<GirişHikaye>();
        story.text = Text("Subtitle");
        // Dede's model starts with its renderer disabled.
        story.anim = Model(dede, false);
        story.animGreen = Make("GreenLight").AddComponent<Animator>();
        story.dede = dede.AddComponent<AudioSource>();
        Clips(story);
    }

    static void Level1()
    {
        // Player(1) builds the spell prefabs but leaves both fireball and dark_typhoon false.
        var spells = Player(1);
        var level = Make("Level").AddComponent<bölüm1>();
        level.text = Text("Subtitle");
        level.spells = spells;
        // The spawn points are children of the spawner, so their world positions follow it.
        var waves = Make("Spawner", new Vector3(0, 0, 20)).AddComponent<spawner>();
        waves.ghost = Ghost(false);
        waves.spawnPoints = SpawnPoints(waves.gameObject);
        waves.spells = spells;
        Book("FireballBook").bookType_fb = true;
        var item = Make("SearchItem", new Vector3(3, 1, 3), tag: "Searchİtem");
        item.AddComponent<MeshRenderer>().material = new Material { name = "Vase" };
        item.AddComponent<Collider>();
        item.AddComponent<Searchİtem>();
    }

    static void Level2()
    {
        // Player(2) starts with fireball set.
        var spells = Player(2);
        var waves = Make("Spawner2", new Vector3(0, 0, 20)).AddComponent<Spawner2>();
        waves.ghost = Ghost(true);
        waves.spawnPoints = SpawnPoints(waves.gameObject);
        waves.spells = spells;
        waves.text = Text("Subtitle");
        Book("DarkTyphoonBook").bookType_dt = true;
    }

    static void Level3()
    {
        // Player(3) starts with both fireball and dark_typhoon set.
        var spells = Player(3);
        // A single subtitle label is shared by the boss spawner and Dede's farewell script.
        var subtitle = Text("Subtitle");
        Book("HealBook").bookType_h = true;
        var boss = Make("BossSpawner").AddComponent<spawnBoss>();
        boss.boss = Boss();
        // BossSpawn is a child of a spawner at the origin, so its local (0, 1, 20) is also its
        // world position.
        boss.spawn = Make("BossSpawn", new Vector3(0, 1, 20), boss.gameObject).transform;
        boss.spells = spells;
        boss.text = subtitle;

        var player = spells.GetComponent<Player>();
        // This camera is tagged MainCamera like the player's, but it stays inactive until turned
        // on, so FindGameObjectWithTag, which takes the first active match, returns the player's
        // camera.
        player.cam1 = Make("EndCamera", new Vector3(0, 1.6f, 7), tag: "MainCamera");
        player.cam1.AddComponent<Camera>();
        player.anim = player.cam1.AddComponent<Animator>();
        player.anim.enabled = false;
        player.cam1.SetActive(false);
        // A second Dede is placed 10 units ahead and kept inactive, so DedeSon does not Awake
        // until it is shown.
        player.dede = Make("Dede", new Vector3(0, 0, 10), tag: "Dede");
        var farewell = player.dede.AddComponent<DedeSon>();
        farewell.text = subtitle;
        farewell.dede = player.dede.AddComponent<AudioSource>();
        farewell.anim = Model(player.dede, true);
        Clips(farewell);
        player.dede.SetActive(false);
    }

    /// <summary>The player with its camera, spells and health text; level 0 is the intro, with search alone.</summary>
    static Spells Player(int level)
    {
        // The camera's local (0, 0.6, 0) under a body at y 1 puts the view at y 1.6, level with
        // the books at (0, 1.6, 4).
        var body = Make("Player", new Vector3(0, 1, 0), tag: "Player");
        body.AddComponent<Collider>();
        body.AddComponent<AudioSource>();
        var player = body.AddComponent<Player>();
        player.speed = 5;
        player.cam = Make("Camera", new Vector3(0, 0.6f, 0), body, "MainCamera");
        player.cam.AddComponent<Camera>();
        // The health label is a top-level object, not a child of the player.
        player.can = Text("HealthText");
        var spells = body.AddComponent<Spells>();
        spells.anim = Make("Arms", parent: player.cam).AddComponent<Animator>();
        spells.magicSpawner = Make("MagicSpawner", new Vector3(0, 0, 1), player.cam).transform;
        var wave = Make("SearchWave");
        wave.AddComponent<SearchEffect>().searchMaterial = new Material { name = "SearchGlow" };
        // The search wave is built in the scene and then pulled out as a prefab, so it runs only
        // when cloned.
        spells.searchEffect = Engine.Prefab(wave);
        if (level > 0)
        {
            var fireball = Make("Fireball");
            fireball.AddComponent<Collider>();
            fireball.AddComponent<Fireball>().expMagic = Effect("Explosion");
            spells.fb = Engine.Prefab(fireball);
            var typhoon = Make("DarkTyphoon");
            typhoon.AddComponent<DarkTyphoon>();
            spells.dt = Engine.Prefab(typhoon);
            spells.h = Effect("HealEffect");
        }
        // fireball starts set from level 2 and dark_typhoon from level 3; levels 0 and 1 start
        // with neither.
        spells.fireball = level >= 2;
        spells.dark_typhoon = level >= 3;
        // Each scene that has a player also gets its own OnStart object.
        Make("OnStart").AddComponent<OnStart>();
        return spells;
    }

    static GameObject Ghost(bool level2)
    {
        // The ghost is built in the scene and turned into a prefab at the end, so no ghost runs
        // until a spawner clones it.
        var ghost = Make("Ghost", tag: "Ghost");
        var script = ghost.AddComponent<Ghost>();
        // Exactly one of the two level flags is set.
        script.Bölüm1 = !level2;
        script.Bölüm2 = level2;
        script.attackPlayer = true;
        script.banishEffect = Effect("BanishEffect");
        ghost.AddComponent<NavMeshAgent>().speed = 2;
        ghost.AddComponent<Collider>();
        // The attack area gets the animator from the ghost's Model child; cloning remaps this
        // reference to the copy's own Model.
        AttackArea(ghost).AddComponent<AttackArea>().anim = Model(ghost, false);
        return Engine.Prefab(ghost);
    }

    static GameObject Boss()
    {
        var boss = Make("Boss", tag: "Boss");
        var script = boss.AddComponent<Boss>();
        script.attackPlayer = true;
        script.banishEffect = Effect("BanishEffect");
        boss.AddComponent<NavMeshAgent>().speed = 3;
        boss.AddComponent<Collider>();
        // The boss uses the ghost's layout, with a faster agent and a boss attack script.
        AttackArea(boss).AddComponent<AttackAreaBoss>().anim = Model(boss, false);
        return Engine.Prefab(boss);
    }

    static GameObject AttackArea(GameObject owner)
    {
        // The area is a child with its own collider, so trigger messages for it go to the attack
        // script rather than to the owner's behaviours.
        var area = Make("AttackArea", parent: owner);
        area.AddComponent<Collider>();
        return area;
    }

    /// <summary>The body a search reveals: a child with a skinned renderer, shown or hidden, and its animator.</summary>
    static Animator Model(GameObject owner, bool shown)
    {
        var model = Make("Model", parent: owner);
        // Ghost, boss and intro Dede models start with the renderer disabled, while the farewell
        // Dede's model starts shown.
        model.AddComponent<SkinnedMeshRenderer>().enabled = shown;
        return model.AddComponent<Animator>();
    }

    /// <summary>A book ahead of the player's view, on the book layer.</summary>
    static Spellbook Book(string name)
    {
        // The book is placed 4 units ahead, at the camera's height.
        var book = Make(name, new Vector3(0, 1.6f, 4));
        book.layer = BookLayer;
        book.AddComponent<Collider>();
        var script = book.AddComponent<Spellbook>();
        script.spellBookLayer = 1 << BookLayer;
        script.learnEffect = Effect("LearnEffect");
        return script;
    }

    /// <summary>
    /// Local x values of -5 and 5 under a spawner at (0, 0, 20) give world points (-5, 1, 20) and
    /// (5, 1, 20).
    /// </summary>
    static Transform[] SpawnPoints(GameObject spawner) => new[]
    {
        Make("SpawnPoint", new Vector3(-5, 1, 0), spawner).transform,
        Make("SpawnPoint", new Vector3(5, 1, 0), spawner).transform,
    };

    /// <summary>
    /// An empty object is used as a placeholder prefab.
    /// </summary>
    static GameObject Effect(string name) => Engine.Prefab(Make(name));

    static TextMeshProUGUI Text(string name) => Make(name).AddComponent<TextMeshProUGUI>();

    /// <summary>The five voice lines cl1 to cl5 of a dialogue script.</summary>
    static void Clips(MonoBehaviour dialogue)
    {
        // The script must declare public fields cl1 to cl5, and each receives a blank clip named
        // dede1 to dede5.
        for (var line = 1; line <= 5; line++)
            dialogue.GetType().GetField("cl" + line).SetValue(dialogue, new AudioClip { name = "dede" + line });
    }

    static GameObject Make(string name, Vector3 position = default, GameObject parent = null, string tag = "Untagged")
    {
        // Every object first joins the scene at the top level, and setting a parent then moves it
        // under that parent.
        var made = new GameObject(name) { tag = tag };
        // The parent is set first so that the position below is local to it.
        if (parent != null) made.transform.parent = parent.transform;
        made.transform.localPosition = position;
        return made;
    }
}
