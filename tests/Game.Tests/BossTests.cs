/*
 * Plays each stage's boss fight frame by frame: walking into the room swaps the cameras, the intro
 * brings the boss, its bar, text and boss music, then come the fight, hit-stop and time stop, and
 * a defeat that loads Result. Hit and EnterBossRoom are the shared steps, and most checks count
 * exact frames after them, so a timing change in the game shifts these numbers. The Stage3 tests
 * seed Random first so that their runs repeat.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
    /// <summary>
    /// Counts objects with exactly this name; spawned copies carry the (Clone) suffix.
    /// </summary>
    private static int Count(string name) { return Host.Objects().FindAll(o => o.name == name).Count; }

    /// <summary>Puts the boss just in front of the player and swings at it.</summary>
    private static void Hit(GameObject boss)
    {
        Scene.Frames(1, "z");
        boss.transform.position = Scene.Player.transform.position + new Vector3(44, 14, 0);
        Scene.Frames(3);
    }

    /// <summary>Walks the player into the stage's boss room, which swaps the cameras.</summary>
    private static void EnterBossRoom(string stage)
    {
        Scene.Load(stage);
        Scene.Frames(5);
        Scene.PlaceAt(Scenes.BossX - 15);
        Assert.NotNull(GameObject.Find("BossCamera"));
        Assert.Null(GameObject.Find("Main Camera"));
    }

    [Fact]
    public void Stage1BossEntersFightsAndItsDefeatLoadsResult()
    {
        EnterBossRoom("Stage1");
        var starter = Scene.Get<Boss1_starter>("Bossarea");
        Assert.True(starter.BossEnter);
        Assert.True(Scene.Player.GetComponent<Player>().BossEnter);
        Assert.True(starter.tm.Event);
        Assert.False(Scene.Get<AudioSource>("BGM_Intro").isPlaying);
        Assert.Null(GameObject.Find("Enemy"));
        Assert.Null(GameObject.Find("Kabe_tate(Clone)"));

        // 125 frames into the intro two Kabe_tate and one Kabe_yoko clones exist and the boss is
        // still beyond BossX + 100; 90 frames later it has stopped between +95 and +100.
        Scene.Frames(125);
        Assert.Equal(2, Count("Kabe_tate(Clone)"));
        Assert.Equal(1, Count("Kabe_yoko(Clone)"));
        var boss = GameObject.Find("Boss1(Clone)");
        Assert.True(boss.transform.position.x > Scenes.BossX + 100);
        Scene.Frames(90);
        Assert.InRange(boss.transform.position.x, Scenes.BossX + 95, Scenes.BossX + 100);
        Scene.Frames(60);
        Assert.Equal(5f, Scene.Get<Slider>("BossHPbar").value);
        Assert.Equal(new Vector2(50, 20), Scene.Get<RectTransform>("BossHPbar").sizeDelta);
        Scene.Frames(60);
        Assert.Equal("「てん\u3000P\u3000の\u3000いちをもとめよ!!!!」", Scene.Text("BossText"));
        Scene.Frames(125);
        Assert.Null(GameObject.Find("BossText"));
        Assert.True(StageManager.Boss1Entered);
        Assert.False(starter.BossEnter);
        Assert.False(starter.tm.Event);
        Assert.Equal("BGM_Boss", StageManager.NowPlaying);
        // Walking left and then right through the room must not start the intro again: there is
        // still one boss and there are still two Kabe_tate.
        Scene.Frames(40, "left");
        Scene.Frames(200, "right");
        Assert.Equal(1, Count("Boss1(Clone)"));
        Assert.Equal(2, Count("Kabe_tate(Clone)"));

        var ts = Scene.Get<Timeisstoped>("MasterObject");
        // With StopTime at 1, one hit takes a point and adds 0.3, giving 1.3.
        ts.StopTime = 1;
        Hit(boss);
        Assert.Equal(4, boss.GetComponent<Boss1>().EnemyHP);
        Assert.Equal(4f, Scene.Get<Slider>("BossHPbar").value);
        Assert.Equal(1.3f, ts.StopTime, 2);

        boss.GetComponent<Boss1>().EnemyHP = 1;
        // 30 frames pass before the last hit; within two frames after it the boss has lost its
        // children and its body is no longer simulated.
        Scene.Frames(30);
        Hit(boss);
        Assert.Equal(0, boss.GetComponent<Boss1>().EnemyHP);
        Scene.Frames(2);
        Assert.Equal(0, boss.transform.childCount);
        Assert.False(boss.GetComponent<Rigidbody2D>().simulated);
        // The field is cleared once: an enemy that comes after stays.
        Debug.isDebug = true;
        Scene.Press("e");
        Scene.Frames(2);
        Assert.NotNull(GameObject.Find("New_Enemy(Clone)"));
        Scene.Frames(46);
        Assert.Equal("Result", Scene.Name);
    }

    [Fact]
    public void Stage1BossFiresVolleysThatTurnThreeWayAtThreeHp()
    {
        Scene.Load("Stage1");
        StageManager.Boss1Entered = true;
        Scene.PlaceAt(Scenes.BossX - 15);
        // Setting Boss1Entered skips the intro, so 330 frames later the fight is under way.
        Scene.Frames(330);
        var boss = GameObject.Find("Boss1(Clone)");
        Assert.False(Scene.Get<Boss1_starter>("Bossarea").BossEnter);
        // most is the largest rise in the boss's child count over one frame, so 1 means single
        // shots and 3 means three at once.
        int most = 0, before = boss.transform.childCount;
        for (int i = 0; i < 100; i++)
        {
            Scene.Frames(1);
            most = System.Math.Max(most, boss.transform.childCount - before);
            before = boss.transform.childCount;
        }
        Assert.Equal(1, most);
        boss.GetComponent<Boss1>().EnemyHP = 3;
        most = 0;
        for (int i = 0; i < 100; i++)
        {
            Scene.Frames(1);
            most = System.Math.Max(most, boss.transform.childCount - before);
            before = boss.transform.childCount;
        }
        Assert.Equal(3, most);
    }

    [Fact]
    public void Stage2BossRoomPlacesThePlayerBringsTheBossAndMovesItsPlatforms()
    {
        EnterBossRoom("Stage2");
        var room = Scene.Get<CameraController>("Bossarea");
        Assert.True(room.inBoss);
        Assert.Null(GameObject.Find("Boss2(Clone)"));
        Scene.Frames(130);
        // 130 frames after entry the room has put the player at BossX - 200 and the boss at BossX
        // + 100.
        Assert.Equal(Scenes.BossX - 200, Scene.Player.transform.position.x, 1);
        Assert.Equal(Scenes.BossX + 100, GameObject.Find("Boss2(Clone)").transform.position.x);
        Assert.False(room.BossEnter);
        Scene.Frames(40, "left");
        Assert.Equal(Scenes.BossX - 222, Scene.Player.transform.position.x, 1);
        Scene.Frames(60, "right");
        Scene.Frames(130);
        Assert.Equal(1, Count("Boss2(Clone)"));

        var platform = GameObject.Find("MoveGround");
        var rb = platform.GetComponent<Rigidbody2D>();
        Assert.NotEqual(Vector2.zero, rb.velocity);
        // Standing 4 above the platform, the player takes on its x velocity as AddxSpeed.
        Scene.Player.transform.position = platform.transform.position + new Vector3(0, 4, 0);
        Scene.Frames(5);
        var player = Scene.Player.GetComponent<Player>();
        Assert.Equal(rb.velocity.x, player.AddxSpeed, 3);

        // LeftShift toggles a time stop: the platform halts in place and passes no speed on, and a
        // second press sets it moving again.
        Scene.Press("LeftShift");
        var x = platform.transform.position.x;
        Scene.Frames(10);
        Assert.Equal(Vector2.zero, rb.velocity);
        Assert.Equal(x, platform.transform.position.x, 1);
        Assert.Equal(0, player.AddxSpeed);
        Scene.Press("LeftShift");
        Assert.NotEqual(Vector2.zero, rb.velocity);
    }

    [Fact]
    public void Stage3BossEntersAttacksWarpsInATimeStopChangesPhaseAndFalls()
    {
        Random.InitState(3);
        // Seed 3 fixes the random choices, so the frame counts below repeat.
        EnterBossRoom("Stage3");
        var starter = Scene.Get<Boss3_starter>("Bossarea");
        Assert.True(starter.BossEnter);
        Scene.Frames(65);
        Assert.Equal(2, Count("Kabe_tate(Clone)"));
        var boss = GameObject.FindWithTag("Boss");
        Assert.Same(starter.transform, boss.transform.parent);
        Scene.Frames(300);
        Assert.Equal("もちろん……じぶんじしん……!!!!!!』", Scene.Text("BossText"));
        Scene.Frames(110);
        Assert.False(starter.BossEnter);
        Assert.True(StageManager.Boss3Entered);
        Assert.Equal("BGM_Boss", StageManager.NowPlaying);

        Scene.Frames(33);
        Assert.Equal(80, Scene.Player.GetComponent<PlayerHP>().HP);
        Scene.Frames(300);
        Assert.True(Count("Missile(Clone)") > 0);
        Assert.True(Count("Tama(Clone)") > 0);

        var boss3 = boss.GetComponent<Boss3>();
        Scene.Frames(60);
        Scene.Player.GetComponent<PlayerHP>().HP = 1000;
        // In a time stop one hit brings the boss to 12, and within 10 frames it is no longer where
        // Hit put it, 44 right of the player.
        Scene.Press("LeftShift");
        Hit(boss);
        Scene.Frames(10);
        Assert.Equal(12, boss3.EnemyHP);
        Assert.NotEqual(Scene.Player.transform.position.x + 44, boss.transform.position.x);
        Scene.Press("LeftShift");

        boss3.EnemyHP = 10;
        // oko turns on at 10 HP; at 3 HP three Copy clones appear within two frames.
        Scene.Frames(2);
        Assert.True(Scene.Field<bool>(boss3, "oko"));
        boss3.EnemyHP = 3;
        Scene.Frames(2);
        Assert.Equal(3, Count("Copy(Clone)"));

        boss3.EnemyHP = 1;
        Scene.Frames(30);
        Scene.Player.GetComponent<PlayerHP>().isMuteki = false;
        Hit(boss);
        Assert.Equal(0, boss3.EnemyHP);
        Scene.Frames(200);
        Assert.Equal("Result", Scene.Name);
    }

    [Fact]
    public void Stage3BossHoldsItsShotsThroughTheWarp()
    {
        Scene.Load("Stage3");
        StageManager.Boss3Entered = true;
        Scene.PlaceAt(Scenes.BossX - 15);
        Scene.Player.GetComponent<PlayerHP>().HP = 1000;
        Scene.Frames(100);
        var boss = GameObject.FindWithTag("Boss").GetComponent<Boss3>();
        // Steps frame by frame until Attack3timer passes 6, giving up after 600 frames, then takes
        // the Tama clones that already exist.
        for (int i = 0; i < 600 && Scene.Field<float>(boss, "Attack3timer") <= 6; i++) Scene.Frames(1);
        var before = Host.Objects().FindAll(o => o.name == "Tama(Clone)");
        Scene.Frames(25);
        // For 25 frames no new Tama appears, then within the next 10 some do: the shots wait out
        // the warp.
        Assert.Empty(Host.Objects().FindAll(o => o.name == "Tama(Clone)" && !before.Contains(o)));
        Scene.Frames(10);
        Assert.NotEmpty(Host.Objects().FindAll(o => o.name == "Tama(Clone)" && !before.Contains(o)));
    }

    [Fact]
    public void BossRoomsStartOnceWhenThePlayerComesBackIn()
    {
        foreach (var (stage, name, wait) in new[] { ("Stage1", "Boss1(Clone)", 500), ("Stage2", "Boss2(Clone)", 60), ("Stage3", "Boss3(Clone)", 500) })
        {
            EnterBossRoom(stage);
            Scene.Player.GetComponent<PlayerHP>().HP = 1000;
            // wait is how long each fight runs before the player leaves to BossX - 400 and comes
            // back; after 200 more frames there must still be one boss and the player's BossEnter
            // must be false.
            Scene.Frames(wait);
            Scene.PlaceAt(Scenes.BossX - 400);
            Scene.PlaceAt(Scenes.BossX - 15);
            Scene.Frames(200);
            Assert.Equal(1, Count(name));
            Assert.False(Scene.Player.GetComponent<Player>().BossEnter);
        }
    }

    [Fact]
    public void CopiesShootWarpAndGo()
    {
        // Seed 4 makes the run repeat; 240 frames in, dropping the boss to 3 HP brings a Copy
        // clone within two frames.
        Random.InitState(4);
        Scene.Load("Stage3");
        StageManager.Boss3Entered = true;
        Scene.PlaceAt(Scenes.BossX - 15);
        Scene.Frames(240);
        var boss = GameObject.FindWithTag("Boss").GetComponent<Boss3>();
        boss.EnemyHP = 3;
        Scene.Frames(2);
        var copy = GameObject.Find("Copy(Clone)");
        var start = copy.transform.position;
        Scene.Frames(240);
        // Within 240 frames the copy has moved and Tama clones exist; 500 frames later the copy is
        // gone.
        Assert.NotEqual(start, copy.transform.position);
        Assert.True(Count("Tama(Clone)") > 0);
        Scene.Frames(500);
        Assert.True(copy == null);

    }
}
