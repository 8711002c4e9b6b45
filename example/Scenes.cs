// The game's scenes, built in code as Unity's scene files would hold them (those files are not written).
// Every object's position is its bottom centre: colliders sit on it.
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Each public method builds one scene and is registered by name in Host.Scenes by Game.Start.
/// Host.Load runs it while Host.loading is above zero, so AddComponent holds back every Awake until
/// the whole scene exists. That is why fields can be filled with Set after AddComponent: Awake
/// still sees them in place.
/// </summary>
public static class Scenes
{
    public static void SampleScene()
    {
        // A width of 30 gives ground from x -10 to 20. Keeping the manager lets its reset method
        // be bound to a button below.
        var manager = Common(30, null);
        // The platform starts at y 1.8 and is 0.2 high, so its top is at 2.0. The player's bottom
        // starts exactly on it.
        var player = Player(-4, 2);
        var platform = Make("Platform", -4, 1.8f);
        platform.tag = "Platform";
        Box(platform, 4, 0.2f);
        Enemy("Enemy", 18, 0, 30);
        // The enemy is built and then taken out of the scene by Host.Prefab. It runs no messages
        // and Find can't reach it. Only the clones that SpownPoint instantiates join the scene,
        // and their references to the prefab's own components are remapped to the clone's.
        Make("SpownPoint", 0, 0).AddComponent<SpownPoint>().Set(new { SpownObject = Host.Prefab(Enemy("Enemy", 10, 0, 30)), Player = player });

        var knight = Make("Knight", 15, 0);
        var animator = knight.AddComponent<Animator>();
        // The float division gives the four clips lengths of 0.5, 0.6, 0.7 and 0.8 s for Attack_1
        // to Attack_4.
        for (int i = 1; i <= 4; i++) animator.AddClip("Attack_" + i, 0.4f + i / 10f);
        // The four hits grow in damage and in reach. Hit uses the reach as the box's x offset from
        // the knight.
        knight.AddComponent<KnightContlloer>().AttackSet = new[] { Hit(10, 1), Hit(10, 1.2f), Hit(15, 1.4f), Hit(20, 1.6f) };

        var canvas = UI("Sample Canvas", null);
        var sample = Make("DropdownSample", 0, 0).AddComponent<DropdownSample>().Set(new
        {
            text = UI("Selected Text", canvas).AddComponent<TextMeshProUGUI>(),
            dropdownWithoutPlaceholder = UI("Dropdown", canvas).AddComponent<TMP_Dropdown>(),
            dropdownWithPlaceholder = UI("Dropdown Placeholder", canvas).AddComponent<TMP_Dropdown>().Set(new { value = -1 }),
        });
        Portal(-9, 11, false);
        // Common cleared Game.Buttons first, so only this scene's buttons answer a "click NAME"
        // command.
        Game.Buttons["Reset"] = manager.OnButtonClicked;
        Game.Buttons["Show"] = sample.OnButtonClick;
    }

    public static void Tutorial()
    {
        // A solid block, one wide and ten high, at x 20, handed to the GameManager as its
        // OpenCollider. With a width of 50, the ground runs from -10 to 40.
        var openCollider = Make("OpenCollider", 20, 0);
        Box(openCollider, 1, 10);
        Common(50, openCollider, Make("Arrow", 21, 2));
        var player = Player(0, 0);
        // Made before the NPC, so its Update runs first: in the frame that clears step 4 it starts the
        // clear talk, and the NPC's own Update then takes that same press.
        var tutorial = Make("TutorialManager", 0, 0).AddComponent<TutorialManager>();

        var npc = Make("YoungLady", 4, 0);
        npc.tag = "NPC";
        // The capsule is offset by half its height, so its bottom sits on the NPC's position like
        // every Box. The trigger box added next is wider, at 3 by 2.
        npc.AddComponent<CapsuleCollider2D>().Set(new { size = new Vector2(0.8f, 1.6f), offset = new Vector2(0, 0.8f) });
        Box(npc, 3, 2, true);
        // Make takes world coordinates even for children, so the talk button sits 2 above the NPC
        // at x 4.
        npc.AddComponent<YongLady>().Set(new
        {
            PlayerCollider = player.GetComponent<Collider2D>(), TalkButtonImage = new Sprite(), NPCSprite = new Sprite(),
            YongLadySprite = Make("TalkButton", 4, 2, npc.transform).AddComponent<SpriteRenderer>(),
        });

        // Passing false for moves leaves out EnemyMove and sets IsAtttack false, so the dummy only
        // takes hits.
        var dummy = Enemy("TrainingDall", 7, 0, 110, false);
        // Heavy, so that a hit barely moves it: the stand-in's ground has no friction.
        dummy.GetComponent<Rigidbody2D>().mass = 100;
        // While inactive it is skipped by AwakeAll at the end of loading. Its Awake waits until
        // SetActive(true).
        dummy.SetActive(false);
        var dummyArrow = Make("TrainingDallArrow", 7, 2);
        dummyArrow.SetActive(false);

        var note = Make("FlyNote", 0, 0);
        Box(note, 2, 2, true);
        note.AddComponent<Note>().Set(new
        {
            Arrow = Make("NoteArrow", 0, 2, note.transform), KeySprite = Make("NoteKey", 0, 3, note.transform).AddComponent<SpriteRenderer>(),
            NarraitionDate = Talk(true, "A note flutters: the way east is open.", "Go through the portal."),
        });
        // NoteArrow and NoteKey are children, so they go inactive along with the note through
        // activeInHierarchy.
        note.SetActive(false);

        var canvas = UI("Tutorial Canvas", null);
        // Set looks each name up as a field of TutorialManager. A name that doesn't match makes
        // GetField return null, and the SetValue call then throws. The misspellings here must
        // therefore stay as the fields spell them.
        tutorial.Set(new
        {
            PlayerWakeup = true, RunnigTime = 0.5f, TrainingDall = dummy, TrainingDallArrow = dummyArrow, YoungLady = npc, FlyNote = note, Player = player,
            PlayerPoint = Make("PlayerPoint", 1, 0).transform,
            TutorialClearTalkDete = Talk(false, "Tutorial clear"),
            StepOneNPCTalkDate = Talk(true, "Good morning! You slept well.", "Let's warm up."),
            StepOneNarration = Talk(true, "Hold A or D to run.", "Run right, then left."),
            RunClearText = UI("RunClearText", canvas).AddComponent<TextMeshProUGUI>().Set(new { text = "Run right and left" }),
            StepTwoNPCTalkDate = Talk(true, "Nice running!", "Now jump."),
            StepTwoNarration = Talk(true, "Press Space to jump."),
            JumpClearText = UI("JumpClearText", canvas).AddComponent<TextMeshProUGUI>().Set(new { text = "Jump" }),
            StepThreeNPCTalkDate = Talk(true, "Good jump!", "Hit the training dummy."),
            StepThreeNarration = Talk(true, "Press Left Ctrl to attack."),
            AttackClearText = UI("AttackClearText", canvas).AddComponent<TextMeshProUGUI>().Set(new { text = "Attack the dummy" }),
            StepFourNPCTalkDate = Talk(true, "Well done!", "Come and talk to me."),
            StepFourNarration = Talk(true, "Press F next to someone to talk."),
            TalkClearText = UI("TalkClearText", canvas).AddComponent<TextMeshProUGUI>().Set(new { text = "Talk to her" }),
        });
        Portal(24, 11, false);

        var camera = Make("Main Camera", 0, 0);
        // At 16 pixels per unit, a 320 by 180 reference resolution spans 20 by 11.25 world units.
        camera.AddComponent<PixelPerfectCamera>().Set(new { refResolutionX = 320, refResolutionY = 180, assetsPPU = 16 });
        camera.AddComponent<CameraMoveMent>().Set(new
        {
            Player = player,
            MovementLimitArray = new[] { new CameraRegion { Pos = new Vector2(3, 3), Size = new Vector2(26, 10), YIsLock = true, LockYPos = 3 } },
        });
        Make("Background", 0, 3).AddComponent<BackgroundOriginController>().Set(new { Z = 2f });

        var bar = UI("TimeBar", canvas);
        bar.GetComponent<RectTransform>().anchoredPosition = new Vector2(20, -20);
        // A local helper that makes a UI child with the given width and a height of 10. Front,
        // Middle and Back hang under the bar, while the Gauge hangs under the canvas.
        RectTransform Part(string name, GameObject parent, float width) =>
            UI(name, parent).GetComponent<RectTransform>().Set(new { sizeDelta = new Vector2(width, 10) });
        var gauge = Part("Gauge", canvas, 100);
        gauge.gameObject.AddComponent<Image>();
        UI("Time", canvas).AddComponent<Time_Text>().Set(new
        {
            Front = Part("Front", bar, 20), Middle = Part("Middle", bar, 100), Back = Part("Back", bar, 20), Gauge = gauge,
            Text = UI("TimeText", canvas).AddComponent<TextMeshProUGUI>(),
        });
    }

    /// <summary>
    /// A width of 40 gives ground from -10 to 30, with walls just beyond both ends. The
    /// OpenCollider block sits at x 18.
    /// </summary>
    public static void Chapter1_1()
    {
        var openCollider = Make("OpenCollider", 18, 0);
        Box(openCollider, 1, 10);
        Common(40, openCollider, Make("Arrow", 19, 2));
        Player(0, 0);
        // One prefab enemy with 20 HP, kept out of the scene. Every spawn entry points at it.
        var enemy = Host.Prefab(Enemy("Enemy", 0, 0, 20));
        // Each call makes a new SpawnPoint object on the ground at x, so this scene holds three of
        // them.
        SpawnEnemy At(float x) => new SpawnEnemy { Enemy = enemy, Point = Make("SpawnPoint", x, 0).transform };
        // Two steps: the first places enemies at x 6 and 14, the second one at x 8.
        Make("Chapter1_1Manager", 0, 0).AddComponent<Chapter1_1Manager>().Set(new
        {
            SpawnList = new[] { new Spawn { Step = new[] { At(6), At(14) } }, new Spawn { Step = new[] { At(8) } } },
        });
        var goal = Make("GoalGate", 22, 0);
        Box(goal, 1, 3, true);
        goal.AddComponent<GoalGate>();
        Portal(26, 12, true);
    }

    /// <summary>GameManager with its UI, the ground and its walls: what every scene has.</summary>
    static GameManager Common(float width, GameObject openCollider, params GameObject[] arrows)
    {
        // Cleared before each build so buttons from the previous scene don't stay callable after a
        // load.
        Game.Buttons.Clear();
        // The arrows start hidden. The same array goes to the GameManager as MoveDirectionArrow.
        foreach (var arrow in arrows) arrow.SetActive(false);
        var canvas = UI("Canvas", null);
        var talk = UI("TalkUI", canvas);
        var narration = UI("NarrationUI", canvas);
        // The talk and narration panels are hidden only after Set has stored them. Their child
        // images and texts are inactive through the hierarchy.
        var manager = Make("GameManager", 0, 0).AddComponent<GameManager>().Set(new
        {
            TalkUI = talk, PlayerImage = UI("PlayerImage", talk).AddComponent<Image>(), NPCImage = UI("NPCImage", talk).AddComponent<Image>(),
            TalkText = UI("TalkText", talk).AddComponent<TextMeshProUGUI>(),
            NarrationUI = narration, NarrationText = UI("NarrationText", narration).AddComponent<TextMeshProUGUI>(),
            FadeImage = UI("Fade", canvas).AddComponent<Image>(), IsFade = false, FadeSpeed = 100f,
            MoveDirectionArrow = arrows, OpenCollider = openCollider,
        });
        talk.SetActive(false);
        narration.SetActive(false);
        // The centre at width/2 - 10 puts the ground between x -10 and width - 10. It is 1 high
        // from y -1, so its top is at y 0, where the objects stand. For width 30 it spans -10 to
        // 20.
        Box(Make("Ground", width / 2 - 10, -1), width, 1);
        // Each wall is 1 wide. Centred at -10.5 and at width - 9.5, their inner faces meet the
        // ground's ends at -10 and width - 10.
        Box(Make("Wall", -10.5f, 0), 1, 10);
        Box(Make("Wall", width - 9.5f, 0), 1, 10);
        return manager;
    }

    static GameObject Player(float x, float y)
    {
        // The shot is built at the origin and made a prefab before the player exists. It is a
        // trigger with no gravity, so it flies straight when ShootAttack clones it.
        var shot = Host.Prefab(Make("Shot", 0, 0));
        Box(shot, 0.4f, 0.4f, true);
        shot.AddComponent<Rigidbody2D>().gravityScale = 0;
        shot.AddComponent<ShootObject>();

        var player = Make("Player", x, y);
        player.tag = "Player";
        player.layer = 3;
        Box(player, 0.8f, 1.6f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        var animator = player.AddComponent<Animator>();
        // Both attack clips last 0.5 s and fire the same named events at the listed seconds. The
        // last two fire together at the end.
        for (int i = 1; i <= 2; i++)
            animator.AddClip("Attack_" + i, 0.5f, (0, "AbleAttack"), (0.1f, "Attack"), (0.2f, "ableNextMotion"), (0.4f, "disableNextMotion"),
                (0.5f, "DisableAttack"), (0.5f, "AttackReady"));
        player.AddComponent<PlayerMovement>().Set(new
        {
            Speed = 5f, Acceleration = 8f, Decceleration = 8f, velPower = 0.9f, JumpPower = 6.5f, JumpCoyoteTime = 0.1f, JumpBufferTime = 0.1f,
        });
        // Two hits at the same reach of 0.8. The second deals 15 against the first's 10.
        player.AddComponent<PlayerAttack>().Set(new { AttackSetup = new[] { Hit(10, 0.8f), Hit(15, 0.8f) } });
        player.AddComponent<PlayerTimer>().Set(new { Player_time = 60f, InvincibleTime = 1f, DisableMoveTime = 0.5f });
        // Pos places the shot at the player's mid-height, 0.5 in front. Direction gives it 10
        // units a second along x.
        player.AddComponent<ShootAttack>().Set(new
        {
            ShootObject = shot, Damege = 5f, CoolTime = 0.5f, destroyTime = 1f, Pos = new Vector2(0.5f, 0.8f), Direction = new Vector2(10, 0),
        });
        return player;
    }

    static GameObject Enemy(string name, float x, float y, float hp, bool moves = true)
    {
        var enemy = Make(name, x, y);
        enemy.tag = "Enemy";
        enemy.layer = 6;
        enemy.AddComponent<Rigidbody2D>();
        Box(enemy, 0.8f, 1);
        enemy.AddComponent<SpriteRenderer>();
        // Every enemy gets the same contact attack: a 1 by 1 box at half its height, with
        // knockback of -6 along x and 3 up.
        enemy.AddComponent<EnemySet>().Set(new
        {
            HP = hp, IsAtttack = moves, DisableMoveTime = 0.3f,
            AttackSet = new Attack { Damege = 5, AttackPos = new Vector2(0, 0.5f), AttackSize = new Vector2(1, 1), knockbackPower = new Vector2(-6, 3) },
        });
        // Only enemies that move get EnemyMove, with a wall probe in front and a random delay
        // drawn from 1 to 3 s.
        if (moves)
            enemy.AddComponent<EnemyMove>().Set(new
            {
                WallRangePos = new Vector2(0, 0.5f), WallRangeSize = new Vector2(1.2f, 0.5f), MoveSpeed = 1f, MoveDelayTime = new MinMaxFloat { Min = 1, Max = 3 },
            });
        return enemy;
    }

    /// <summary>An attack box in front of its owner at mid-height, with knockback away from it.</summary>
    static Attack Hit(float damege, float reach) => new Attack
    {
        Damege = damege, AttackPos = new Vector2(reach, 0.8f), AttackSize = new Vector2(1.2f, 1), knockbackPower = new Vector2(1.5f, 1),
    };

    static void Portal(float x, int number, bool touch)
    {
        var portal = Make("Potal", x, 0);
        Box(portal, 1, 2, true);
        // The third argument fills TouchIsTeleport. SampleScene and Tutorial pass false, and
        // Chapter1_1 passes true.
        portal.AddComponent<PotalGateScript>().Set(new { PotalNumber = number, TouchIsTeleport = touch });
    }

    static TalkDate Talk(bool npc, params string[] lines)
    {
        // Builds a TalkDate asset in code. IsNPC tells whose line it is, and talk holds the lines
        // in order.
        var date = ScriptableObject.CreateInstance<TalkDate>();
        date.IsNPC = npc;
        date.talk = lines;
        return date;
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var go = new GameObject(name);
        // The parent is set while the new object is still at the origin, and the position
        // afterwards. x and y are therefore world coordinates even for a child.
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject UI(string name, GameObject parent)
    {
        // UI objects get a RectTransform and no position. A null parent leaves them at the root.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent?.transform;
        return go;
    }

    /// <summary>
    /// Offsetting the box by half its height puts its bottom edge on the object's position. For
    /// example, the player's box, 1.6 high, spans y 0 to 1.6.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false) =>
        go.AddComponent<BoxCollider2D>().Set(new { size = new Vector2(width, height), offset = new Vector2(0, height / 2), isTrigger = trigger });
}
