// The menu hub's popups and the bag's hero preview (merged into Scenes.cs when done).
using Spine.Unity;
using UnityEngine;

static partial class Scenes
{
    /// <summary>The popups the hub loads from Resources: notices, the loading veil, daily rewards and missions.</summary>
    static void ShopPrefabs()
    {
        GameObject notice = Prefab<NotificeController>();
        Engine.Resources["UI/Notifice"] = notice;
        Engine.Resources["UI/LoadingPVP"] = Engine.NewPrefab("LoadingPVP", go => go.AddComponent<DestroyLoading>());

        // A day's reward per box, claimed by its button (index = day).
        Engine.Resources["UI/DailyRewards"] = Prefab<DailyRewards>(null, d =>
        {
            d.Notifice = notice;
            d.Board = Blank("Board", d);
            d.btnGet = new GameObject[28];
            d.received = new GameObject[28];
            for (int i = 0; i < 28; i++)
            {
                d.btnGet[i] = Button(d, "GetBonus", i, d.Board);
                d.received[i] = Blank("Received" + i, d.Board.transform);
            }
            Button(d, "OnclickClose", 0, d.Board);
        });

        // The main tab holds main missions 0-9 (9, the best PvP rank, counts down), the daily tab
        // daily missions 0-7 (7: the other seven done), with the goals the hub counts them by.
        int[][] tiers =
        {
            new[] { 100, 500, 2000, 5000, 20000 }, new[] { 5, 10, 15, 25, 35 }, new[] { 1, 10, 25, 50, 100 },
            new[] { 5, 10, 30, 60, 90 }, new[] { 10, 20, 50, 100, 500 }, new[] { 5, 20, 100, 500, 1000 },
            new[] { 20000, 50000, 100000, 250000, 500000 }, new[] { 2, 7, 30, 70, 120 },
            new[] { 5, 20, 50, 100, 200 }, new[] { 500, 200, 100, 50, 10 }
        };
        int[] dailyGoals = { 3, 5, 10, 2, 200, 5, 5, 7 };
        Engine.Resources["UI/SystemMission"] = Prefab<SystemMissionController>(null, m =>
        {
            m.Notifice = notice;
            m.Board = Blank("Board", m);
            m.btnMainOFF = Button(m, "OnclickMainQuest", 0, m.Board);
            m.btnDailyOFF = Button(m, "OnclickDailyQuest", 0, m.Board);
            Button(m, "OnclickClose", 0, m.Board);
            m.SystemMainQuest = Blank("Main", m.Board.transform, false);
            m.systemDailyQUest = Blank("Daily", m.Board.transform, false);
            for (int i = 0; i < tiers.Length; i++)
            {
                BonusMisson mission = Blank("Mission" + i, m.SystemMainQuest.transform).AddComponent<BonusMisson>();
                mission.typeOfMission = i;
                mission.maxClip = tiers[i];
                mission.CoinReceive = new[] { 1000, 2000, 5000, 10000, 50 };
                mission.buttonReceive = Button(mission, "OnclickReceive");
                Fill(mission);
            }
            for (int i = 0; i < dailyGoals.Length; i++)
            {
                BonusMissionDaily daily = Blank("Daily" + i, m.systemDailyQUest.transform).AddComponent<BonusMissionDaily>();
                daily.typeOfMission = i;
                daily.maxClip = dailyGoals[i];
                daily.buttonReceive = Button(daily, i == 7 ? "OnclickreceiAll" : "OnclickReceive");
                Fill(daily);
            }
        });
    }

    /// <summary>The bag's hero preview: the hero of each weapon (0-12) dressed in the worn armour and wings.</summary>
    static InfoPlayerController HeroPreview(Component bag)
    {
        InfoPlayerController preview = Blank("InfoPlayer", bag).AddComponent<InfoPlayerController>();
        preview.InfoPlayer = new GameObject[13];
        for (int i = 0; i < 13; i++)
        {
            GameObject hero = preview.InfoPlayer[i] = Blank("Hero" + i, preview);
            hero.AddComponent<SkeletonAnimation>();
            EquipmentClothsController clothes = hero.AddComponent<EquipmentClothsController>();
            // Ten slots, and ten sprites of them for each of the 17 armour levels.
            clothes.slot = new string[10];
            for (int s = 0; s < 10; s++) clothes.slot[s] = "slot" + s;
            clothes.Sprite = new Sprite[170];
            for (int s = 0; s < 170; s++) clothes.Sprite[s] = new Sprite { name = "armour" + s };
            clothes.spriteNull = new Sprite { name = "none" };
            Fill(clothes, 17);
        }
        return preview;
    }
}
