/*
 * Holds game-wide static state on the partial GameManager class, shared without an instance:
 * progress counters, the player's combat stats, a PVP opponent's stats, bonuses and drop counts.
 * Values that feed combat or rewards use the anti-cheat Obscured types, which keep them encoded in
 * memory, while plain flags and counters stay ordinary ints and bools.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using Facebook.Unity;
using EasyMobile;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
public partial class GameManager
{
    public static int rate, idWeapon, isLogin, checkLoginFirst, DayRefreshItem;
    public static ObscuredInt expPlayer;
    public static int CountList, CountListJewels, checkItemRefresh, CoinMission, JewelStart, InstanceItem, TimeDailyStart, TimeDailyEnd, TimeRefreshItem, _saveDay, idMap, countAds, MyRanking;
    public static bool _hasNetwork;
    public static string namePVP;

    //BeforeEnemyStat
    public static ObscuredInt DamagePlayer, DamagePlayerNoPet, ArmorPlayer;
    public static ObscuredFloat CritPlayer, HpPlayer, HpPlayerNoPet;

    //EnemyPVPStat
    public static ObscuredInt DamagePlayerEnemyPVP, ArmorPlayerEnemyPVP, LifestealPlayerEnemyPVP, ReturnDamePlayerEnemyPVP;
    public static ObscuredFloat CritPlayerEnemyPVP, HpPlayerEnemyPVP;

    public static bool isFull, Stop;

    public static ObscuredInt IdtabUpgrade;

    public static bool isCrit, isCritPlayerEnemyPVP;

    public static ObscuredInt BonusGift, BonusCoinDrop, coinDropfollowStage, BonusExp, BonusReturnDame, BonusLifesteal, TutorialNoSave, numberCombo;

    public static bool isWin;

    public static ObscuredInt Gift;

    public static ObscuredInt CountItemDrop, CountJewelDrop;
}
