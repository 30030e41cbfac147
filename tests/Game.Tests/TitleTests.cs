/*
 * Drives the title scene through its intro video, menu panels, sound and difficulty settings, key
 * configuration, stage selection and hidden key inputs. Each test asserts both on scene objects
 * and on static state read from StageManager, TitleManager, InputSystem and Debug. Most tests
 * begin from Scene.Menu() and reach the inner panels by clicking in order, because each assertion
 * depends on the panel that the previous click opened.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class TitleTests
{
    [Fact]
    public void IntroPlaysToItsEndThenTheMenuAndItsMusicAndALaterVisitSkipsIt()
    {
        Scene.Load("Title");
        // The intro is still playing after Scene.Frames(290) and the menu is there ten frames
        // later, so the title panel must appear within that window.
        Scene.Frames(290);
        Assert.Null(GameObject.Find("TitleScene"));
        Assert.True(Scene.Get<VideoPlayer>("Intro").isPlaying);
        Scene.Frames(10);
        Assert.NotNull(GameObject.Find("TitleScene"));
        Assert.Equal("Start", Scene.Selected.name);
        Assert.Equal("BGM_Nomal", StageManager.NowPlaying);
        Assert.True(Scene.Get<AudioSource>("BGM_Nomal").isPlaying);
        Assert.False(TitleManager.isfirst);

        // This reload checks what follows from isfirst being false: the menu is present at once
        // and Intro is not playing.
        Play.Load("Title");
        Assert.NotNull(GameObject.Find("TitleScene"));
        Assert.False(Scene.Get<VideoPlayer>("Intro").isPlaying);
        Assert.Equal("Start", Scene.Selected.name);
    }

    [Fact]
    public void PanelsShowOneAtATimeWithTheirFocus()
    {
        Scene.Menu();
        Scene.Click("Start");
        Assert.Null(GameObject.Find("TitleScene"));
        Assert.Equal("Stage1", Scene.Selected.name);
        // Escape on the stage panel moves focus to StageBack instead of closing the panel, and
        // return then brings TitleScene back.
        Scene.Press("escape");
        Assert.Equal("StageBack", Scene.Selected.name);
        Scene.Press("return");
        Assert.NotNull(GameObject.Find("TitleScene"));
        Assert.Equal("Start", Scene.Selected.name);

        Scene.Click("Settings");
        // While Settings is open the title group is not interactable, so Host.Click("Start") is
        // expected to return false.
        Assert.False(Scene.Get<CanvasGroup>("TitleScene").interactable);
        Assert.Equal("Config", Scene.Selected.name);
        Assert.False(Host.Click("Start"));
        Scene.Click("Config");
        // Config replaces the Setting object instead of opening on top of it.
        Assert.Null(GameObject.Find("Setting"));
        Assert.Equal("Move", Scene.Selected.name);
        Scene.Click("ConfigBack");
        Assert.Equal("Config", Scene.Selected.name);
        Scene.Click("SettingBack");
        Assert.True(Scene.Get<CanvasGroup>("TitleScene").interactable);
        Assert.Equal("Start", Scene.Selected.name);

        // With the selection cleared, a navigation key must put focus back on Start instead of
        // leaving nothing selected.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        Scene.Press("down");
        Assert.Equal("Start", Scene.Selected.name);
        Scene.Click("End");
        Assert.True(Host.quit);
    }

    [Fact]
    public void SoundSlidersWriteTheMixerAndShowItOnTheNextVisit()
    {
        Scene.Menu();
        Scene.Click("Settings");
        Play.Line("slide Master -20");
        Play.Line("slide BGM -10");
        Play.Line("slide SE -5");
        // The slider values reach the mixer parameters Mastervol, BGMvol and SEvol unchanged, and
        // after the reload the sliders read them back.
        Scenes.Mixer.GetFloat("Mastervol", out var master);
        Scenes.Mixer.GetFloat("BGMvol", out var bgm);
        Scenes.Mixer.GetFloat("SEvol", out var se);
        Assert.Equal((-20f, -10f, -5f), (master, bgm, se));

        Play.Load("Title");
        Scene.Click("Settings");
        Assert.Equal(-20f, Scene.Get<Slider>("Master").value);
        Assert.Equal(-10f, Scene.Get<Slider>("BGM").value);
        Assert.Equal(-5f, Scene.Get<Slider>("SE").value);

        // Index 0 of getSE is expected to play the SE_Cursor clip.
        Scene.Get<SoundPlay>("TitleManager").getSE(0);
        Assert.Equal("SE_Cursor", Scene.Get<AudioSource>("SE_Cursor").oneShot.name);
    }

    [Fact]
    public void DifficultySliderSetsTheDifficultyAndExtraNeedsETR()
    {
        Scene.Menu();
        Scene.Click("Settings");
        var slider = Scene.Get<Slider>("Difficulty");
        slider.value = 0;
        Assert.Equal(Diff.Easy, StageManager.diff);
        Assert.Equal("Easy", Scene.Text("DiffText"));

        // Before the unlock, 3 is clamped: the slider reads 2 and the difficulty stays Hard.
        slider.value = 3;
        Assert.Equal(Diff.Hard, StageManager.diff);
        Assert.Equal(2f, slider.value);
        Assert.Equal("Hard", Scene.Text("DiffText"));

        // Holding e, t and r together for one frame unlocks Extra, so the same value 3 is now
        // accepted and the label turns red.
        Scene.Frames(1, "e", "t", "r");
        slider.value = 3;
        Assert.Equal(Diff.Extra, StageManager.diff);
        Assert.Equal("Extra", Scene.Text("DiffText"));
        Assert.Equal(new Color(1, 0, 0, 1), Scene.Get<Text>("DiffText").color);
    }

    [Fact]
    public void KeyConfigRebindsSwapsAndRestores()
    {
        Scene.Menu();
        Scene.Click("Settings");
        Scene.Click("Config");
        Scene.Click("ChangeJump");
        // While a key is awaited, the JumpKey label is blank.
        Assert.Equal("", Scene.Text("JumpKey"));
        Scene.Press("c");
        Assert.Equal(KeyCode.C, InputSystem.Jump);
        Assert.Equal("C", Scene.Text("JumpKey"));
        Assert.Equal("C", Scene.Text("JumpNow"));

        // After Move, Right is D and Left is A, and the label lists them left first as "A,D"; Type
        // turns TypeA off and the label shows "B".
        Scene.Click("Move");
        Assert.Equal((KeyCode.D, KeyCode.A), (InputSystem.Right, InputSystem.Left));
        Assert.Equal("A,D", Scene.Text("MoveText"));
        Scene.Click("Type");
        Assert.False(InputSystem.TypeA);
        Assert.Equal("B", Scene.Text("TypeText"));

        // Default restores every binding, TypeA, and the arrow labels.
        Scene.Click("Default");
        Assert.Equal((KeyCode.RightArrow, KeyCode.X, KeyCode.Z, KeyCode.LeftShift), (InputSystem.Right, InputSystem.Jump, InputSystem.Fire, InputSystem.TimeStop));
        Assert.True(InputSystem.TypeA);
        Assert.Equal("←,→", Scene.Text("MoveText"));
    }

    [Fact]
    public void EscapePAndRCannotBeBound()
    {
        Scene.Menu();
        Scene.Click("Settings");
        Scene.Click("Config");
        Scene.Click("ChangeFire");
        // Escape, p and r are ignored while a key is awaited, so Fire stays Z until v is pressed.
        Scene.Press("escape");
        Scene.Press("p");
        Scene.Press("r");
        Assert.Equal(KeyCode.Z, InputSystem.Fire);
        Scene.Press("v");
        Assert.Equal(KeyCode.V, InputSystem.Fire);
    }

    [Fact]
    public void ChoosingAStageDescribesItAndStartLoadsItAfterTheEntrySound()
    {
        Scene.Menu();
        Scene.Click("Start");
        Scene.Click("Stage2");
        Assert.NotNull(GameObject.Find("StartPanel"));
        Assert.Equal("Stage2", StageManager.NowStage);
        Assert.Equal("とい　２　なんいど★★★", Scene.Text("Explain"));
        // Go locks StartPanel and plays StageEnter; the scene is still Title after 45 frames and
        // is Stage2 five frames later.
        Scene.Click("Go");
        Assert.False(Scene.Get<CanvasGroup>("StartPanel").interactable);
        Assert.Equal("StageEnter", Scene.Get<AudioSource>("TitleManager").oneShot.name);
        Scene.Frames(45);
        Assert.Equal("Title", Scene.Name);
        Scene.Frames(5);
        Assert.Equal("Stage2", Scene.Name);
    }

    [Fact]
    public void HoldingSAndTAndPressing3OnTheTitleLoadsStage3()
    {
        Scene.Menu();
        // s and t are held alone first, then 3 is added; the stage has loaded after one more
        // frame.
        Scene.Frames(1, "s", "t");
        Scene.Frames(1, "s", "t", "3");
        Scene.Frames(1);
        Assert.Equal("Stage3", Scene.Name);
        Assert.Equal("Stage3", StageManager.NowStage);
    }

    [Fact]
    public void DebugModeTogglesBySequenceOrChordAndSpeedsTheIntro()
    {
        Scene.Load("Title");
        // Typing h, i, i, k, a in turn enables debug mode, shows its label and sets intro playback
        // speed to 10.
        foreach (var key in new[] { "h", "i", "i", "k", "a" }) Scene.Press(key);
        Scene.Frames(1);
        Assert.True(Debug.isDebug);
        Assert.Equal("Debug Mode", Scene.Text("DebugCheck"));
        Assert.Equal(10f, Scene.Get<VideoPlayer>("Intro").playbackSpeed);

        // Holding h, i, k and then adding a turns debug mode off and removes the label.
        Scene.Frames(1, "h", "i", "k");
        Scene.Frames(1, "h", "i", "k", "a");
        Scene.Frames(1);
        Assert.False(Debug.isDebug);
        Assert.Null(GameObject.Find("DebugCheck"));
    }
}
