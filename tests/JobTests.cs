using System.Linq;
using UnityEngine;
using Xunit;

public class MissionJobTests : SceneTest
{
    [Fact]
    public void J3_ReachingTheFinishCompletesTheMission()
    {
        StartMission();
        s.Walk(s.finish.position);
        Engine.Frame();
        Assert.Equal(1000, s.purse.money);
        Assert.Equal(1, PlayerPrefs.GetInt("mission2"));
        Assert.Equal("Mission complete!", s.missions.label_1.text);
        Assert.Contains(s.missions.sound_mc, Engine.played);
    }
}
