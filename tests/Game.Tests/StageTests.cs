using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    [Fact]
    public void TimerCountsDownExceptInEventsRoundingUpAndEndsInGameover()
    {
        Scene.Load("Stage1");
        Scene.Frames(90);
        Assert.Equal("299", Scene.Text("TimeText"));
        Scene.Get<TimeManager>("MasterObject").Event = true;
        Scene.Frames(90);
        Assert.Equal("299", Scene.Text("TimeText"));
        Scene.Get<TimeManager>("MasterObject").Event = false;
        TimeManager.StageTime = 0.5f;
        Scene.Frames(1);
        Assert.Equal("1", Scene.Text("TimeText"));
        Scene.Frames(40);
        Assert.Equal("Gameover", Scene.Name);
    }

    [Fact]
    public void DifficultySetsHpRechargeAndGauge()
    {
        var expected = new[] { (150, 0.4f, 4f), (100, 0.3f, 3f), (100, 0.2f, 2f), (100, 0f, 0f) };
        for (int d = 0; d < 4; d++)
        {
            Scene.Load("Stage1", (Diff)d);
            var hp = Scene.Player.GetComponent<PlayerHP>();
            var ts = Scene.Get<Timeisstoped>("MasterObject");
            Assert.Equal(expected[d], (hp.HP, ts.Recharge, ts.StopTimeMax));
            Assert.Equal(expected[d].Item1, Scene.Get<Slider>("HPbar").maxValue);
            Assert.Equal(expected[d].Item1, Scene.Get<Slider>("HPbar").value);
            Assert.Equal(expected[d].Item3, ts.StopTime);
        }
    }

    [Fact]
    public void PlayerWalksFacingTheWayAndStandsOnTheGround()
    {
        Scene.Load("Stage1");
        Scene.Frames(30, "right");
        var p = Scene.Player.transform;
        Assert.InRange(p.position.x, 40, 55);
        Assert.Equal(0, p.position.y, 1);
        Assert.Equal(1, p.localScale.x);
        Scene.Frames(60, "left");
        Assert.InRange(p.position.x, -55, -40);
        Assert.Equal(-1, p.localScale.x);
        Assert.False(Scene.Player.GetComponent<Player>().isRight);

        InputSystem.Right = KeyCode.D;
        Scene.Frames(10, "d");
        Assert.InRange(p.position.x, -40, -30);
    }

    [Fact]
    public void JumpRisesWhileHeldUpToItsHeightAndLands()
    {
        Scene.Load("Stage1");
        var p = Scene.Player.transform;
        float top = 0;
        for (int i = 0; i < 40; i++)
        {
            Scene.Frames(1, "x");
            top = System.Math.Max(top, p.position.y);
        }
        Assert.InRange(top, 60, 100);
        Scene.Frames(60);
        Assert.Equal(0, p.position.y, 1);

        float shortTop = 0;
        Scene.Frames(4, "x");
        for (int i = 0; i < 40; i++)
        {
            Scene.Frames(1);
            shortTop = System.Math.Max(shortTop, p.position.y);
        }
        Assert.InRange(shortTop, 10, top - 20);
    }

    [Fact]
    public void JumpEndsAtItsTimeLimitAndAtACeiling()
    {
        Scene.Load("Stage1");
        var player = Scene.Player.GetComponent<Player>();
        player.jumphigh = 1000;
        int rising = 0;
        Scene.Frames(1, "x");
        while (Scene.Player.GetComponent<Rigidbody2D>().velocity.y > 0 && rising < 100)
        {
            Scene.Frames(1, "x");
            rising++;
        }
        Assert.InRange(rising, 22, 40);

        Scene.Frames(120);
        Scene.PlaceAt(-150);
        float top = 0;
        for (int i = 0; i < 30; i++)
        {
            Scene.Frames(1, "x");
            top = System.Math.Max(top, Scene.Player.transform.position.y);
        }
        Assert.InRange(top, 20, 32);
    }

    [Fact]
    public void AttackMakesOneWeaponInFrontThatHurtsAndGoes()
    {
        Scene.Load("Stage1");
        Scene.Frames(30);
        Scene.Frames(1, "z");
        var weapon = GameObject.FindWithTag("Weapon");
        Assert.Equal(24, weapon.transform.position.x, 1);
        Scene.Frames(5, "right");
        Assert.Equal(0, Scene.Player.transform.position.x, 1);
        // The swing turns to -45 degrees and stops there.
        Scene.Frames(3);
        Assert.InRange(weapon.transform.GetChild(0).rotation.z, Quaternion.Euler(0, 0, -55).z, Quaternion.Euler(0, 0, -45).z);
        Scene.Press("z");
        Assert.Single(GameObject.FindGameObjectsWithTag("Weapon"));
        Scene.Frames(10);
        Assert.Null(GameObject.FindWithTag("Weapon"));
        Assert.False(Scene.Player.GetComponent<Animator>().GetBool("attack"));

        Scene.Frames(30);
        Scene.PlaceAt(1060);
        var enemy = Scene.Get<EnemyHP>("New_Enemy");
        Scene.Press("z");
        Scene.Frames(2);
        Assert.Equal(1, enemy.HP);
    }

    [Fact]
    public void SlashEffectOfStage2HurtsAndGoesAfterAFifthOfASecond()
    {
        Scene.Load("Stage2");
        Scene.Frames(30);
        var book = Scene.Get<Enemy_book>("Enemy_book");
        book.transform.position = new Vector3(50, 20, 0);
        Scene.Press("z");
        Assert.NotNull(GameObject.FindWithTag("Weapon"));
        Scene.Frames(2);
        Assert.Equal(1, book.EnemyHP);
        Scene.Frames(12);
        Assert.Null(GameObject.FindWithTag("Weapon"));
    }

    [Fact]
    public void DamageLowersHpThenInvincibleAndKnockedBackForTheirTimes()
    {
        Scene.Load("Stage1");
        var hp = Scene.Player.GetComponent<PlayerHP>();
        var sr = Scene.Player.GetComponent<SpriteRenderer>();
        Scene.PlaceAt(1060);
        Scene.Frames(40);
        Assert.Equal(90, hp.HP);
        Assert.Equal(90, Scene.Get<Slider>("HPbar").value);
        Assert.Equal(10, PlayerHP.TotalDamage);
        Assert.True(hp.isMuteki);
        Assert.True(Scene.Player.GetComponent<Animator>().GetBool("damage"));

        hp.Damage(10);
        Assert.Equal(90, hp.HP);

        Scene.Frames(30);
        Assert.False(hp.isKnocked);
        Assert.True(hp.isMuteki);
        Assert.NotEqual(new Color(1, 0, 0, 0.5f), sr.color);
        Scene.Frames(70);
        Assert.False(hp.isMuteki);
        Assert.Equal(new Color(1, 1, 1, 1), sr.color);
    }

    [Fact]
    public void KnockbackPushesAgainstFacingAndFlashesRedFirst()
    {
        Scene.Load("Stage1");
        var hp = Scene.Player.GetComponent<PlayerHP>();
        hp.Damage(10);
        Scene.Frames(3, "right");
        Assert.True(hp.isKnocked);
        Assert.Equal(new Color(1, 0, 0, 0.5f), Scene.Player.GetComponent<SpriteRenderer>().color);
        Assert.Equal(-80, Scene.Player.GetComponent<Rigidbody2D>().velocity.x, 1);
    }

    [Fact]
    public void AtZeroHpThePlayerStopsTheDeathSoundPlaysAndGameoverLoads()
    {
        Scene.Load("Stage1");
        var hp = Scene.Player.GetComponent<PlayerHP>();
        hp.HP = 10;
        Scene.PlaceAt(1060);
        Scene.Frames(40);
        Assert.Equal(0, hp.HP);
        Assert.False(Scene.Player.GetComponent<Player>().enabled);
        Assert.False(Scene.Player.GetComponent<Rigidbody2D>().simulated);
        Assert.Equal("Death", Scene.Get<AudioSource>("Death").oneShot.name);
        Scene.Frames(70);
        Assert.Equal("Gameover", Scene.Name);
    }

    [Fact]
    public void TimeStopPausesTheMusicDrainsTheGaugeAndResumes()
    {
        Scene.Load("Stage1");
        Scene.Frames(5);
        var ts = Scene.Get<Timeisstoped>("MasterObject");
        Scene.Press("LeftShift");
        Assert.True(ts.stopped);
        Assert.Equal("Stop", StageManager.NowPlaying);
        Assert.False(Scene.Get<AudioSource>("BGM_Intro").isPlaying);
        Assert.True(Scene.Get<AudioSource>("Stop").isPlaying);
        Assert.Equal(1f, Scenes.TimeStopMaterial.GetFloat("_Threshold"));
        Scene.Frames(60);
        Assert.Equal(2f, ts.StopTime, 1);
        Assert.Equal(ts.StopTime, Scene.Get<Slider>("TimeBar").value);
        Scene.Press("LeftShift");
        Assert.False(ts.stopped);
        Assert.Equal("BGM_Intro", StageManager.NowPlaying);
        Assert.True(Scene.Get<AudioSource>("BGM_Intro").isPlaying);
        Assert.False(Scene.Get<AudioSource>("Stop").isPlaying);

        InputSystem.TypeA = false;
        Scene.Frames(30, "LeftShift");
        Assert.True(ts.stopped);
        Scene.Frames(1);
        Assert.False(ts.stopped);
    }

    [Fact]
    public void TheGaugeEndsTheStopWhenEmptyAndRefillsNoHigherThanItsMax()
    {
        Scene.Load("Stage1");
        var ts = Scene.Get<Timeisstoped>("MasterObject");
        Scene.Press("LeftShift");
        Scene.Frames(185);
        Assert.False(ts.stopped);
        Assert.Equal(0f, Scene.Get<Slider>("TimeBar").value, 1);
        Scene.Press("LeftShift");
        Assert.False(ts.stopped);

        ts.StopTime = 2.9f;
        Scene.Frames(25);
        Scene.PlaceAt(1560);
        Scene.Press("z");
        Scene.Frames(2);
        Assert.Equal(3f, ts.StopTime);
    }

    [Fact]
    public void FrozenBodiesAndAnimatorsResumeAsTheyWere()
    {
        Scene.Load("Stage1");
        Scene.Frames(5);
        var block = Scene.Get<Rigidbody2D>("MovingBlock");
        var balloon = Scene.Get<Rigidbody2D>("Balloon");
        var flag = Scene.Get<Animator>("Flag");
        var enemy = GameObject.Find("Enemy").transform;
        Scene.Press("LeftShift");
        var x = block.transform.position.x;
        var ex = enemy.position.x;
        Scene.Frames(20);
        Assert.Equal(x, block.transform.position.x, 1);
        Assert.Equal(ex, enemy.position.x, 1);
        Assert.Equal(Vector2.zero, balloon.velocity);
        Assert.Equal(200f, balloon.mass);
        Assert.Equal(0f, flag.speed);
        Scene.Press("LeftShift");
        Scene.Frames(2);
        Assert.Equal(new Vector2(20, 0), block.velocity);
        Assert.Equal(new Vector2(0, 10), balloon.velocity);
        Assert.Equal(1f, balloon.mass);
        Assert.Equal(1f, flag.speed);
    }

    [Fact]
    public void PauseStopsTimeShowsItsUiAndLowersTheVolume()
    {
        Scene.Load("Stage1");
        Scene.Frames(40);
        Scene.Press("p");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseUI"));
        Scenes.Mixer.GetFloat("Mastervol", out var paused);
        Assert.Equal(-10f, paused);
        Assert.Equal("300", Scene.Text("TimeText"));
        // The player takes no keys while paused.
        Scene.Press("z");
        Scene.Frames(2, "left");
        Assert.Null(GameObject.FindWithTag("Weapon"));
        Assert.True(Scene.Player.GetComponent<Player>().isRight);
        Scene.Press("p");
        Assert.Equal(1f, Time.timeScale);
        Scene.Press("z");
        Assert.NotNull(GameObject.FindWithTag("Weapon"));
        Assert.Null(GameObject.Find("PauseUI"));
        Scenes.Mixer.GetFloat("Mastervol", out var back);
        Assert.Equal(0f, back);
    }

    [Fact]
    public void RetryReloadsTheStageRunningAndClearedAndEscapeGoesToTheTitle()
    {
        Scene.Load("Stage1");
        Scene.Player.GetComponent<PlayerHP>().Damage(10);
        var before = Scene.Player;
        Scene.Press("p");
        Scene.Press("r");
        Assert.Equal("Stage1", Scene.Name);
        Assert.NotSame(before, Scene.Player);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerHP.TotalDamage);
        Scene.Press("p");
        Scene.Press("escape");
        Assert.Equal("Title", Scene.Name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void StageMusicPassesFromIntroToLoop()
    {
        Scene.Load("Stage1");
        Assert.Equal("BGM_Intro", StageManager.NowPlaying);
        Assert.True(Scene.Get<AudioSource>("BGM_Intro").isPlaying);
        Scene.Frames(200);
        Assert.False(Scene.Get<AudioSource>("BGM_Loop").isPlaying);
        Scene.Frames(45);
        Assert.True(Scene.Get<AudioSource>("BGM_Loop").isPlaying);
        Assert.False(Scene.Get<AudioSource>("BGM_Intro").isPlaying);
        Assert.Equal("BGM_Loop", StageManager.NowPlaying);
    }

    [Fact]
    public void BackgroundScrollsByTheCameraMovementTimesItsRatio()
    {
        Scene.Load("Stage1");
        Scene.Frames(60, "right");
        Scene.Frames(1);
        var cam = GameObject.Find("Main Camera").transform.position.x;
        Assert.Equal(cam * 0.5f, GameObject.Find("Background").transform.position.x, 1);
    }

    [Fact]
    public void ThroughPlatformLetsThePlayerJumpUpOntoIt()
    {
        Scene.Load("Stage1");
        Scene.PlaceAt(150);
        Scene.Frames(40, "x");
        Scene.Frames(60);
        Assert.Equal(50, Scene.Player.transform.position.y, 1);
        Assert.True(Scene.Get<BoxCollider2D>("ThroughGround").enabled);
    }

    [Fact]
    public void MovePatternRunsAndTurnsEveryRunTime()
    {
        Scene.Load("Stage2");
        var mover = Scene.Get<MovePattern>("MoveBlock");
        var rb = mover.GetComponent<Rigidbody2D>();
        Scene.Frames(60);
        Assert.Equal(30, rb.velocity.x);
        Scene.Frames(65);
        Assert.Equal(-30, rb.velocity.x);
        Scene.Frames(120);
        Assert.Equal(30, rb.velocity.x);
    }

    [Fact]
    public void DebugKeysInAStage()
    {
        Scene.Load("Stage1");
        Debug.isDebug = true;
        var hp = Scene.Player.GetComponent<PlayerHP>();
        var ts = Scene.Get<Timeisstoped>("MasterObject");
        Scene.Press("j");
        Assert.Equal(0, hp.HP);
        Scene.Press("h");
        Assert.Equal(100, hp.HP);
        Scene.Press("t");
        Assert.InRange(TimeManager.StageTime, 2.9f, 3f);
        Scene.Press("l");
        Assert.NotNull(GameObject.Find("BossCamera"));
        Assert.Null(GameObject.Find("Main Camera"));
        Scene.Press("o");
        Assert.NotNull(GameObject.Find("Main Camera"));
        Scene.Press("9");
        Assert.Equal(Scenes.BossX - 300, Scene.Player.transform.position.x, 1);
        Scene.Press("b");
        Assert.Equal(Scenes.BossX, Scene.Player.transform.position.x, 1);
        ts.StopTime = 1;
        Scene.Frames(1, "return");
        Assert.Equal(3f, ts.StopTime, 1);
        Scene.Press("m");
        Assert.Equal("BGM_Boss", StageManager.NowPlaying);
        Assert.Equal("♪BGM_Boss", Scene.Text("MusicText"));
        Scene.Press("5");
        Assert.Equal(0.9f, Time.timeScale, 3);
        Scene.Press("7");
        Scene.Press("7");
        Assert.Equal(1.1f, Time.timeScale, 3);
        Scene.Press("6");
        Assert.Equal(1f, Time.timeScale);
        Scene.Press("y");
        Assert.False(InputSystem.TypeA);
        InputSystem.Jump = KeyCode.C;
        Scene.Press("s");
        Assert.True(InputSystem.TypeA);
        Assert.Equal(KeyCode.X, InputSystem.Jump);
        Scene.Press("n");
        Assert.True(hp.isMuteki);
        Assert.Equal(-500f, hp.hoge, 0);
        Scene.Press("n");
        Assert.False(hp.isMuteki);
        Scene.Press("e");
        Assert.NotNull(GameObject.Find("New_Enemy(Clone)"));
        Scene.Press("2");
        Assert.Equal("Stage2", Scene.Name);
        Scene.Press("c");
        Assert.Equal("Result", Scene.Name);
    }

    [Fact]
    public void DebugEscapeAndStageKeysLoadScenes()
    {
        Scene.Load("Stage2");
        Debug.isDebug = true;
        Scene.Press("3");
        Assert.Equal("Stage3", Scene.Name);
        Assert.Equal("Stage3", StageManager.NowStage);
        Scene.Press("1");
        Assert.Equal("Stage1", Scene.Name);
        Scene.Press("escape");
        Assert.Equal("Title", Scene.Name);
    }
}
