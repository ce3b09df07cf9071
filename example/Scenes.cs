/*
 * Builds every scene in code for SceneManager. Register maps build indices to builder delegates,
 * and each builder creates fresh GameObjects whenever its scene loads. Small helpers make objects,
 * canvases, texts, buttons, rooms, characters and move assets, and Prefab marks finished templates
 * so they stay out of the live scene. The dungeon and the boss arenas share Battle, which
 * assembles the battle camera, party, match and match canvas and hands them back for wiring.
 * Object names matter, since Host finds buttons, dropdowns and world objects by name.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The build settings: each scene built in code with placeholder art, as the engine would load it.
/// </summary>
public static class Scenes
{
    // The battles stand far from the dungeon, so that no ray or trigger reaches across.
    private static readonly Vector3 Arena = new Vector3(1000f, 0f, 1000f);

    public static void Register()
    {
        // Each entry is a delegate, so every load builds new objects from scratch, even when the
        // same scene is loaded again.
        SceneManager.buildSettings[0] = MainMenuScene;
        SceneManager.buildSettings[1] = DungeonScene;
        // Indices 2 to 4 are boss arenas; the Lich's Raise Dead carries a Skeleton prefab of its
        // own to summon.
        SceneManager.buildSettings[2] = () => ArenaScene(Prefab(Character("Lich", null, 150, Attack("Death Bolt", 14, false),
            Move<SummonMove>("Raise Dead", x => x.summonPrefab = Prefab(Character("Skeleton", null, 25, Attack("Bone Strike", 6, false)))))));
        SceneManager.buildSettings[3] = () => ArenaScene(Prefab(Character("Demon", null, 300, Attack("Hellfire", 14, true), Attack("Rend", 30, false))));
        SceneManager.buildSettings[4] = () => ArenaScene(Prefab(Character("Wyrm", null, 200, Attack("Tail Sweep", 10, true), Attack("Bite", 18, false))));
    }

    private static void MainMenuScene()
    {
        // Start and Quit are button object names, which are the labels that click takes.
        GameObject canvas = Screen("MenuCanvas", true, "Main Menu");
        MainMenu menu = canvas.AddComponent<MainMenu>();
        AddButton(canvas.transform, "Start", menu.StartGame);
        AddButton(canvas.transform, "Quit", menu.QuitGame);
    }

    private static void DungeonScene()
    {
        // Tagged Player and placed at the origin, the same point as the starting room.
        GameObject player = Make("Player", null, Vector3.zero);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.animator = player.AddComponent<Animator>();
        movement.moveSpeed = 4f;
        movement.rotateSpeed = 90f;
        movement.acceleration = 8f;
        movement.gravity = 9.81f;
        // A child of the player, so that it goes off with the player during a battle.
        GameObject dungeonCam = Make("DungeonCam", player.transform, new Vector3(0f, 8f, -8f));
        dungeonCam.tag = "MainCamera";
        dungeonCam.AddComponent<Camera>();
        dungeonCam.AddComponent<LookAtTarget>().Target = player.transform;

        DungeonGenerator generator = Make("DungeonGenerator", null, Vector3.zero).AddComponent<DungeonGenerator>();
        // The starting room is a live object with all four doors, while the other rooms are
        // prefabs kept out of the scene. Copies of a room still point at the live player and
        // camera, because Engine.Clone only remaps references inside the copied hierarchy.
        generator.startingRoom = Room("StartRoom", Direction.Up | Direction.Right | Direction.Down | Direction.Left, dungeonCam, player);
        generator.roomPrefabs = new[]
        {
            Prefab(Room("DeadEnd", Direction.Up, dungeonCam, player)),
            Prefab(Room("Corridor", Direction.Up | Direction.Down, dungeonCam, player)),
            Prefab(Room("Corner", Direction.Up | Direction.Right, dungeonCam, player)),
            Prefab(Room("Junction", Direction.Up | Direction.Right | Direction.Left, dungeonCam, player)),
            Prefab(Room("Cross", Direction.Up | Direction.Right | Direction.Down | Direction.Left, dungeonCam, player)),
        };
        // No boss room prefab is given.
        generator.bossRooms = new DungeonRoom[0];
        generator.roomScale = new Vector2(10f, 10f);
        generator.targetRoomCount = 20;

        // The help screen starts open; HelpMenu's methods are wired to the HUD's Help button and
        // the help screen's Close button.
        GameObject help = Screen("HelpCanvas", true, "Hold Vertical to walk and Horizontal to turn. Battles come at random; a boss waits in the boss room.");
        GameObject hud = Screen("HUD", true, null);
        HelpMenu helpMenu = hud.AddComponent<HelpMenu>();
        helpMenu.HelpCanvas = help;
        AddButton(hud.transform, "Help", helpMenu.AHS);
        AddButton(help.transform, "Close", helpMenu.DHS);

        (GameObject bc, GameObject matchCanvas, TurnBasedMatch match) = Battle(new Vector2Int(2, 4), false,
            Prefab(Character("Ghoul", null, 40, Attack("Claw", 8, false))),
            Prefab(Character("Cultist", null, 30, Attack("Dark Bolt", 6, false), Move<DebuffMove>("Hex", x => { x.debuffAmount = 3; x.debuffDuration = 2; x.isTeamDebuff = true; }))));
        // The dungeon's battle is built along with the scene but hidden, and its parts are handed
        // to the timer below.
        bc.SetActive(false);
        matchCanvas.SetActive(false);
        BattleTimer timer = Make("BattleTimer", null, Vector3.zero).AddComponent<BattleTimer>();
        // Ten minutes to read the help before the first battle; closing it arms the real timer.
        timer.TimerDuration = 600f;
        timer.Player1 = player;
        timer.BC = bc;
        timer.MatchCanvas = matchCanvas;
        timer.match = match;
    }

    private static void ArenaScene(TurnBasedCharacter boss)
    {
        (GameObject bc, GameObject matchCanvas, TurnBasedMatch match) = Battle(new Vector2Int(1, 2), true, boss);
        // The victory screen exists only in arenas and starts hidden.
        match.VictoryScreen = Screen("VictoryScreen", false, "Victory!");
        // Unlike the dungeon's battle, the arena's battle is not hidden, so it is live as soon as
        // the scene loads.
        Make("BossBattleStart", null, Vector3.zero).AddComponent<BossBattleStart>().match = match;
    }

    /// <summary>
    /// The battle camera, the party, the match and the match canvas with its PlayerController.
    /// </summary>
    private static (GameObject, GameObject, TurnBasedMatch) Battle(Vector2Int spawnCount, bool isBoss, params TurnBasedCharacter[] enemies)
    {
        // All battle parts sit under BC at Arena, so hiding BC hides the whole battle field.
        GameObject bc = Make("BC", null, Arena);
        GameObject camera = Make("BattleCamera", bc.transform, Arena + new Vector3(0f, 20f, 4f));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Pitched 90 degrees about x, the camera looks straight down on the field from 20 units
        // up.
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

        TurnBasedMatch match = Make("Match", bc.transform, Arena).AddComponent<TurnBasedMatch>();
        match.spawnCountRange = spawnCount;
        match.enemyPrefabs = enemies.ToList();
        match.IsBoss = isBoss;
        match.MoveTime = 1f;
        // Spots spreads each row along x around Arena: the four player spots are at x -4.5, -1.5,
        // 1.5 and 4.5, with enemies 6 and summons 9 units along z.
        match.playerLocations = Spots(bc.transform, "PlayerSpot", 4, 0f);
        match.enemyLocations = Spots(bc.transform, "EnemySpot", 5, 6f);
        match.summonLocations = Spots(bc.transform, "SummonSpot", 5, 9f);
        // The lose screen starts hidden.
        match.LoseScreen = Screen("LoseScreen", false, "Defeat! The party has fallen.");

        GameObject canvas = Screen("MatchCanvas", true, null);
        MatchUI ui = canvas.AddComponent<MatchUI>();
        ui.playerGroup = Make("PlayerTags", canvas.transform, Vector3.zero);
        ui.enemyGroup = Make("EnemyTags", canvas.transform, Vector3.zero);
        // The health tag is built loose and is marked a prefab only after its slider and text are
        // attached.
        HealthTag tag = Make("HealthTag", null, Vector3.zero).AddComponent<HealthTag>();
        // slider and text are private serialized fields, so they are set by reflection.
        Serialize(tag, "slider", Make("Slider", tag.transform, Vector3.zero).AddComponent<Slider>());
        Serialize(tag, "text", Text(tag.transform, "Name", ""));
        ui.healthTagPrefab = Prefab(tag);
        ui.invalidText = Text(canvas.transform, "InvalidText", "Not all moves are valid!");
        ui.invalidText.enabled = false;

        PlayerController controller = canvas.AddComponent<PlayerController>();
        controller.matchUI = ui;
        // Party members are live children of BC, not prefabs, and their order decides which ring
        // field each ring goes to below.
        TurnBasedCharacter[] party =
        {
            Character("Templar", bc.transform, 60, Attack("Slash", 12, false), Attack("Whirlwind", 6, true)),
            Character("Inquisitor", bc.transform, 50, Attack("Smite", 10, false),
                Move<DebuffMove>("Condemn", x => { x.debuffAmount = 4; x.debuffDuration = 2; }),
                Move<DebuffMove>("Doom", x => { x.debuffAmount = 2; x.debuffDuration = 2; x.isTeamDebuff = true; })),
            Character("Cleric", bc.transform, 45, Move<HealMove>("Mend", x => x.HealAmount = 15), Move<HealMove>("Prayer", x => { x.HealAmount = 8; x.isTeamHeal = true; })),
            Character("Paladin", bc.transform, 70, Move<DefenceMove>("Guard", x => { x.defenseAmount = 5; x.defenseDuration = 2; }),
                Move<DefenceMove>("Bulwark", x => { x.defenseAmount = 3; x.defenseDuration = 2; x.isTeamDefense = true; }),
                Move<BuffMove>("Bless", x => { x.buffAmount = 4; x.buffDuration = 2; }),
                Move<BuffMove>("Rally", x => { x.buffAmount = 2; x.buffDuration = 2; x.isTeamBuff = true; })),
        };
        GameObject[] rings = new GameObject[party.Length];
        for (int i = 0; i < party.Length; i++)
        {
            // Each member takes the player spot of its own index, so the party can hold at most as
            // many members as there are player spots, four.
            party[i].transform.position = match.playerLocations[i].position;
            // The ring sits on its owner and starts hidden.
            rings[i] = Make(party[i].name + "Ring", party[i].transform, party[i].transform.position);
            rings[i].SetActive(false);
            // The dropdown's name, the character's name plus Moves, is what Host's choose command
            // looks for.
            controller.managedPlayers.Add(new PlayerController.UIPair
            {
                character = party[i],
                dropdown = Make(party[i].name + "Moves", canvas.transform, Vector3.zero).AddComponent<TMP_Dropdown>(),
                targetText = Text(canvas.transform, party[i].name + "Target", ""),
            });
        }
        controller.TemplarRing = rings[0];
        controller.InquisitorRing = rings[1];
        controller.ClericRing = rings[2];
        controller.PaladinRing = rings[3];
        AddButton(canvas.transform, "End Turn", controller.FinalizeTurn);
        return (bc, canvas, match);
    }

    private static GameObject Make(string name, Transform parent, Vector3 position)
    {
        GameObject gameObject = new GameObject(name);
        // The parent is set before the position, so each position given is a world point; Spots
        // and the battle camera pass Arena-based points for children of BC.
        gameObject.transform.parent = parent;
        gameObject.transform.position = position;
        return gameObject;
    }

    private static T Prefab<T>(T component) where T : Component
    {
        // Only marks the object; the component is returned so the call can nest inside field
        // assignments.
        Engine.MakePrefab(component.gameObject);
        return component;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the editor's saved scene does.
    /// </summary>
    private static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    private static GameObject Screen(string name, bool active, string message)
    {
        // The message is added before the canvas is switched, so a hidden screen already has its
        // text when it is shown.
        GameObject canvas = Make(name, null, Vector3.zero);
        canvas.AddComponent<Canvas>();
        if (message != null)
            Text(canvas.transform, "Message", message);
        canvas.SetActive(active);
        return canvas;
    }

    private static TMP_Text Text(Transform parent, string name, string text)
    {
        TMP_Text label = Make(name, parent, Vector3.zero).AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The button's object name is its label, the text that Look prints in brackets and click
    /// matches.
    /// </summary>
    private static void AddButton(Transform parent, string label, Action onClick) =>
        Make(label, parent, Vector3.zero).AddComponent<Button>().onClick.AddListener(onClick);

    /// <summary>
    /// Row points are 3 units apart and centred: for a count of 5 the x offsets are -6, -3, 0, 3
    /// and 6.
    /// </summary>
    private static List<Transform> Spots(Transform parent, string name, int count, float z) =>
        Enumerable.Range(0, count).Select(i => Make(name + i, parent, Arena + new Vector3(i * 3f - (count - 1) * 1.5f, 0f, z)).transform).ToList();

    /// <summary>
    /// A room with its doors and an inactive boss trigger in its middle.
    /// </summary>
    private static DungeonRoom Room(string name, Direction doors, GameObject dungeonCam, GameObject player)
    {
        // Rooms are built at the origin; DungeonRoom.Start switches the trigger on only when
        // isBossRoom is set.
        DungeonRoom room = Make(name, null, Vector3.zero).AddComponent<DungeonRoom>();
        room.connections = doors;
        room.bossTrigger = Make("BossTrigger", room.transform, Vector3.zero);
        Collider trigger = room.bossTrigger.AddComponent<Collider>();
        trigger.isTrigger = true;
        // With the CharacterController's default radius of 0.5, the player sets the trigger off
        // within 2.5 units of the room's centre.
        trigger.radius = 2f;
        BossTriggerEnter enter = room.bossTrigger.AddComponent<BossTriggerEnter>();
        enter.DungeonCam = dungeonCam;
        enter.Player = player;
        room.bossTrigger.SetActive(false);
        return room;
    }

    private static TurnBasedCharacter Character(string name, Transform parent, int health, params TurnBasedMove[] moves)
    {
        // Bodies start at Arena; Battle moves party members onto their spots.
        GameObject body = Make(name, parent, Arena);
        Collider collider = body.AddComponent<Collider>();
        // The raised center gives Press an aim point above the body's feet.
        collider.center = new Vector3(0f, 1f, 0f);
        collider.radius = 0.8f;
        TurnBasedCharacter character = body.AddComponent<TurnBasedCharacter>();
        character.maxHealth = health;
        character.defaultHealth = health;
        character.moveset = moves.ToList();
        return character;
    }

    private static AttackMove Attack(string name, int damage, bool allTargets) =>
        Move<AttackMove>(name, x => { x.attackDamage = damage; x.isAllTargets = allTargets; });

    /// <summary>
    /// A move asset, with an effect prefab as its animation.
    /// </summary>
    private static T Move<T>(string name, Action<T> set) where T : TurnBasedMove, new()
    {
        // Moves are ScriptableObject assets, not GameObjects.
        T move = ScriptableObject.CreateInstance<T>();
        move.name = name;
        move.animationTime = 1f;
        // Each move owns its own effect prefab; its hidden Spark child is the object DelayActive
        // lists, which Look reports as on or off.
        GameObject effect = Engine.MakePrefab(Make(name + " Effect", null, Vector3.zero));
        effect.AddComponent<DestroyObject>().m_DestroytTime = 1.5f;
        GameObject spark = Make("Spark", effect.transform, Vector3.zero);
        spark.SetActive(false);
        DelayActive delay = effect.AddComponent<DelayActive>();
        delay.m_activeObj = new[] { spark };
        delay.m_delayTime = 0.3f;
        VariousRotateObject rotate = effect.AddComponent<VariousRotateObject>();
        rotate.RotateOffset = new Vector3(0f, 30f, 0f);
        rotate.m_delay = 0.2f;
        ParticleSystemRenderer particles = effect.AddComponent<ParticleSystemRenderer>();
        // A fresh material is made so that ScaleFactorApplyToMaterial has one to scale, with
        // _NoiseScale given a value.
        particles.sharedMaterial = new Material();
        particles.sharedMaterial.SetFloat("_NoiseScale", 4f);
        effect.AddComponent<ScaleFactorApplyToMaterial>();
        move.attackAnimation = effect;
        set(move);
        return move;
    }
}
