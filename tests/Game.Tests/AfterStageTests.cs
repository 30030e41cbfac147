/*
 * Checks the screens around a stage's end: the result texts, ranks and exits, the game-over banner
 * and keys, the bonus ending's fade, fast run and pause, and two menu samples. Stage, time and
 * damage are static and shared across scenes, so each test sets what it needs before loading the
 * screen it checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AfterStageTests
{
    /// <summary>
    /// The values are set after Title loads and before Result loads, so Result is built from them.
    /// </summary>
    private static void Result(string stage, float timeLeft, int damage)
    {
        Scene.Load("Title");
        StageManager.NowStage = stage;
        TimeManager.StageTime = timeLeft;
        PlayerHP.TotalDamage = damage;
        Play.Load("Result");
    }

    private static string Rank(string image)
    {
        var i = Scene.Get<Image>(image);
        return i == null ? "" : i.sprite.name;
    }

    [Fact]
    public void ResultRanksTimeUsedAndDamageForTheStage()
    {
        // Stage1 allows 300: 260.5 left is 39.5 used, shown as 40 and within the S limit of 50; 20
        // damage is past 10 but within 30, so A.
        Result("Stage1", 260.5f, 20);
        Assert.Equal("<color=#FFFFFF>ステージ１</color>", Scene.Text("StageText"));
        Assert.Equal("　たいむ:40", Scene.Text("TimeText"));
        Assert.Equal("だめーじ:20", Scene.Text("HPText"));
        Assert.Equal("Nomal", Scene.Text("DiffText"));
        Assert.Equal("S", Rank("TimeRank"));
        Assert.Equal("A", Rank("HPRank"));
    }

    [Fact]
    public void RanksHoldAtEachLimitAndDropPastIt()
    {
        // Each pair sits on both sides of a limit: 50 and 10 are the last S, 75 and 30 the last A,
        // 100 and 50 the last B, and one more gives no rank image.
        var cases = new[] { (50f, 10, "S"), (51f, 11, "A"), (75f, 30, "A"), (76f, 31, "B"), (100f, 50, "B"), (101f, 51, "") };
        foreach (var (used, damage, rank) in cases)
        {
            Result("Stage1", 300 - used, damage);
            Assert.Equal(rank, Rank("TimeRank"));
            Assert.Equal(rank, Rank("HPRank"));
        }
        // Stage3 has its own limits: 60 damage, past Stage1's last, still ranks A.
        Result("Stage3", 230, 60);
        Assert.Equal(("B", "A"), (Rank("TimeRank"), Rank("HPRank")));
    }

    [Fact]
    public void NextStageFollowsTheChainAndClearsDamage()
    {
        Result("Stage1", 200, 20);
        // Damage and stage change at once, but the scene follows only within 50 frames.
        Scene.Click("Next");
        Assert.Equal(0, PlayerHP.TotalDamage);
        Assert.Equal("Stage2", StageManager.NowStage);
        Scene.Frames(50);
        Assert.Equal("Stage2", Scene.Name);

        Result("Stage3", 200, 20);
        Scene.Click("Next");
        Assert.Equal("Omake", Scene.Name);
        Assert.Equal("Omake", StageManager.NowStage);

        Result("Omake", 200, 20);
        Scene.Click("Next");
        Assert.Equal("Title", Scene.Name);

        Result("Stage2", 200, 20);
        Scene.Click("Title");
        Assert.Equal("Title", Scene.Name);

        Result("Stage2", 200, 20);
        // Two Return presses move the stage on from Stage2 to Stage3, after which a click on Title
        // is refused.
        Scene.Press("return");
        Scene.Press("return");
        Assert.Equal("Stage3", StageManager.NowStage);
        Assert.False(Host.Click("Title"));
    }

    [Fact]
    public void GameoverSlidesItsBannerShowsATipAndRetriesOrLeaves()
    {
        Scene.Load("Title");
        StageManager.NowStage = "Stage2";
        Play.Load("Gameover");
        var banner = GameObject.Find("Banner").transform;
        var x = banner.position.x;
        Scene.Frames(10);
        Assert.Equal(x + 1f, banner.position.x, 2);
        Assert.Contains(Scene.Text("Tips"), Scene.Field<string[]>(Scene.Get<TipsSelect>("TipsSelect"), "Tips"));
        Scene.Press("r");
        Assert.Equal("Stage2", Scene.Name);
        Play.Load("Gameover");
        Scene.Press("escape");
        Assert.Equal("Title", Scene.Name);
    }

    [Fact]
    public void BonusEndingFadesInRunsFastPausesAndReturnsToTheTitle()
    {
        Scene.Load("Omake");
        StageManager.Boss1Entered = StageManager.Boss3Entered = true;
        TitleManager.isfirst = false;
        var fade = Scene.Get<Image>("Fade");
        var music = Scene.Get<AudioSource>("End_Section");
        Assert.True(music.isPlaying);
        Scene.Frames(51);
        Assert.Equal(0.5f, fade.color.a, 1);
        // At alpha 0.5 the expected volume is 0.625, that is three quarters of the alpha below 1.
        Assert.Equal(1 - fade.color.a * 3 / 4, music.volume, 3);

        Scene.Press("p");
        Assert.Equal(0f, Time.timeScale);
        Scene.Press("p");
        Assert.Equal(1f, Time.timeScale);

        // Held Return runs at twenty times speed; 200 held frames and one free one bring both
        // speed and volume back to 1.
        Scene.Frames(1, "return");
        Assert.Equal(20f, Time.timeScale);
        Scene.Frames(200, "return");
        Scene.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, music.volume);
        // After this Escape the scene is still Omake 20 frames on; the second Escape reaches Title
        // within 110 frames and clears both boss flags.
        Scene.Press("escape");
        Scene.Frames(20);
        Assert.Equal("Omake", Scene.Name);
        Scene.Frames(20, "return");
        Scene.Press("escape");
        Scene.Frames(110);
        Assert.Equal("Title", Scene.Name);
        Assert.False(StageManager.Boss1Entered || StageManager.Boss3Entered);
        Assert.True(TitleManager.isfirst);
    }

    [Fact]
    public void FadeSampleButtonFadesIntoScene1()
    {
        Scene.Menu();
        Scene.Click("FadeSample");
        Scene.Frames(110);
        Assert.Equal("Title", Scene.Name);
        Assert.NotNull(GameObject.Find("FadeManager"));
        Scene.Frames(20);
        Assert.Equal("Scene1", Scene.Name);
    }

    [Fact]
    public void MouseFollowerEasesTowardTheMouseInsideItsBounds()
    {
        Scene.Menu();
        // With the mouse at the screen's top-right corner the target is held to the bounds at x
        // 200, y 100; each frame closes a tenth of the gap, so after 101 frames about 0.9^101 ≈
        // 2.4e-5 of it is left.
        Input.mousePosition = new Vector3(1920, 1080, 0);
        try
        {
            var follower = GameObject.Find("MouseFollow").transform;
            var from = follower.position;
            Scene.Frames(1);
            Assert.Equal(from.x + (200 - from.x) * 0.1f, follower.position.x, 2);
            Assert.Equal(from.y + (100 - from.y) * 0.1f, follower.position.y, 2);
            Scene.Frames(100);
            Assert.Equal(200, follower.position.x, 1);
            Assert.Equal(100, follower.position.y, 1);
        }
        finally
        {
            // The mouse position is static, so it is reset even when an assertion fails.
            Input.mousePosition = Vector3.zero;
        }
    }
}
