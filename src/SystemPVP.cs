/*
 * Runs the PVP menu. On start it localizes the two description texts, shows a loading overlay and
 * asks the PVP server for the player's rank, opening the name-entry screen when no record exists.
 * The PVP button checks the static ban flag and then the server's version answer before spawning
 * the PVP screen; the arena button loads the GameArena scene. Send registers a player by gathering
 * equipped items, looking up country and time zone, uploading the items and posting the user
 * record, in that order. Failed requests show a notice and most of them also destroy this menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MEC;
using tk2dUIDemos;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemPVP : MonoBehaviour {
    public GameObject board;
    private ItemController itemAll;
    List<ItemController> lists = new List<ItemController>();
    /// <summary>
    /// Only one overlay reference is kept. Every finishing path null-checks it before destroying,
    /// since Unity reports an already destroyed object as null.
    /// </summary>
    private GameObject Loading;
    public int _power;
    private string MytimeZone;
    private string Mycountry;
    public tk2dTextMesh textmeshPVP;
    public tk2dTextMesh textmeshArena;

    /// <summary>
    /// Static, so the ban flag from the last rank fetch holds for later menu instances; a value of
    /// 1 blocks the PVP button.
    /// </summary>
    public static int isBlock;

    void Start () {
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            textmeshPVP.text = "Người chơi sẽ chiến đấu với người chơi khác trong chế độ chơi 1v1 để đạt thứ hạng cao nhất.";
            textmeshArena.text = "Người chơi sẽ chiến đấu với các người chơi khác trong cùng một trận đấu tối đa 10 người. Những người chơi sẽ khởi đầu trận đấu mà không có trang bị.";
        }
        else
        {
            textmeshPVP.text = "Player fights against other players to get the highest rank in an Individual match (1v1).";
            textmeshArena.text = "Player fights against other players in a match. The maximum duration of a match is 10 minutes and players start with no equipment.";
        }
        textmeshPVP.Commit();
        textmeshArena.Commit();
        Loading = Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.transform.DOScale(1, 0.5f).SetEase(Ease.Linear);
        StartCoroutine(GetMyRank(GameManager.userID));
    
    }

    private void OnclickClose()
    {
        AudioController.Instance.SoundbuttonAll();
        Destroy(gameObject);
    }
    private void OnclickPVP()
    {
        AudioController.Instance.SoundbuttonAll();
        // A banned player gets a localized popup, and the server is not contacted.
        if (isBlock==1)
        {
            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                MNPopup popup = new MNPopup("Phát hiện Gian lận!", "Bạn bị cấm khỏi đấu trường vì phát hiện sử dụng công cụ hack hoặc sử dụng dữ liệu bản Mod!!!");
                popup.AddAction("Ok", () => { });
                popup.AddDismissListener(() => { });
                popup.Show();
            }
            else
            {
                MNPopup popup = new MNPopup("Hack Detected!", "You are banned from the PVP Arena because use hacking tools or using mod version!");
                popup.AddAction("Ok", () => { });
                popup.AddDismissListener(() => { });
                popup.Show();
            }
        }
        else
        {
            Loading = Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
            StartCoroutine(GetVersion());
        }
    }
    IEnumerator GetVersion()
    {
        string versionCode = Application.version;
        string uploadUrl = "http://pvp.example/PvPBattle.php?getVersionCodeAndroid=" + versionCode;
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Notifice(2);
        }
        else
        {
            // The server replies "1" when this app version may play and "0" when an update is
            // needed; any other body is shown as a connection error.
            if (w.text == "1")
            {
                Instantiate(Resources.Load("UI/PVP"), Vector3.zero, Quaternion.identity);
            }
            else if (w.text == "0")
            {
                if (Application.systemLanguage == SystemLanguage.Vietnamese)
                {
                    MNPopup popup = new MNPopup("Phiên Bản Mới!", "Xin vui lòng cập nhật phiên bản mới để tham gia đấu trường!!!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
                else
                {
                    MNPopup popup = new MNPopup("New Version!", "Please update new version to join PVP Mode!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
            }
            else
            {
                if (Application.systemLanguage == SystemLanguage.Vietnamese)
                {
                    MNPopup popup = new MNPopup("Có lỗi xảy ra!", "Có vấn đề về kết nối mạng. Xin vui lòng kiểm tra đường truyền hoặc liên hệ qua Fanpage!!!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
                else
                {
                    MNPopup popup = new MNPopup("Error!", "Please check your connection!");
                    popup.AddAction("Ok", () => { });
                    popup.AddDismissListener(() => { });
                    popup.Show();
                }
            }
        }
        // Whatever the answer, the overlay and this menu are removed once the check ends.
        if (Loading != null)
        {
            Destroy(Loading);
        }
        Destroy(gameObject);
    }
    public void Send(string UserID)
    {
        StartCoroutine(SendmyRank(UserID));
    }
    private void OnclickArena()
    {
        AudioController.Instance.SoundbuttonAll();
        SceneManager.LoadScene("GameArena");
        Destroy(gameObject);
    }

    IEnumerator GetMyRank(string userID)
    {
        string uploadUrl = "http://pvp.example/PvPBattle.php?getRank=1&userID=" + userID;
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Notifice(2);
            Destroy(gameObject);
        }
        else
        {
            // The reply is '#'-separated: rank, country, battle count, name and ban flag.
            // int.Parse throws if a numeric field is not a number, and a rank of 0 sends the
            // player to name entry.
            string[] t = w.text.Split(new Char[] { '#' });
            if (int.Parse(t[0]) == 0)
            {
                if (Loading != null)
                {
                    Destroy(Loading);
                }
                GameObject item = Instantiate(Resources.Load("UI/NamePVP"), Vector3.zero, Quaternion.identity) as GameObject;
                item.GetComponent<EnterNamePVP>().gameObj = gameObject;
            }
            else {
                GameManager.MyRanking = int.Parse(t[0]);
                GameManager.MyCountry = t[1];
                GameManager.numberBattlePVP = int.Parse(t[2]);
                GameManager.Myname = t[3];
                // RankHighest keeps the smallest rank number seen: a stored 50 and a fetched 12
                // give 12. That value is mirrored into MaxClip[9].
                if (GameManager.RankHighest > GameManager.MyRanking)
                {
                    GameManager.RankHighest = GameManager.MyRanking;
                }
                GameManager.MaxClip[9] = GameManager.RankHighest;
                if (Loading != null)
                {
                    Destroy(Loading);
                }
                isBlock = int.Parse(t[4]);
            }
        }
    }
    IEnumerator SendmyRank(string userID)
    {
        Loading = Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
        // Only items with isUse 1 are uploaded; they are appended to the lists field.
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == 1)
            {
                lists.Add(DataController.ItemBags[i]);
            }
        }
        // Each step is awaited in turn. InsertNewUser reads Mycountry and MytimeZone, which
        // GetLocalTime fills, so the lookup has to finish first.
        yield return StartCoroutine(GetLocalTime());
        yield return StartCoroutine(UploadItemData(lists, "items", userID.ToString()));
        yield return StartCoroutine(InsertNewUser(userID, GameManager.namePVP, _power, (int)GameManager.lvPlayer, Mycountry.ToLower(), MytimeZone));
        if (Loading != null)
        {
            Destroy(Loading);
        }
    }

    public IEnumerator UploadItemData(List<ItemController> _itemBag, string tag, string myFile)
    {
        string myURL = "http://pvp.example/ES2PVP.php";
        // The user ID becomes the remote file name and the tag names the entry within it, so each
        // player's items go to a file of their own.
        myURL = myURL + "?webfilename=" + myFile + "&webusername=YOUR_ES2_USERNAME&webpassword=YOUR_ES2_PASSWORD";
        ES2Web web = new ES2Web(myURL + "&tag=" + tag);
        // Upload runs as a coroutine, so isError is read only after it completes.
        yield return StartCoroutine(web.Upload(_itemBag));

        if (web.isError)
        {
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Notifice(2);
            Destroy(gameObject);
        }
    }
    IEnumerator InsertNewUser(string userId, string nameL, int powerL, int levelL, string countryL, string timeZoneL)
    {
        WWWForm form = new WWWForm();
        form.AddField("insertNewUser", "");
        form.AddField("userID", userId);
        form.AddField("userName", nameL);
        form.AddField("power", powerL);
        form.AddField("level", levelL);
        form.AddField("country", countryL);
        form.AddField("timeZone", timeZoneL);
        string uploadUrl = "http://pvp.example/PvPBattle.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Notifice(2);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(gameObject);
        }
        else
        {
            // The reply is the player's rank. A 0 shows a notice and leaves MyRanking unchanged,
            // and a non-numeric body makes int.Parse throw.
            if (int.Parse(w.text) == 0)
            {
                Notifice(2);
            }
            else
            {
                GameManager.MyRanking = int.Parse(w.text);
            }
        }
    }
    /// <summary>
    /// Spawns the notice prefab in front of the scene at z -2. Every call in this class passes type
    /// 2, each on a failed request or a server reply of 0.
    /// </summary>
    private void Notifice(int typeNoti)
    {
        GameObject item = Instantiate(Resources.Load("UI/Notifice"), new Vector3(0, 1f, -2), Quaternion.identity) as GameObject;
        item.GetComponent<NotificeController>().type = typeNoti;
    }

    IEnumerator GetLocalTime()
    {
        string uploadUrl = "http://api.ipstack.com/203.0.113.10?access_key=YOUR_IPSTACK_ACCESS_KEY&format=1";
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Notifice(2);
            if (Loading != null)
            {
                Destroy(Loading);
            }
            Destroy(gameObject);
        }
        else
        {
            // JsonUtility fills TimeServer by matching JSON keys to field names, so those names
            // must match the reply's keys exactly. The country code is lowercased both here and
            // when InsertNewUser posts it.
            var timeServer = JsonUtility.FromJson<TimeServer>(w.text);
            MytimeZone = timeServer.time_zone.id;
            Mycountry = timeServer.country_code.ToLower();
            GameManager.MyCountry = Mycountry;
            Debug.Log(Mycountry + " va " + MytimeZone);
        }
    }
}
/// <summary>
/// Shape of the geolocation reply read by GetLocalTime, which uses only country_code and time_zone;
/// the Serializable attribute lets JsonUtility fill it.
/// </summary>
[Serializable]
public class TimeServer
{
    public string ip;
    public string type;
    public string country_code;
    public string country_name;
    public TimeZone time_zone;
}
/// <summary>
/// Nested time-zone block of that reply; GetLocalTime reads only id from it.
/// </summary>
[Serializable]
public class TimeZone
{
    public string id;
    public string current_time;
    public string gmt_offset;
    public string is_daylight_saving;
    public string code;
}
