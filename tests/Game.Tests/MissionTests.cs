using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    // A tk2d button under parent that sends method to target when tapped.
    static tk2dUIItem Button(GameObject parent, string name, GameObject target, string method)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<tk2dSprite>();
        go.AddComponent<BoxCollider>();
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
        return item;
    }

    // The menu hub as the Shop scene holds it, with the parts its Awake, Start and Update read;
    // the ads were started by an earlier scene.
    static ShopController MakeHub()
    {
        Engine.Build(() => Make<AdsVideoController>());
        Engine.Step(1f / 60f);
        ShopController shop = null;
        Engine.Build(() =>
        {
            GameObject audio = new GameObject("Audio");
            audio.tag = "Audio";
            AudioController sounds = audio.AddComponent<AudioController>();
            sounds.BGmusic = audio.AddComponent<AudioSource>();
            sounds.buttonAll = new AudioClip();
            shop = Make<ShopController>("Shop");
            shop.AudioClipClip = new AudioClip[2];
            shop.btnGift = new GameObject("Gift");
            shop.pointRed = new GameObject("PointRed");
            shop._effectSet = new GameObject("EffectSet");
            shop._pets = new[] { new GameObject("Pet0"), new GameObject("Pet1"), new GameObject("Pet2") };
            shop.texhMeshCoin = Make<tk2dTextMesh>("Coin");
            shop.texhMeshGem = Make<tk2dTextMesh>("Gem");
        });
        return shop;
    }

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

            foreach (int type in new[] { 1, 7 })
            {
                BonusMissionDaily daily = Child(panel.systemDailyQUest, "Daily" + type).AddComponent<BonusMissionDaily>();
                daily.typeOfMission = type;
                daily.maxClip = type == 1 ? 5 : 7;
                daily.clip = Child(daily.gameObject, "Clip").AddComponent<tk2dClippedSprite>();
                daily.texhMeshMission1 = Child(daily.gameObject, "Value").AddComponent<tk2dTextMesh>();
                daily.nameMission = Child(daily.gameObject, "Name").AddComponent<tk2dTextMesh>();
                daily.buttonReceive = Button(daily.gameObject, "Claim", daily.gameObject, type == 1 ? "OnclickReceive" : "OnclickreceiAll").gameObject;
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
        ShopController shop = MakeHub();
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

        Assert.True(tk2dUIItem.FindWiredTo("OnclickDailyQuest").SimulateClick());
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
