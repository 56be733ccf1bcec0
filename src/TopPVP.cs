/*
 * Builds the PvP leaderboard. Start shows a loading overlay and requests the top list. The reply
 * is split into records on ':' and fields on '#', and each record becomes an InfoPVPEnemy in
 * listCompetitors. SetTop copies the list in order into the parallel power, name and flag arrays,
 * then fills the player's own row. On a request error it shows a notification and destroys the
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TopPVP : MonoBehaviour {
    /// <summary>
    /// textMeshPower, textMeshnameTop and Flag are indexed together by list position, so each needs
    /// at least as many entries as the server returns records.
    /// </summary>
    public tk2dTextMesh[] textMeshPower;
    public TextMesh[] textMeshnameTop;
    public GameObject[] Flag;

    public GameObject MyFlag;
    public tk2dTextMesh textmeshMyPower;
    public TextMesh textMeshMyname;
    public tk2dTextMesh textmeshMyRank;

    public int Mypower;

    private GameObject Loading;

    List<InfoPVPEnemy> listCompetitors = new List<InfoPVPEnemy>();
	// Use this for initialization
	void Start () {
        Loading = Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
        StartCoroutine(GetTop());
    }

    IEnumerator GetTop()
    {
        string uploadUrl = "http://game-server.example/PvPBattle.php?getTop=1";

        WWW w = new WWW(uploadUrl);

        yield return w;

        if (w.error != null)
        {
            Notifice(2);
            if (Loading != null)
            {
                GameObject.Destroy(Loading);
            }
            GameObject.Destroy(gameObject);
        }
        else
        {
            string[] stringSql;
            stringSql = w.text.Split(':');
            for (int i = 0; i < stringSql.Length; i++)
            {
                // Pieces of five characters or fewer are skipped, including the empty piece left
                // by a trailing ':'.
                if (stringSql[i].Length > 5)
                {
                    listCompetitors.Add(ConvertDataCompetitor(stringSql[i]));
                }

            }
        }
        // Also runs on the error path. The list is then empty, so only the player's row is filled
        // before Destroy takes effect at the end of the frame.
        SetTop();

        if (Loading != null)
        {
            GameObject.Destroy(Loading);
        }
    }

    InfoPVPEnemy ConvertDataCompetitor(string data)
    {

        string userID = string.Empty;
        string userName = string.Empty;
        int rank = 0;
        int power = 0;
        int level = 0;
        string Country = string.Empty;
        string[] str2Split;
        str2Split = data.Split('#');
        // A record needs six or more '#' fields, and shorter ones yield an entry of empty strings
        // and zeros. For example, "id7#name#3#1200#15#US" gives rank 3, power 1200, level 15 and
        // country US.
        if (str2Split.Length > 5)
        {
            userID = str2Split[0];
            userName = str2Split[1];
            rank = int.Parse(str2Split[2]);
            power = int.Parse(str2Split[3]);
            level = int.Parse(str2Split[4]);
            Country = str2Split[5];
        }
        return new InfoPVPEnemy(userID, userName, rank, power, level, Country);
    }

    void SetTop()
    {
        for (int i = 0; i< listCompetitors.Count; i++)
        {
            textMeshPower[i].text = listCompetitors[i].Power.ToString();
            textMeshPower[i].Commit();
            textMeshnameTop[i].text = listCompetitors[i].Usename.ToString();
            // Flags are requested with sorting layer "Layer2", order 10 and half scale, the same
            // values used for the player's flag.
            Flag[i].GetComponent<FlagsController>().GetFlag(listCompetitors[i].Country, "Layer2", 10, new Vector3(0.5f, 0.5f, 0.5f));
        }
        textmeshMyPower.text = Mypower.ToString();
        textmeshMyPower.Commit();
        textmeshMyRank.text = GameManager.MyRanking.ToString();
        textmeshMyRank.Commit();
        // The player's row reads Mypower as set on this component, takes its rank from
        // GameManager.MyRanking and always shows the name YOU.
        textMeshMyname.text = "YOU";

        MyFlag.GetComponent<FlagsController>().GetFlag(GameManager.MyCountry,"Layer2",10,new Vector3(0.5f,0.5f,0.5f));
    }

    void OnclickClose()
    {
        GameObject.Destroy(gameObject);
    }

    void Notifice(int typeNoti)
    {
        GameObject obj = Instantiate(Resources.Load("UI/Notifice"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
        obj.GetComponent<NotificeController>().type = typeNoti;
    }
}
