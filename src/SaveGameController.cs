/*
 * Persists the game's global state with ES2 and, for selected values, ObscuredPrefs. Awake keeps
 * the object alive across scene loads, builds a second settings object that points at file
 * storage, and then runs LoadGame before LoadData. Each lookup tries the default ES2 location
 * first and falls back to the file-based settings; a key found in neither place is seeded with the
 * current in-memory value. SaveAllGame always writes to the default location, so data read from
 * the fallback moves there at the next save. Saves happen on pause outside the Menu scene, on
 * quit, and after purchases.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveGameController : MonoBehaviour
{
    public static SaveGameController instance;

    /// <summary>
    /// Points ES2 at file storage; it is used only when checking for and reading keys that are
    /// missing from the default location.
    /// </summary>
    public static ES2Settings _settingOld;

    private void Awake()
    {
        // Keeps this object alive across scene changes, so its pause and quit handlers keep
        // saving.
        DontDestroyOnLoad(gameObject);
        _settingOld = new ES2Settings();
        _settingOld.saveLocation = ES2Settings.SaveLocation.File;
        // LoadGame must run first: the ItemRefresh migration in LoadData writes slot 7 of MaxClip
        // and receive, and running LoadGame afterwards would overwrite those writes.
        LoadGame();
        LoadData();
    }



    #region Save Fun
    // SAVE
    private static void SaveInt(int value, string key)
    {
        ES2.Save(value, key);
    }
    // LOAD
    private static int GetInt(int value, string key)
    {
        // Lookup order is the default location, then the file settings. If the key is in neither,
        // the passed value is written to the default location and read back, so a first run
        // returns the caller's default and also stores it.
        if (!ES2.Exists(key) && !ES2.Exists(key, _settingOld))
        {
            SaveInt(value, key);
            return ES2.Load<int>(key);
        }
        else
        {
            if (ES2.Exists(key))
            {
                return ES2.Load<int>(key);
            }
            else
            {
                return ES2.Load<int>(key, _settingOld);
            }
        }
    }

    // SAVE
    private static void SaveString(string value, string key)
    {

        ES2.Save(value, key);
    }
    // LOAD
    private static string GetString(string value, string key)
    {
        // Same lookup and seeding order as GetInt, for strings.
        if (!ES2.Exists(key) && !ES2.Exists(key, _settingOld))
        {
            SaveString(value, key);
            return ES2.Load<string>(key);
        }
        else
        {
            if (ES2.Exists(key))
            {
                return ES2.Load<string>(key);
            }
            else
            {
                return ES2.Load<string>(key, _settingOld);
            }
        }
    }

    // SAVE
    private static void SaveObsInt(ObscuredInt value, string key)
    {
        ObscuredPrefs.SetInt(key, value);
    }
    // LOAD
    private static ObscuredInt GetObsInt(ObscuredInt value, string key)
    {
        // ObscuredPrefs values have no file fallback; a missing key is seeded with the passed
        // value, which is then read back.
        if (!ObscuredPrefs.HasKey(key))
        {
            ObscuredPrefs.SetInt(key, value);
        }
        return ObscuredPrefs.GetInt(key);
    }

    // SAVE
    private static void SaveArrayInt(int[] value, string key)
    {
        ES2.Save(value, key);
    }
    // LOAD
    private static int[] GetArrayInt(int[] value, string key)
    {
        // Returns the stored length as it is; unlike GetArrayIntUpdate, no padding happens, so a
        // shorter saved array replaces a longer default.
        if (!ES2.Exists(key) && !ES2.Exists(key, _settingOld))
        {
            SaveArrayInt(value, key);
            return ES2.LoadArray<int>(key);
        }
        else
        {
            if (ES2.Exists(key))
            {
                return ES2.LoadArray<int>(key);
            }
            else
            {
                return ES2.LoadArray<int>(key, _settingOld);
            }
        }
    }

    /// <summary>
    /// Like GetArrayInt, but a stored array shorter than the default is padded with _defaultValue
    /// to the default's length and saved back. Example: stored [3,1,2], default length 5 and
    /// _defaultValue -1 give [3,1,2,-1,-1]. Empty arrays, and arrays equal to or longer than the
    /// default, are returned unchanged.
    /// </summary>
    private static int[] GetArrayIntUpdate(int[] _value, string key, int _defaultValue)
    {
        if (!ES2.Exists(key) && !ES2.Exists(key, _settingOld))
        {
            SaveArrayInt(_value, key);
            return ES2.LoadArray<int>(key);
        }

        if (ES2.Exists(key))
        {
            var stored = ES2.LoadArray<int>(key);
            if (stored.Length < _value.Length && stored.Length > 0)
            {
                List<int> padded = stored.ToList<int>();
                // The loop runs _value.Length - stored.Length times, so the padded length matches
                // the current default exactly.
                for (int i = 0; i < _value.Length - stored.Length; i++)
                {
                    padded.Add(_defaultValue);
                }
                stored = padded.ToArray();
                // Writing the padded array and reading it back from the default location makes it
                // the copy that later runs load.
                SaveArrayInt(stored, key);
                return ES2.LoadArray<int>(key);
            }
            else
            {
                return ES2.LoadArray<int>(key);
            }
        }
        else
        {
            // Fallback branch: a padded array is written to the default location and read from
            // there. An unpadded one is read from the file settings and stays there until the next
            // SaveAllGame.
            var storedInFile = ES2.LoadArray<int>(key, _settingOld);
            if (storedInFile.Length < _value.Length && storedInFile.Length > 0)
            {
                List<int> padded = storedInFile.ToList<int>();
                for (int i = 0; i < _value.Length - storedInFile.Length; i++)
                {
                    padded.Add(_defaultValue);
                }
                storedInFile = padded.ToArray();
                SaveArrayInt(storedInFile, key);
                return ES2.LoadArray<int>(key);
            }
            else
            {
                return ES2.LoadArray<int>(key, _settingOld);
            }
        }

    }

    private void OnApplicationPause(bool statusPause)
    {


        // Saves only when the app goes into the background, not when it resumes, and never while
        // the scene named Menu is active.
        if (statusPause)
        {
            if (SceneManager.GetActiveScene().name != "Menu")
            {
                SaveAllGame();
            }
        }


    }

    private void OnApplicationQuit()
    {
        // Quitting always saves, whatever scene is active.
        SaveAllGame();
    }

    #endregion

    /// <summary>
    /// Each list is looked up in four places, in order: the plain key and the tagged file path in
    /// the default location, then both in the file settings. When none of them exists, the current
    /// in-memory list is saved under the plain key.
    /// </summary>
    public void LoadData()
    {
        if (ES2.Exists("ItemBags"))
        {
            DataController.ItemBags = ES2.LoadList<ItemController>("ItemBags");
        }
        else
        {
            // In ES2's path syntax, the ?tag= form addresses a named tag inside the named file.
            if (ES2.Exists("myfileDemon.txt?tag=ItemBags"))
            {
                DataController.ItemBags = ES2.LoadList<ItemController>("myfileDemon.txt?tag=ItemBags");
            }
            else
            {
                if (ES2.Exists("ItemBags", _settingOld))
                {
                    DataController.ItemBags = ES2.LoadList<ItemController>("ItemBags", _settingOld);
                }
                else
                {
                    if (ES2.Exists("myfileDemon.txt?tag=ItemBags", _settingOld))
                    {
                        DataController.ItemBags = ES2.LoadList<ItemController>("myfileDemon.txt?tag=ItemBags", _settingOld);
                    }
                    else
                    {
                        ES2.Save(DataController.ItemBags, "ItemBags");
                    }
                }

            }
        }

        if (ES2.Exists("ItemRefresh"))
        {
            DataController.ItemRefresh = ES2.LoadList<ItemController>("ItemRefresh");
        }
        else
        {
            if (ES2.Exists("myfileDemon.txt?tag=ItemRefresh"))
            {
                DataController.ItemRefresh = ES2.LoadList<ItemController>("myfileDemon.txt?tag=ItemRefresh");
                // Loading ItemRefresh from the tagged path also resets slot 7 of MaxClip and
                // receive to 0; loading from the plain key leaves them untouched.
                GameManager.MaxClip[7] = 0;
                GameManager.receive[7] = 0;
            }
            else
            {
                if (ES2.Exists("ItemRefresh", _settingOld))
                {
                    DataController.ItemRefresh = ES2.LoadList<ItemController>("ItemRefresh", _settingOld);
                }
                else
                {
                    if (ES2.Exists("myfileDemon.txt?tag=ItemRefresh", _settingOld))
                    {
                        DataController.ItemRefresh = ES2.LoadList<ItemController>("myfileDemon.txt?tag=ItemRefresh", _settingOld);
                        GameManager.MaxClip[7] = 0;
                        GameManager.receive[7] = 0;
                    }
                    else
                    {
                        ES2.Save(DataController.ItemRefresh, "ItemRefresh");
                    }
                }

            }
        }

        if (ES2.Exists("JewelBags"))
        {
            DataController.JewelBags = ES2.LoadList<InfoJewel>("JewelBags");
        }
        else
        {
            if (ES2.Exists("myfileDemon.txt?tag=JewelBags"))
            {
                // The tagged path holds jewels in the InfoJewelOLD layout. Each one is rebuilt
                // through InfoJewel.Create with the same fields plus a trailing 1, and appended to
                // the existing JewelBags list rather than replacing it.
                List<InfoJewelOLD> _jewelBagsOLD = ES2.LoadList<InfoJewelOLD>("myfileDemon.txt?tag=JewelBags");

                for (int i = 0; i < _jewelBagsOLD.Count; i++)
                {
                    InfoJewel _itemNew = InfoJewel.Create(_jewelBagsOLD[i].ItemID, _jewelBagsOLD[i].typeOfItem, _jewelBagsOLD[i].isUse, _jewelBagsOLD[i].increase, _jewelBagsOLD[i].priceSell, _jewelBagsOLD[i].nameJewel, _jewelBagsOLD[i].posInList, 1);
                    DataController.JewelBags.Add(_itemNew);
                }


            }
            else
            {
                if (ES2.Exists("JewelBags", _settingOld))
                {
                    // A plain JewelBags key in the file settings may hold either layout. The new
                    // layout is used when it loads a non-empty list; otherwise the old layout is
                    // tried and converted. When both lists are empty, JewelBags is left as it was
                    // and nothing is saved.
                    if (ES2.LoadList<InfoJewel>("JewelBags", _settingOld).Count > 0)
                    {
                        DataController.JewelBags = ES2.LoadList<InfoJewel>("JewelBags", _settingOld);
                    }
                    else
                    {
                        if (ES2.LoadList<InfoJewelOLD>("JewelBags", _settingOld).Count > 0)
                        {
                            List<InfoJewelOLD> _jewelBagsOLD = ES2.LoadList<InfoJewelOLD>("JewelBags", _settingOld);

                            for (int i = 0; i < _jewelBagsOLD.Count; i++)
                            {
                                InfoJewel _itemNew = InfoJewel.Create(_jewelBagsOLD[i].ItemID, _jewelBagsOLD[i].typeOfItem, _jewelBagsOLD[i].isUse, _jewelBagsOLD[i].increase, _jewelBagsOLD[i].priceSell, _jewelBagsOLD[i].nameJewel, _jewelBagsOLD[i].posInList, 1);
                                DataController.JewelBags.Add(_itemNew);
                            }


                        }
                    }


                }
                else
                {
                    if (ES2.Exists("myfileDemon.txt?tag=JewelBags", _settingOld))
                    {
                        // The tagged key holds old-format jewels here too; they are converted as above.
                        List<InfoJewelOLD> _jewelBagsOLD = ES2.LoadList<InfoJewelOLD>("myfileDemon.txt?tag=JewelBags", _settingOld);

                        for (int i = 0; i < _jewelBagsOLD.Count; i++)
                        {
                            InfoJewel _itemNew = InfoJewel.Create(_jewelBagsOLD[i].ItemID, _jewelBagsOLD[i].typeOfItem, _jewelBagsOLD[i].isUse, _jewelBagsOLD[i].increase, _jewelBagsOLD[i].priceSell, _jewelBagsOLD[i].nameJewel, _jewelBagsOLD[i].posInList, 1);
                            DataController.JewelBags.Add(_itemNew);
                        }
                    }
                    else
                    {
                        ES2.Save(DataController.JewelBags, "JewelBags");
                    }
                }

            }


        }
    }

    /// <summary>
    /// Writes every persisted GameManager value to the default ES2 location. Each key must match
    /// the one LoadGame reads; BonusDailyReward and typeLogin differ from their field names.
    /// </summary>
    public static void SaveAllGame()
    {



        SaveString(GameManager.userID, "userID");
        SaveInt(GameManager.TimeRefreshItem, "TimeRefreshItem");
        SaveInt(GameManager.isRefreshPVPBattle, "isRefreshPVPBattle");
        SaveInt(GameManager.rate, "rate");

        SaveInt(GameManager._saveDay, "_saveDay");
        SaveInt(GameManager.DayRefreshItem, "DayRefreshItem");
        SaveInt(GameManager.checkLoginFirst, "checkLoginFirst");
        SaveInt(GameManager.isLogin, "isLogin");
        SaveInt(GameManager.TimeDailyStart, "TimeDailyStart");
        SaveInt(GameManager.TimeDailyEnd, "TimeDailyEnd");
        SaveInt(GameManager.InstanceItem, "InstanceItem");
        SaveInt(GameManager.JewelStart, "JewelStart");
        SaveInt(GameManager.Tutorial, "Tutorial");
        SaveInt(GameManager.idWeapon, "idWeapon");
        // Values passed through SaveObsInt (key_VIP, typeWeapon, expPlayer, lvPlayer, key_stage,
        // totalCoin, totalGem) go to ObscuredPrefs, not to the ES2 stores.
        SaveObsInt(GameManager.key_VIP, "key_VIP");
        SaveInt(GameManager.key_sound, "key_sound");
        SaveObsInt(GameManager.typeWeapon, "typeWeapon");
        SaveObsInt(GameManager.expPlayer, "expPlayer");
        SaveObsInt(GameManager.lvPlayer, "lvPlayer");
        SaveInt(GameManager.CountList, "CountList");
        SaveInt(GameManager.CountListJewels, "CountListJewels");
        SaveInt(GameManager.colorWeapon, "colorWeapon");
        SaveObsInt(GameManager.key_stage, "key_stage");
        SaveInt(GameManager.checkItemRefresh, "checkItemRefresh");
        SaveObsInt(GameManager.totalCoin, "totalCoin");
        SaveObsInt(GameManager.totalGem, "totalGem");
        SaveInt(GameManager.CoinMission, "CoinMission");
        SaveArrayInt(GameManager.indexItem, "indexItem");

        SaveArrayInt(GameManager.wear, "wear");
        SaveArrayInt(GameManager.IndexType, "IndexType");
        SaveArrayInt(GameManager.idBonusMap, "idBonusMap");
        SaveArrayInt(GameManager.MaxClip, "MaxClip");
        SaveArrayInt(GameManager.receive, "receive");

        SaveArrayInt(GameManager.MaxClipDaily, "MaxClipDaily");
        SaveArrayInt(GameManager.receiveDaily, "receiveDaily");

        SaveArrayInt(GameManager.BonusDailyRewards, "BonusDailyReward");
        SaveArrayInt(GameManager.BonusGiftcode, "BonusGiftcode");

        SaveArrayInt(GameManager.levelPets, "levelPets");
        SaveInt(GameManager._typeLogin, "typeLogin");

        // The three lists are saved under their plain keys, so after one save LoadData no longer
        // reaches the tagged or file-settings copies.
        ES2.Save(DataController.ItemBags, "ItemBags");
        ES2.Save(DataController.JewelBags, "JewelBags");
        ES2.Save(DataController.ItemRefresh, "ItemRefresh");

        SaveInt(GameManager.RankHighest, "RankHighest");
    }

    /// <summary>
    /// Each call passes the current GameManager value as the default, so on a first run the initial
    /// field values become the stored values.
    /// </summary>
    public static void LoadGame()
    {


        GameManager.userID = GetString(GameManager.userID, "userID");
        GameManager.TimeRefreshItem = GetInt(GameManager.TimeRefreshItem, "TimeRefreshItem");
        GameManager.isRefreshPVPBattle = GetInt(GameManager.isRefreshPVPBattle, "isRefreshPVPBattle");
        GameManager._saveDay = GetInt(GameManager._saveDay, "_saveDay");
        GameManager._saveDay = GetInt(GameManager._saveDay, "_saveDay");
        GameManager.DayRefreshItem = GetInt(GameManager.DayRefreshItem, "DayRefreshItem");
        GameManager.rate = GetInt(GameManager.rate, "rate");
        GameManager.isLogin = GetInt(GameManager.isLogin, "isLogin");
        GameManager.checkLoginFirst = GetInt(GameManager.checkLoginFirst, "checkLoginFirst");
        GameManager.TimeDailyStart = GetInt(GameManager.TimeDailyStart, "TimeDailyStart");
        GameManager.TimeDailyEnd = GetInt(GameManager.TimeDailyEnd, "TimeDailyEnd");
        GameManager.InstanceItem = GetInt(GameManager.InstanceItem, "InstanceItem");
        GameManager.JewelStart = GetInt(GameManager.JewelStart, "JewelStart");
        GameManager.Tutorial = GetInt(GameManager.Tutorial, "Tutorial");
        GameManager.idWeapon = GetInt(GameManager.idWeapon, "idWeapon");
        GameManager.key_VIP = GetObsInt(GameManager.key_VIP, "key_VIP");
        GameManager.key_sound = GetInt(GameManager.key_sound, "key_sound");
        GameManager.typeWeapon = GetObsInt(GameManager.typeWeapon, "typeWeapon");
        GameManager.expPlayer = GetObsInt(GameManager.expPlayer, "expPlayer");
        GameManager.lvPlayer = GetObsInt(GameManager.lvPlayer, "lvPlayer");
        GameManager.CountList = GetInt(GameManager.CountList, "CountList");
        GameManager.CountListJewels = GetInt(GameManager.CountListJewels, "CountListJewels");
        GameManager.colorWeapon = GetInt(GameManager.colorWeapon, "colorWeapon");
        GameManager.key_stage = GetObsInt(GameManager.key_stage, "key_stage");
        GameManager.checkItemRefresh = GetInt(GameManager.checkItemRefresh, "checkItemRefresh");
        GameManager.totalCoin = GetObsInt(GameManager.totalCoin, "totalCoin");
        GameManager.totalGem = GetObsInt(GameManager.totalGem, "totalGem");
        GameManager.CoinMission = GetInt(GameManager.CoinMission, "CoinMission");
        GameManager.indexItem = GetArrayInt(GameManager.indexItem, "indexItem");

        GameManager.wear = GetArrayInt(GameManager.wear, "wear");
        GameManager.IndexType = GetArrayInt(GameManager.IndexType, "IndexType");
        // Arrays that may be longer in the current defaults than in older saves use
        // GetArrayIntUpdate; idBonusMap and BonusGiftcode are padded with -1, and the counter
        // arrays with 0.
        GameManager.idBonusMap = GetArrayIntUpdate(GameManager.idBonusMap, "idBonusMap", -1);

        GameManager.MaxClip = GetArrayIntUpdate(GameManager.MaxClip, "MaxClip", 0);
        GameManager.receive = GetArrayIntUpdate(GameManager.receive, "receive", 0);

        GameManager.MaxClipDaily = GetArrayIntUpdate(GameManager.MaxClipDaily, "MaxClipDaily", 0);
        GameManager.receiveDaily = GetArrayIntUpdate(GameManager.receiveDaily, "receiveDaily", 0);

        GameManager.BonusDailyRewards = GetArrayInt(GameManager.BonusDailyRewards, "BonusDailyReward");
        GameManager.BonusGiftcode = GetArrayIntUpdate(GameManager.BonusGiftcode, "BonusGiftcode", -1);

        // levelPets uses GetArrayInt, so its length is never padded to a longer default.
        GameManager.levelPets = GetArrayInt(GameManager.levelPets, "levelPets");
        GameManager._typeLogin = GetInt(GameManager._typeLogin, "typeLogin");

        GameManager.RankHighest = GetInt(GameManager.RankHighest, "RankHighest");
    }


}
