using UnityEngine;
using Xunit;

public class StageTests
{
    [Fact]
    public void TimerCountsDownRoundingUpAndEndsInGameover()
    {
        Scene.Load("Stage1");
        Scene.Frames(90);
        Assert.Equal("299", Scene.Text("TimeText"));
        TimeManager.StageTime = 0.5f;
        Scene.Frames(1);
        Assert.Equal("1", Scene.Text("TimeText"));
        Scene.Frames(40);
        Assert.Equal("Gameover", Scene.Name);
    }
}
