/*
 * Drives the PvP opponent-selection screen: shows the player's power and rank, fetches up to one
 * competitor per spawn point from the game server, then downloads each competitor's saved item
 * list and builds a character with their gear, flag and stats in each slot. Start launches the
 * GetRank coroutine, which fills listCompetitors and listItems in matching order before SetWeapon,
 * SetFlag and SetInfoPlayer read them by the same index. Picking an opponent spends a battle turn
 * on the server; on success SetWearPVP turns that opponent's items into combat stats stored on
 * GameManager, and the GamePVP scene loads. Turn resets (gems) and opponent refreshes (coins)
 * reuse the same request and loading-overlay pattern.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PVPShopController : MonoBehaviour {
  public tk2dTextMesh textMeshpowerPlayer;
  public tk2dTextMesh textMeshrankPlayer;
  /// <summary>
  /// Combat power shown for the local player, computed in Start and handed to the leaderboard
  /// popup.
  /// </summary>
  private int _power;
  public tk2dTextMesh[] textMeshPowerUse;
  public tk2dTextMesh[] textMeshRankUse;
  public TextMesh[] textMeshNameuse;
  public tk2dTextMesh[] textMeshLevelUse;
  public ClothesPVP[] ListUsePVP;
  private int ID;
  public GameObject Question;
  public GameObject[] character;
  public GameObject[] flag;
  public GameObject[] countBattlePVP;
  public BoxCollider[] BoardCharacter;
  public Transform[] pointInstance;
  private GameObject Loading;
  /// <summary>
  /// Downloaded items per competitor; entry i always belongs to listCompetitors[i], because GetRank
  /// adds to both lists in the same order.
  /// </summary>
  private List<List<ItemController>> listItems = new List<List<ItemController>>();
  private List<InfoPVPEnemy> listCompetitors = new List<InfoPVPEnemy>();
  private List<GameObject> listCharacters = new List<GameObject>();
  private List<GameObject> listCharactersNoWeapon = new List<GameObject>();
  private int IncreaseattackPlayer;
  private float IncreasehpPlayer;
  private int IncreasearmorPlayer;
  private int[] IncreaseItemJewel = new int[3];
  private int[] typeItemJewel = new int[3];
  private int[] ItemJewel = new int[3];
  private int percentAttack;
  private int percentHp;
  private int percentArmor;
  private int percentCrit;
  private int percentlifeSteal;
  private int percentreturndame;
  private int currentattackPlayer;
  private float currenthpPlayer;
  private int currentarmorPlayer;
  /// <summary>
  /// Tally of how many type 1–4 items share each levelID, used by SetWearPVP and Tinh for set
  /// bonuses; levelIDs outside 0–16 are not counted.
  /// </summary>
  private int[] dem = new int[17];
  /// <summary>
  /// Same tally as dem but rebuilt per displayed character, only to decide whether the full-set
  /// effect is drawn.
  /// </summary>
  private int[] count = new int[17];
  // Use this for initialization
  private void Start() {
    // Rank 1 makes no request: no overlay is created and all five opponent boards are disabled, so
    // nothing can be picked.
    if (GameManager.MyRanking != 1) {
      Loading = (GameObject)Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0f, 0f, -2f), Quaternion.identity);
      // The flag is set after a battle was started, so coming back to this screen asks the server
      // for a fresh set of competitors once, then clears it.
      if (GameManager.isRefreshPVPBattle == 1) {
        StartCoroutine(GetRank(GameManager.MyRanking, 1));
        GameManager.isRefreshPVPBattle = 0;
      } else {
        StartCoroutine(GetRank(GameManager.MyRanking, 0));
      }
    } else {
      for (int i = 0; i < 5; i++) {
        BoardCharacter[i].enabled = false;
      }
    }
    // Slot 0 is skipped here because SetWearPVP always writes it; the other slots are reset to -1
    // so stale gear from an earlier opponent is not carried over.
    for (int j = 1; j < GameManager.wearEnemyPVP.Length; j++) {
      GameManager.wearEnemyPVP[j] = -1;
    }
    SetNumberBattlePVP();
    // Power = HP/10 + damage×3 + armor + crit×100, each HP part truncated; e.g. HP 5000, damage
    // 40, armor 30, crit 0.05 gives 500 + 120 + 30 + 5 = 655.
    _power = (int)((int)((float)GameManager.HpPlayer / 10f) + (int)GameManager.DamagePlayer * 3 + (int)GameManager.ArmorPlayer + (float)GameManager.CritPlayer * 100f);
    textMeshpowerPlayer.text = _power.ToString();
    textMeshpowerPlayer.Commit();
    textMeshrankPlayer.text = GameManager.MyRanking.ToString();
    textMeshrankPlayer.Commit();
    // Emptied so the opponent added when a battle starts is the only entry read by the battle
    // scene.
    DataController.EnemyPVP.Clear();
  }

  /// <summary>
  /// Shows one marker per remaining battle turn out of the five markers; e.g. 3 turns lights
  /// markers 0–2 and hides 3–4.
  /// </summary>
  private void SetNumberBattlePVP() {
    for (int i = 0; i < 5; i++) {
      if (i < GameManager.numberBattlePVP) {
        countBattlePVP[i].SetActive(true);
      } else {
        countBattlePVP[i].SetActive(false);
      }
    }
  }
  private void OnclickClose() {
    Destroy(gameObject);
  }
  private void OnclickTop() {
    var mTop = (GameObject)Instantiate(Resources.Load("UI/TopPVP"), new Vector3(0f, 0f, -2f), Quaternion.identity);
    mTop.GetComponent<TopPVP>().Mypower = _power;
  }
  /// <summary>
  /// Rebuilds the five opponent slots: removes the previous character and flag under each slot,
  /// enables only boards that have downloaded data, and blanks the labels of empty slots. Each
  /// filled slot then gets a geared character if it has a character item (typeOfItem 0), otherwise
  /// the default body.
  /// </summary>
  private void SetWeapon() {
    for (int i = 0; i < 5; i++) {
      if (pointInstance[i].childCount > 0) {
        Destroy(pointInstance[i].GetChild(0).gameObject);
      }
      if (flag[i].transform.childCount > 0) {
        Destroy(flag[i].transform.GetChild(0).gameObject);
      }
      if (i <= listItems.Count - 1) {
        BoardCharacter[i].enabled = true;
      } else {
        BoardCharacter[i].enabled = false;
        textMeshPowerUse[i].text = string.Empty;
        textMeshPowerUse[i].Commit();
        textMeshRankUse[i].text = string.Empty;
        textMeshRankUse[i].Commit();
        textMeshLevelUse[i].text = string.Empty;
        textMeshLevelUse[i].Commit();
      }
    }
    // A competitor with no items at all still gets the default body through Sinh.
    for (int j = 0; j < listItems.Count; j++) {
      if (listItems[j].Count > 0) {
        bool findCharacter = false;
        for (int k = 0; k < listItems[j].Count; k++) {
          if (listItems[j][k].typeOfItem == 0) {
            findCharacter = true;
            break;
          }
        }
        if (findCharacter) {
          InstanceCharacterPVP(listItems[j], j);
        } else {
          Sinh(j);
        }
      } else {
        Sinh(j);
      }
    }
  }

  /// <summary>
  /// Spawns the character prefab chosen by the first typeOfItem 0 item, equips it, dresses it with
  /// the competitor's full item list, and adds a set marker when enough pieces share a levelID.
  /// </summary>
  private void InstanceCharacterPVP(List<ItemController> listsWp, int index) {
    int checkIndex = 0;
    for (int i = 0; i < listsWp.Count; i++) {
      if (listsWp[i].typeOfItem == 0) {
        checkIndex = i;
        break;
      }
    }
    // Prefab 0 is the default body used by Sinh, so character prefabs are offset by one; an
    // out-of-range result falls back to that default body.
    int characterIndex = listsWp[checkIndex].levelID + 1;
    if (characterIndex < 0 || characterIndex >= character.Length) {
      Sinh(index);
      return;
    }
    var character0 = Instantiate(character[characterIndex]);
    character0.transform.parent = pointInstance[index];
    // Random depth between -1 and 0.1 so overlapping characters do not share the same z.
    character0.transform.localPosition = new Vector3(0f, 0f, UnityEngine.Random.Range(-1f, 0.1f));
    character0.transform.localScale = Vector3.one;
    character0.GetComponent<MeshRenderer>().sortingLayerName = "Layer1";
    // Only the single character item is passed as the weapon; the clothes call below receives
    // every item.
    character0.GetComponent<EquipmentController>().ChangeWeaponPVP(listsWp.GetRange(checkIndex, 1));
    character0.GetComponent<ClothesPVP>().SetClothesPVP(listItems[index]);
    listCharacters.Add(character0);
    for (int i = 0; i < count.Length; i++) {
      count[i] = 0;
    }
    for (int i = 0; i < listsWp.Count; i++) {
      // Only equipment types 1–4 count toward a set; the type 5 item and the character item are
      // left out.
      if (listsWp[i].typeOfItem >= 1 && listsWp[i].typeOfItem < 5 && IsSetIndex(listsWp[i].levelID, count.Length)) {
        count[listsWp[i].levelID]++;
      }
    }
    bool full = false;
    for (int i = 0; i < count.Length; i++) {
      // More than 3 means four pieces with one levelID; e.g. four items with levelID 7 make
      // count[7] = 4, which spawns the marker.
      if (count[i] > 3) {
        full = true;
        break;
      }
    }
    if (full) {
      var gunFull = (GameObject)Instantiate(Resources.Load("UI/Spr1"));
      gunFull.transform.parent = character0.transform;
      gunFull.transform.localPosition = Vector3.zero;
      gunFull.transform.localScale = Vector3.one;
    }
  }

  private static bool IsSetIndex(int value, int length) {
    return value >= 0 && value < length;
  }

  /// <summary>
  /// Default body for a slot with no character item; it still shows whatever clothes the
  /// competitor's list contains.
  /// </summary>
  private void Sinh(int index) {
    var character0 = Instantiate(character[0]);
    listCharacters.Add(character0);
    character0.transform.parent = pointInstance[index];
    character0.transform.localPosition = Vector3.zero;
    character0.transform.localScale = Vector3.one;
    character0.GetComponent<MeshRenderer>().sortingLayerName = "Layer1";
    character0.GetComponent<ClothesPVP>().SetClothesPVP(listItems[index]);
  }

  /// <summary>
  /// Assumes at most as many competitors as label slots, which GetRank keeps by capping the list at
  /// pointInstance.Length.
  /// </summary>
  private void SetInfoPlayer() {
    for (int i = 0; i < listCompetitors.Count; i++) {
      textMeshPowerUse[i].text = listCompetitors[i].Power.ToString();
      textMeshRankUse[i].text = listCompetitors[i].Rank.ToString();
      textMeshNameuse[i].text = listCompetitors[i].Usename;
      textMeshLevelUse[i].text = listCompetitors[i].Level.ToString();
    }
  }
  /// <summary>
  /// Requests competitors near the given rank; isrefresh 1 asks the server for a new set. The reply
  /// holds '~'-separated records, each parsed by ConvertDataCompetitor.
  /// </summary>
  private IEnumerator GetRank(int rank, int isrefresh) {
    string uploadUrl = "http://game-server.example/PvPBattle.php?competitor=1&myRank=" + rank + "&refresh=" + isrefresh;
    var w = new WWW(uploadUrl);
    yield return w;
    // On a network error a notice is shown and both the overlay and this screen are destroyed.
    if (w.error != null) {
      Notifice(2);
      if (Loading != null) {
        Destroy(Loading);
      }
      Destroy(gameObject);
    } else {
      string[] arrCompetitor = w.text.Split('~');
      for (int i = 0; i < arrCompetitor.Length; i++) {
        // Records of 5 characters or fewer (such as a trailing empty piece) are dropped, and no
        // more competitors are kept than there are spawn points.
        if (arrCompetitor[i].Length > 5 && listCompetitors.Count < pointInstance.Length) {
          listCompetitors.Add(ConvertDataCompetitor(arrCompetitor[i]));
        }
      }
      for (int i = 0; i < listCompetitors.Count; i++) {
        var item = new List<ItemController>();
        // Downloads run one after another, so listItems fills in competitor order; if a download
        // fails the callback is never called and an empty list is stored for that slot.
        yield return StartCoroutine(DownloadItemData(a => { item = a; }, "items", listCompetitors[i].UseID.ToString()));
        listItems.Add(item);
      }
    }
    // Cleared before SetWeapon so only the characters built from this response are tracked.
    listCharactersNoWeapon.Clear();
    listCharacters.Clear();
    SetWeapon();
    SetFlag();
    SetInfoPlayer();
    if (Loading != null) {
      Destroy(Loading);
    }
  }
  /// <summary>
  /// Downloads a competitor's saved data file through ES2Web and hands the list stored under the
  /// tag to the callback. On failure it shows a notice and closes the screen instead of calling
  /// back.
  /// </summary>
  public IEnumerator DownloadItemData(Action<List<ItemController>> callback, string tag, string fileName) {
    string myURL = "http://game-server.example/ES2PVP.php";
    myURL += "?webfilename=" + fileName + "&webusername=YOUR_ES2_USERNAME&webpassword=YOUR_ES2_PASSWORD";
    var web = new ES2Web(myURL + "&tag=" + tag);
    yield return StartCoroutine(web.Download());
    if (web.isError) {
      Notifice(2);
      if (Loading != null) {
        Destroy(Loading);
      }
      Destroy(gameObject);
    } else {
      callback(web.LoadList<ItemController>(tag));
    }
  }

  /// <summary>
  /// Fields are separated by '#' in this order: id, name, rank, power, level, country. With
  /// fewer than 6 fields the defaults are kept. int.Parse throws on non-numeric fields.
  /// </summary>
  private InfoPVPEnemy ConvertDataCompetitor(string data) {
    string userID = string.Empty;
    string userName = string.Empty;
    int rank = 0;
    int power = 0;
    int level = 0;
    string country = string.Empty;
    string[] info = data.Split('#');
    if (info.Length > 5) {
      userID = info[0];
      userName = info[1];
      rank = int.Parse(info[2]);
      power = int.Parse(info[3]);
      level = int.Parse(info[4]);
      country = info[5];
    }
    return new InfoPVPEnemy(userID, userName, rank, power, level, country);
  }
  int idbtn = 0;
  /// <summary>
  /// The pressed board's IndexController gives the slot index, kept in idbtn until the server
  /// confirms the turn was spent.
  /// </summary>
  private void OnclickGame(tk2dUIItem uiitem) {
    if (GameManager.numberBattlePVP > 0) {
      idbtn = uiitem.gameObject.GetComponent<IndexController>().index;
      Loading = (GameObject)Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0f, 0f, -2f), Quaternion.identity);
      StartCoroutine(PostCountBattlePVP(GameManager.userID));
    } else {
      // Notice 8 is shown when no battle turns are left.
      Notifice(8);
    }
  }
  /// <summary>
  /// Asks the server to spend one battle turn; a reply of 0 means it was refused, and any other
  /// number starts the battle. A non-numeric reply makes int.Parse throw.
  /// </summary>
  private IEnumerator PostCountBattlePVP(string userId) {
    WWWForm form = new WWWForm();

    form.AddField("decreseEnergy", string.Empty);
    form.AddField("userID", userId);

    string uploadUrl = "http://game-server.example/PvPBattle.php";
    var w = new WWW(uploadUrl, form);
    yield return w;
    if (w.error != null) {
      Notifice(2);
      if (Loading != null) {
        Destroy(Loading);
      }
      Destroy(gameObject);
    } else {
      if (Loading != null) {
        Destroy(Loading);
      }
      if (int.Parse(w.text) == 0) {
        Notifice(2);
      } else {
        // Daily and overall counters are raised, and the refresh flag makes this screen fetch new
        // competitors when it is shown again.
        GameManager.numberBattlePVP--;
        GameManager.MaxClip[8]++;
        GameManager.MaxClipDaily[6]++;
        GameManager.IsPVP = 1;
        GameManager.isRefreshPVPBattle = 1;
        // Opponent stats must be written to GameManager before the scene loads, since the battle
        // scene reads them from there.
        SetWearPVP(listItems[idbtn], idbtn);
        GameManager.idPlayerPVP = idbtn;
        DataController.EnemyPVP.Add(new InfoPVPEnemy(listCompetitors[idbtn].UseID, listCompetitors[idbtn].Usename, listCompetitors[idbtn].Rank, listCompetitors[idbtn].Power, listCompetitors[idbtn].Level, listCompetitors[idbtn].Country));
        SceneManager.LoadScene("GamePVP");
      }
    }
  }
  /// <summary>
  /// Asks the server to restore battle turns; on success it takes 100 gems, sets turns to 5 and
  /// redraws the markers. The question dialog closes whatever the reply, unless the request itself
  /// fails.
  /// </summary>
  private IEnumerator ResetcountBattlePVP(string userId) {
    WWWForm form = new WWWForm();

    form.AddField("resetEnergy", string.Empty);
    form.AddField("userID", userId);
    string uploadUrl = "http://game-server.example/PvPBattle.php";
    var w = new WWW(uploadUrl, form);
    yield return w;
    if (w.error != null) {
      Notifice(2);
      if (Loading != null) {
        Destroy(Loading);
      }
      Destroy(gameObject);
    } else {
      if (int.Parse(w.text) == 0) {
        Notifice(2);
      } else {
        GameManager.totalGem -= 100;
        GameManager.numberBattlePVP = 5;
        SetNumberBattlePVP();
      }
      Question.SetActive(false);
      if (Loading != null) {
        Destroy(Loading);
      }
    }
  }

  private void OnclickRefresh() {
    // Costs 20000 coins and does nothing without them; all lists are emptied so GetRank rebuilds
    // every slot from the new response.
    if (GameManager.totalCoin >= 20000) {
      GameManager.totalCoin -= 20000;
      Loading = (GameObject)Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0f, 0f, -2f), Quaternion.identity);
      listItems.Clear();
      listCharactersNoWeapon.Clear();
      listCharacters.Clear();
      listCompetitors.Clear();
      GameManager.isRefreshPVPBattle = 0;
      StartCoroutine(GetRank(GameManager.MyRanking, 1));
    }
  }
  private void OnclickHistory() {
    Instantiate(Resources.Load("UI/HistoryPVP"), Vector3.zero, Quaternion.identity);
  }
  /// <summary>
  /// Turns one opponent's items into combat stats for the battle scene: flat stats from items, set
  /// bonuses from Tinh, a level-based base, then percentage bonuses from jewels and special
  /// effects. Results go to the GameManager enemy fields, and wearEnemyPVP records what the
  /// opponent wears.
  /// </summary>
  private void SetWearPVP(List<ItemController> listsWp, int index) {
    int armor = 0;
    float crit = 0;
    int attack = 0;
    int attackchars = 0;
    float hp = 0;
    int WeaponPlayer = 0;
    bool isWeaponPlayer = false;
    for (int i = 0; i < listsWp.Count; i++) {
      if (listsWp[i].typeOfItem == 0) {
        isWeaponPlayer = true;
        WeaponPlayer = i;
        break;
      }
    }
    if (isWeaponPlayer) {
      // Slot 0 holds the character prefab index (levelID + 1, or 0 without a character); slot 6
      // groups upgrade levels in fives, e.g. levelUpgrade 12 gives (12 − 1) / 5 = 2.
      GameManager.wearEnemyPVP[0] = listsWp[WeaponPlayer].levelID + 1;
      GameManager.wearEnemyPVP[6] = (listsWp[WeaponPlayer].Information.levelUpgrade - 1) / 5;
      // Only character prefab 10 adds its own armor; every character adds its attack.
      if (GameManager.wearEnemyPVP[0] == 10) {
        armor += listsWp[WeaponPlayer].Information.armor;
      }
      attackchars = listsWp[WeaponPlayer].Information.attack;
    } else {
      GameManager.wearEnemyPVP[0] = 0;
      attackchars = 0;
    }
    if (listsWp.Count > 0) {
      for (int i = 0; i < listsWp.Count; i++) {
        if (listsWp[i].typeOfItem >= 1 && listsWp[i].typeOfItem < 5) {
          // Slots 1–4 store the levelID worn for each equipment type; a later item of the same
          // type overwrites an earlier one.
          GameManager.wearEnemyPVP[listsWp[i].typeOfItem] = listsWp[i].levelID;
          armor += listsWp[i].Information.armor;
          hp += listsWp[i].Information.hp;
          if (IsSetIndex(listsWp[i].levelID, dem.Length)) {
            dem[listsWp[i].levelID]++;
          }
        }
        // The type 5 item adds all four flat stats, including crit, and is stored in slot 5.
        if (listsWp[i].typeOfItem == 5) {
          armor += listsWp[i].Information.armor;
          hp += listsWp[i].Information.hp;
          attack += listsWp[i].Information.attack;
          crit += listsWp[i].Information.crit;
          GameManager.wearEnemyPVP[5] = listsWp[i].levelID;
        }

        IncreaseItemJewel[0] = listsWp[i].Information.Increase1;
        IncreaseItemJewel[1] = listsWp[i].Information.Increase2;
        IncreaseItemJewel[2] = listsWp[i].Information.Increase3;
        typeItemJewel[0] = listsWp[i].Information.typejewel1;
        typeItemJewel[1] = listsWp[i].Information.typejewel2;
        typeItemJewel[2] = listsWp[i].Information.typejewel3;
        ItemJewel[0] = listsWp[i].Information.jewel1;
        ItemJewel[1] = listsWp[i].Information.jewel2;
        ItemJewel[2] = listsWp[i].Information.jewel3;

        for (int j = 0; j < 3; j++) {
          // A socket counts only when its jewel id is non-zero; jewel type 0 is HP, 1 attack, 2
          // armor, 3 crit, all as percentages.
          if (ItemJewel[j] != 0) {
            switch (typeItemJewel[j]) {
              case 0:
                percentHp += IncreaseItemJewel[j];
                break;
              case 1:
                percentAttack += IncreaseItemJewel[j];
                break;
              case 2:
                percentArmor += IncreaseItemJewel[j];
                break;
              case 3:
                percentCrit += IncreaseItemJewel[j];
                break;
            }
          }
        }
        // Special effects use a different order from jewels: 0 HP, 1 attack, 2 crit, 3 armor, 4
        // return damage, 7 life steal; other numbers add nothing.
        switch (listsWp[i].Information.numberSpecial) {
          case 0:
            percentHp += listsWp[i].Information.percentSpecial;
            break;
          case 1:
            percentAttack += listsWp[i].Information.percentSpecial;
            break;
          case 2:
            percentCrit += listsWp[i].Information.percentSpecial;
            break;
          case 3:
            percentArmor += listsWp[i].Information.percentSpecial;
            break;
          case 4:
            percentreturndame += listsWp[i].Information.percentSpecial;
            break;
          case 7:
            percentlifeSteal += listsWp[i].Information.percentSpecial;
            break;
        }
      }
    }
    GameManager.isFull = false;
    // isFull is set when any levelID has more than 3 pieces, the same four-piece test used for the
    // display marker.
    for (int i = 0; i < dem.Length; i++) {
      if (dem[i] > 3) {
        GameManager.isFull = true;
        break;
      }
    }
    // Set bonuses are added before the base is computed, so the percentage step below adds onto
    // these flat amounts.
    Tinh();
    // Level is 1-based here: level 1 reads arraydamagePlayer[0].
    currentattackPlayer = attackchars + attack + (int)GameManager.arraydamagePlayer[listCompetitors[index].Level - 1];
    currentarmorPlayer = armor + 11 + 4 * listCompetitors[index].Level;
    // Base HP is items + 542 per level + 1576; e.g. item HP 3000 at level 10 gives 3000 + 5420 +
    // 1576 = 9996.
    currenthpPlayer = (int)(hp + listCompetitors[index].Level * 542 + 1576);
    // Integer division truncates; e.g. attack 1000 with percentAttack 15 adds 150, while attack 99
    // with 1% adds 0.
    IncreaseattackPlayer = IncreaseattackPlayer + currentattackPlayer * percentAttack / 100;
    IncreasehpPlayer = IncreasehpPlayer + (int)(currenthpPlayer * percentHp / 100);
    IncreasearmorPlayer = IncreasearmorPlayer + currentarmorPlayer * percentArmor / 100;
    GameManager.DamagePlayerEnemyPVP = currentattackPlayer + IncreaseattackPlayer;
    GameManager.ArmorPlayerEnemyPVP = currentarmorPlayer + IncreasearmorPlayer;
    // percentCrit is added as a raw number to the item crit, not as a percentage of it.
    GameManager.CritPlayerEnemyPVP = crit + percentCrit;
    GameManager.HpPlayerEnemyPVP = currenthpPlayer + IncreasehpPlayer;
    GameManager.LifestealPlayerEnemyPVP = percentlifeSteal;
    GameManager.ReturnDamePlayerEnemyPVP = percentreturndame;
  }
  /// <summary>
  /// Adds flat set bonuses for each levelID according to how many pieces share it. Only counts 2, 3
  /// and 4 give anything, and each case lists the full bonus for that count rather than adding to
  /// the lower case; e.g. dem[4] = 3 gives 80 armor, not 30 + 80, and dem[2] = 3 gives 100 attack
  /// and 500 HP.
  /// </summary>
  private void Tinh() {
    for (int i = 0; i < dem.Length; i++) {
      switch (i) {
        case 0:
          switch (dem[0]) {
            case 2:
              IncreasehpPlayer += 200;
              break;
            case 3:
              IncreasehpPlayer += 200;
              IncreasearmorPlayer += 15;
              break;
            case 4:
              IncreasearmorPlayer += 15;
              IncreasehpPlayer += 500;
              break;
            default:
              break;
          }
          break;
        case 1:
          switch (dem[1]) {
            case 2:
              IncreasehpPlayer += 500;
              break;
            case 3:
              IncreasehpPlayer += 500;
              IncreasearmorPlayer += 20;
              break;
            case 4:
              IncreasehpPlayer += 500;
              IncreasearmorPlayer += 45;
              break;
            default:
              break;
          }
          break;
        case 2:
          switch (dem[2]) {
            case 2:
              IncreaseattackPlayer += 100;
              break;
            case 3:
              IncreaseattackPlayer += 100;
              IncreasehpPlayer += 500;
              break;
            case 4:
              IncreaseattackPlayer += 100;
              IncreasehpPlayer += 1500;
              break;
            default:
              break;
          }
          break;
        case 3:
          switch (dem[3]) {
            case 2:
              IncreaseattackPlayer += 150;
              break;
            case 3:
              IncreaseattackPlayer += 150;
              IncreasehpPlayer += 1500;
              break;
            case 4:
              IncreaseattackPlayer += 150;
              IncreasehpPlayer += 1500;
              break;
            default:
              break;
          }
          break;
        case 4:
          switch (dem[4]) {
            case 2:
              IncreasearmorPlayer += 30;
              break;
            case 3:
              IncreasearmorPlayer += 80;
              break;
            case 4:
              IncreasearmorPlayer += 80;
              IncreasehpPlayer += 2500;
              break;
            default:
              break;
          }
          break;
        case 5:
          switch (dem[5]) {
            case 2:
              IncreaseattackPlayer += 200;
              break;
            case 3:
              IncreaseattackPlayer += 500;
              break;
            case 4:
              IncreaseattackPlayer += 500;
              // Some sets also raise the crit or life steal percentages, which SetWearPVP copies
              // into the enemy stats after this returns.
              percentCrit += 5;
              break;
            default:
              break;
          }
          break;
        case 6:
          switch (dem[6]) {
            case 2:
              IncreasehpPlayer += 3000;
              break;
            case 3:
              IncreasehpPlayer += 3000;
              IncreaseattackPlayer += 400;
              break;
            case 4:
              IncreasehpPlayer += 3000;
              IncreaseattackPlayer += 400;
              percentlifeSteal += 2;
              break;
            default:
              break;
          }
          break;
        case 7:
          switch (dem[7]) {
            case 2:
              IncreaseattackPlayer += 500;
              break;
            case 3:
              IncreaseattackPlayer += 500;
              percentCrit += 5;
              break;
            case 4:
              IncreaseattackPlayer += 500;
              percentCrit += 13;
              break;
            default:
              break;
          }
          break;
        case 8:
          switch (dem[8]) {
            case 2:
              IncreasearmorPlayer += 100;
              break;
            case 3:
              IncreasearmorPlayer += 100;
              IncreaseattackPlayer += 600;
              break;
            case 4:
              IncreasearmorPlayer += 100;
              IncreaseattackPlayer += 600;
              IncreasehpPlayer += 5000;
              break;
            default:
              break;
          }
          break;
        case 9:
          switch (dem[9]) {
            case 2:
              IncreasehpPlayer += 6000;
              break;
            case 3:
              IncreasehpPlayer += 6000;
              IncreasearmorPlayer += 150;
              break;
            case 4:
              IncreasehpPlayer += 6000;
              IncreasearmorPlayer += 150;
              break;
            default:
              break;
          }
          break;
        case 10:
          switch (dem[10]) {
            case 2:
              IncreaseattackPlayer += 800;
              break;
            case 3:
              IncreaseattackPlayer += 1800;
              break;
            case 4:
              IncreaseattackPlayer += 3300;
              break;
            default:
              break;
          }
          break;
        case 11:
          switch (dem[11]) {
            case 2:
              IncreasearmorPlayer += 250;
              break;
            case 3:
              IncreasearmorPlayer += 250;
              IncreasehpPlayer += 9000;
              break;
            case 4:
              IncreasearmorPlayer += 250;
              IncreasehpPlayer += 9000;
              percentlifeSteal += 3;
              break;
            default:
              break;
          }
          break;
        case 12:
          switch (dem[12]) {
            case 2:
              IncreaseattackPlayer += 4000;
              break;
            case 3:
              IncreaseattackPlayer += 4000;
              IncreasehpPlayer += 15000;
              break;
            case 4:
              IncreaseattackPlayer += 4000;
              IncreasehpPlayer += 15000;
              percentlifeSteal += 4;
              break;
            default:
              break;
          }
          break;
        case 13:
          switch (dem[13]) {
            case 2:
              IncreasehpPlayer += 20000;
              break;
            case 3:
              IncreasehpPlayer += 45000;
              break;
            case 4:
              IncreasehpPlayer += 45000;
              percentlifeSteal += 5;
              break;
            default:
              break;
          }
          break;
        case 14:
          switch (dem[14]) {
            case 2:
              IncreaseattackPlayer += 10000;
              break;
            case 3:
              IncreaseattackPlayer += 10000;
              IncreasehpPlayer += 40000;
              break;
            case 4:
              IncreaseattackPlayer += 10000;
              IncreasehpPlayer += 40000;
              percentlifeSteal += 5;
              break;
            default:
              break;
          }
          break;
        case 15:
          switch (dem[15]) {
            case 2:
              IncreasearmorPlayer += 1000;
              break;
            case 3:
              IncreasearmorPlayer += 1000;
              IncreaseattackPlayer += 20000;
              break;
            case 4:
              IncreasearmorPlayer += 1000;
              IncreaseattackPlayer += 20000;
              percentlifeSteal += 6;
              break;
            default:
              break;
          }
          break;
        case 16:
          switch (dem[16]) {
            case 2:
              IncreasehpPlayer += 100000;
              break;
            case 3:
              IncreasehpPlayer += 100000;
              IncreaseattackPlayer += 30000;
              break;
            case 4:
              IncreasehpPlayer += 100000;
              IncreaseattackPlayer += 30000;
              percentlifeSteal += 6;
              break;
            default:
              break;
          }
          break;
      }
    }
  }
  /// <summary>
  /// Loads each filled slot's country flag on Layer1 at 0.6 scale; listCompetitors is read with the
  /// listItems index, which stays aligned because both were filled together.
  /// </summary>
  private void SetFlag() {
    for (int i = 0; i < listItems.Count; i++) {
      flag[i].GetComponent<FlagsController>().GetFlag(listCompetitors[i].Country, "Layer1", 12, new Vector3(0.6f, 0.6f, 0.6f));
    }
  }
  private void OnclickReward() {
    Instantiate(Resources.Load("UI/RewardPVP"), Vector3.zero, Quaternion.identity);
  }
  private void OnclickAddTurn() {
    // The turn-purchase dialog opens only when no turns remain; otherwise notice 14 is shown.
    if (GameManager.numberBattlePVP <= 0) {
      Question.SetActive(true);
    } else {
      Notifice(14);
    }
  }
  private void OnclickNO() {
    Question.SetActive(false);
  }
  private void OnclickOK() {
    // At least 200 gems are required before the reset request is sent; with fewer nothing happens.
    if (GameManager.totalGem >= 200) {
      StartCoroutine(ResetcountBattlePVP(GameManager.userID));
    }
  }
  /// <summary>
  /// Spawns the shared notice popup with a type code; this screen uses 2 for network or server
  /// failure, 8 when no turns are left, and 14 when turns remain.
  /// </summary>
  private void Notifice(int typeNoti) {
    var mNoti = (GameObject)Instantiate(Resources.Load("UI/Notifice"), new Vector3(0f, 1f, -2f), Quaternion.identity);
    mNoti.GetComponent<NotificeController>().type = typeNoti;

  }

}
