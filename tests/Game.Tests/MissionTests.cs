using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 17: the missions popup the hub opens, with the start's main and daily entries.</summary>
public class MissionTests : GameTest
{
    /// <summary>
    /// One frame after the launch and one after the tap, so the hub's start code has run and the
    /// popup exists before it is looked up.
    /// </summary>
    static SystemMissionController OpenMissions()
    {
        Launch("Shop");
        Engine.Step(1f / 60f);
        Tap("OnclickMission");
        Engine.Step(1f / 60f);
        return Object.FindObjectOfType<SystemMissionController>();
    }

    static tk2dUIItem Claim(Component entry)
    {
        // Single() fails the test when an entry holds no claim button or more than one, inactive
        // ones included.
        return entry.GetComponentsInChildren<tk2dUIItem>(true).Single();
    }

    [Fact]
    public void MissionTiersAndDailyTasksPayOnceWhenReached()
    {
        GameManager.lvPlayer = 12;
        GameManager.countSetTime = 1;
        StartServer();
        // These seven goals fill indexes 0 to 6 only. Index 7 is checked once the daily tab has
        // opened.
        int[] dailyGoals = { 3, 5, 10, 2, 200, 5, 5 };
        dailyGoals.CopyTo(GameManager.MaxClipDaily, 0);
        SystemMissionController panel = OpenMissions();
        Assert.Equal(12, GameManager.MaxClip[1]);
        Assert.True(Object.FindObjectOfType<ShopController>().pointRed.activeSelf);
        Assert.Equal(Enumerable.Range(0, 10), panel.GetComponentsInChildren<BonusMisson>().Select(m => m.typeOfMission));
        BonusMisson level = panel.GetComponentsInChildren<BonusMisson>().Single(m => m.typeOfMission == 1);
        Assert.Equal("/5", level.texhMeshMax.text);
        Assert.Equal("claim 2", level.buttonReceive.GetComponent<tk2dSprite>().SpriteName);
        tk2dUIItem claim = Claim(level);
        // Level 12 passes two tiers, as the "claim 2" sprite shows. The third click is refused
        // because the next goal, /15, is above 12.
        Assert.True(claim.SimulateClick());
        Assert.True(claim.SimulateClick());
        Assert.False(claim.SimulateClick());
        // The two tiers together pay 3000 coins.
        Assert.Equal(3000, (int)GameManager.totalCoin);
        Assert.Equal(2, GameManager.receive[1]);
        Assert.Equal("/15", level.texhMeshMax.text);
        Assert.Equal(-0.2f, level.clip.ClipRect.x, 3);
        Assert.Equal("Reach a new level III", level.texhMeshnameMission.text);

        Tap("OnclickDailyQuest");
        Assert.True(GameManager._hasNetwork);
        Assert.True(panel.systemDailyQUest.activeSelf);
        Assert.Equal(7, GameManager.MaxClipDaily[7]);
        BonusMissionDaily[] dailies = panel.GetComponentsInChildren<BonusMissionDaily>();
        Assert.Equal(Enumerable.Range(0, 8), dailies.Select(d => d.typeOfMission));
        // Only daily tasks 1 and 7 are claimed. Each pays on the first click only and is then
        // counted once in receiveDaily.
        foreach (BonusMissionDaily daily in dailies.Where(d => d.typeOfMission == 1 || d.typeOfMission == 7))
        {
            tk2dUIItem take = Claim(daily);
            Assert.True(take.SimulateClick());
            Assert.False(take.SimulateClick());
            Assert.Equal(1, GameManager.receiveDaily[daily.typeOfMission]);
        }
        // The two claimed daily tasks together give 55 gems.
        Assert.Equal(55, (int)GameManager.totalGem);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WithTheServerDownTheDailyTabShowsTheNoInternetNotice()
    {
        GameManager.countSetTime = 1;
        StartServer();
        // The server is stopped after it starts, so the daily tab's network check fails.
        server.Stop();
        SystemMissionController panel = OpenMissions();
        Tap("OnclickDailyQuest");
        Engine.Step(1f / 60f);
        Assert.False(GameManager._hasNetwork);
        Assert.False(panel.systemDailyQUest.activeSelf);
        Assert.Equal("No internet access!", Object.FindObjectOfType<NotificeController>().textmesh.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheBestRankMissionIsReachedByFallingBelowItsGoalsAndTheLastTierPaysGems()
    {
        GameManager.countSetTime = 1;
        // For this mission a lower number is the better result, so 150 is enough to reach the
        // first two tiers.
        GameManager.MaxClip[9] = 150;
        GameManager.receive[9] = 0;
        BonusMisson rank = OpenMissions().GetComponentsInChildren<BonusMisson>().Single(m => m.typeOfMission == 9);
        Assert.True(Claim(rank).SimulateClick());
        Assert.True(Claim(rank).SimulateClick());
        Assert.False(Claim(rank).SimulateClick());
        Assert.Equal(3000, (int)GameManager.totalCoin);
        Assert.Equal("Climb the PvP ranking III", rank.texhMeshnameMission.text);

        // Rank 10 reaches the rest: two more coin tiers, then the last tier in gems, then no button.
        GameManager.MaxClip[9] = 10;
        // The popup is closed and reopened so it reads the new MaxClip[9]. The entry is then
        // looked up again.
        ShopScene.Tap(rank.GetComponentInParent<SystemMissionController>(), "OnclickClose");
        Engine.Step(1f / 60f);
        Tap("OnclickMission");
        Engine.Step(1f / 60f);
        rank = Object.FindObjectOfType<SystemMissionController>().GetComponentsInChildren<BonusMisson>().Single(m => m.typeOfMission == 9);
        // Three more clicks claim tiers three to five. After the last one, receive[9] reaches 5
        // and the button is hidden.
        for (int tier = 2; tier < 5; tier++) Assert.True(Claim(rank).SimulateClick());
        // The 3000 from the first two tiers, plus 5000 and 10000 for the next two coin tiers. The
        // fifth tier pays gems instead.
        Assert.Equal(3000 + 5000 + 10000, (int)GameManager.totalCoin);
        Assert.Equal(50, (int)GameManager.totalGem);
        Assert.False(rank.buttonReceive.activeSelf);
        Assert.Equal(5, GameManager.receive[9]);
        Assert.Empty(Engine.Errors);
    }
}
