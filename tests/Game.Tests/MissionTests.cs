using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    // The "UI/SystemMission" prefab: the level mission (tiers as in the game's tables) on the main
    // tab; "win stages" and "complete daily missions" on the daily tab.
    static void AddMissionPrefab()
    {
        Engine.Resources["UI/SystemMission"] = Engine.NewPrefab("SystemMission", root =>
        {
            SystemMissionController panel = root.AddComponent<SystemMissionController>();
            foreach (string part in new[] { "Board", "DailyOn", "DailyOff", "MainOff", "MainOn", "Red", "Red1" }) Child(root, part);
            panel.Board = root.transform.Find("Board").gameObject;
            panel.btnDailyOn = root.transform.Find("DailyOn").gameObject;
            panel.btnDailyOFF = root.transform.Find("DailyOff").gameObject;
            panel.btnMainOFF = root.transform.Find("MainOff").gameObject;
            panel.btnMainOn = root.transform.Find("MainOn").gameObject;
            panel.pointRed = root.transform.Find("Red").gameObject;
            panel.pointRed1 = root.transform.Find("Red1").gameObject;
            Button(panel.btnDailyOFF, "Tap", root, "OnclickDailyQuest");
            panel.SystemMainQuest = Child(root, "Main");
            panel.systemDailyQUest = Child(root, "Daily");
            panel.SystemMainQuest.SetActive(false);
            panel.systemDailyQUest.SetActive(false);

            BonusMisson level = Child(panel.SystemMainQuest, "Level").AddComponent<BonusMisson>();
            level.typeOfMission = 1;
            level.maxClip = new[] { 5, 10, 15, 25, 35 };
            level.CoinReceive = new[] { 1000, 2000, 5000, 10000, 50 };
            level.clip = Child(level.gameObject, "Clip").AddComponent<tk2dClippedSprite>();
            level.texhMeshMission1 = Child(level.gameObject, "Value").AddComponent<tk2dTextMesh>();
            level.texhMeshMax = Child(level.gameObject, "Max").AddComponent<tk2dTextMesh>();
            level.texhMeshCoin = Child(level.gameObject, "Reward").AddComponent<tk2dTextMesh>();
            level.texhMeshnameMission = Child(level.gameObject, "Name").AddComponent<tk2dTextMesh>();
            level.SpriteGemAndCoin = Child(level.gameObject, "Icon").AddComponent<tk2dSprite>();
            level.buttonReceive = Button(level.gameObject, "Claim", level.gameObject, "OnclickReceive").gameObject;
            level.buttonReceive.AddComponent<tk2dSprite>();

            foreach (int type in new[] { 1, 7 })
            {
                BonusMissionDaily daily = Child(panel.systemDailyQUest, "Daily" + type).AddComponent<BonusMissionDaily>();
                daily.typeOfMission = type;
                daily.maxClip = type == 1 ? 5 : 7;
                daily.clip = Child(daily.gameObject, "Clip").AddComponent<tk2dClippedSprite>();
                daily.texhMeshMission1 = Child(daily.gameObject, "Value").AddComponent<tk2dTextMesh>();
                daily.nameMission = Child(daily.gameObject, "Name").AddComponent<tk2dTextMesh>();
                daily.buttonReceive = Button(daily.gameObject, "Claim", daily.gameObject, type == 1 ? "OnclickReceive" : "OnclickreceiAll").gameObject;
                daily.buttonReceive.AddComponent<tk2dSprite>();
            }
        });
    }

    [Fact]
    public void MissionTiersAndDailyTasksPayOnceWhenReached()
    {
        AddMissionPrefab();
        GameManager.lvPlayer = 12;
        GameManager.countSetTime = 1;
        GameManager._hasNetwork = true;
        int[] dailyGoals = { 3, 5, 10, 2, 200, 5, 5 };
        dailyGoals.CopyTo(GameManager.MaxClipDaily, 0);
        ShopController shop = OpenHub();
        tk2dUIItem missions = Button(shop.gameObject, "Missions", shop.gameObject, "OnclickMission");
        Engine.Step(1f / 60f);
        Assert.Equal(12, GameManager.MaxClip[1]);
        Assert.True(shop.pointRed.activeSelf);

        Assert.True(missions.SimulateClick());
        Engine.Step(1f / 60f);
        SystemMissionController panel = Object.FindObjectOfType<SystemMissionController>();
        BonusMisson level = panel.GetComponentInChildren<BonusMisson>();
        Assert.Equal("/5", level.texhMeshMax.text);
        Assert.Equal("claim 2", level.buttonReceive.GetComponent<tk2dSprite>().SpriteName);
        tk2dUIItem claim = level.buttonReceive.GetComponent<tk2dUIItem>();
        Assert.True(claim.SimulateClick());
        Assert.True(claim.SimulateClick());
        Assert.False(claim.SimulateClick());
        Assert.Equal(3000, (int)GameManager.totalCoin);
        Assert.Equal(2, GameManager.receive[1]);
        Assert.Equal("/15", level.texhMeshMax.text);
        Assert.Equal(-0.2f, level.clip.ClipRect.x, 3);
        Assert.Equal("Reach a new level III", level.texhMeshnameMission.text);

        Tap("OnclickDailyQuest");
        Assert.Equal(7, GameManager.MaxClipDaily[7]);
        foreach (BonusMissionDaily daily in panel.GetComponentsInChildren<BonusMissionDaily>())
        {
            tk2dUIItem take = daily.buttonReceive.GetComponent<tk2dUIItem>();
            Assert.True(take.SimulateClick());
            Assert.False(take.SimulateClick());
            Assert.Equal(1, GameManager.receiveDaily[daily.typeOfMission]);
        }
        Assert.Equal(55, (int)GameManager.totalGem);
        Assert.Empty(Engine.Errors);
    }
}
