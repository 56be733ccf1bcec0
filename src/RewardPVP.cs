/*
 * Shows the player's PvP rank reward and lets them claim it. Start writes the rank and a
 * language-dependent notice, adds a loading overlay and asks the server whether a reward is due.
 * That reply toggles the claim button and fills the reward preview. Claiming posts to the same
 * server script. On a reply of 1, the reward is added to GameManager's gem or coin total and the
 * button is hidden. Each request creates a LoadingPVP overlay that is destroyed when the request
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RewardPVP : MonoBehaviour {
    public GameObject btnRecevie;
    public tk2dSprite spriteGem;
    public tk2dTextMesh textMeshReward;
    public tk2dTextMesh textMeshRank;
    public tk2dTextMesh textMeshNoti;
    private GameObject Loading;
    /// <summary>
    /// Holds the server's getRankReward reply; the code only checks whether it is zero, to hide or
    /// show the claim button.
    /// </summary>
    private int Rank;
    /// <summary>
    /// A copy of GameManager.MyRanking taken in Start. Both the preview and the payout read it, so
    /// they agree even if MyRanking changes while the panel is open.
    /// </summary>
    private int myRanking;
	// Use this for initialization
	void Start () {
        textMeshRank.text = GameManager.MyRanking.ToString();
        textMeshRank.Commit();

        // Only the device system language is checked; every language other than Vietnamese gets
        // the English text.
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            textMeshNoti.text = "Bạn có thể nhận phần thưởng sau 21 giờ hàng ngày.";
        }
        else
        {
            textMeshNoti.text = "You can claim the reward after 21:00 everyday.";
        }
        
        textMeshNoti.Commit();

        myRanking = GameManager.MyRanking;
        Loading = Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
        StartCoroutine(GetRankReward(GameManager.userID));
    }

    void OnclickClose()
    {
        GameObject.Destroy(gameObject);
    }

    void OnclickbtnReceive()
    {
        // The earlier overlay was destroyed when GetRankReward finished, so the claim gets its own
        // overlay.
        Loading = Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
        StartCoroutine(PostNhanThuong(GameManager.userID));
    }

    public IEnumerator GetRankReward(string userID)
    {
        string myURL = "http://game-server.example/PvPBattle.php";
        myURL += "?getRankReward=1";

        myURL += "&userID=" + userID;

        WWW w = new WWW(myURL);

        // Yielding the WWW suspends the coroutine until the request completes, so the code below
        // runs once per request.
        yield return w;

        if (w.error != null)
        {

            Debug.Log(w.error);
        }
        else
        {
            // The body must be a bare integer. int.Parse throws on anything else, and that ends
            // the coroutine before the overlay cleanup below runs.
            Rank = int.Parse(w.text);

            SetRankForBonus();
        }
        // Runs after both the error and success paths, so the overlay is removed whichever way the
        // request went.
        if (Loading != null)
        {
            GameObject.Destroy(Loading);
        }

    }

    IEnumerator PostNhanThuong(string userId)
    {
        WWWForm form = new WWWForm();
        // The server script tells requests apart by which field is present, so postRankReward is
        // sent with an empty value.
        form.AddField("postRankReward", "");
        form.AddField("userID", userId);


        string uploadUrl = "http://game-server.example/PvPBattle.php";
        WWW w = new WWW(uploadUrl, form);

        yield return w;

        if (w.error != null)
        {
            Notifice(2);
        }
        else
        {
            int result = int.Parse(w.text);
            // Only a reply of exactly 1 credits the reward; any other number gets the same
            // notification as a network error.
            if (result == 1)
            {
                Notifice(15);
                SetreceiveReward();
                btnRecevie.SetActive(false);
            }
            else
            {
                Notifice(2);
            }
        }
        if (Loading != null)
        {
            GameObject.Destroy(Loading);
        }
    }

    void SetreceiveReward()
    {
        // Payout tiers: rank 1 gives 1000 gems, 2 gives 800, 3 gives 700, 4–10 give 500, 11–50
        // give 350, 51–100 give 250 and 101–1000 give 150. Ranks 1001–10000 give 50000 coins, and
        // anything else, including 0 or a negative rank, gives 10000 coins. These tiers must match
        // SetRankForBonus.
        if (myRanking == 1)
        {
            GameManager.totalGem = GameManager.totalGem + 1000;
        }else if(myRanking == 2)
        {
            GameManager.totalGem = GameManager.totalGem + 800;
        }else if (myRanking == 3)
        {
            GameManager.totalGem = GameManager.totalGem + 700;
        }else if (myRanking > 3 && myRanking <= 10)
        {
            GameManager.totalGem = GameManager.totalGem + 500;
        }
        else if (myRanking > 10 && myRanking <= 50)
        {
            GameManager.totalGem = GameManager.totalGem + 350;
        }
        else if (myRanking > 50 && myRanking <= 100)
        {
            GameManager.totalGem = GameManager.totalGem + 250;
        }
        else if (myRanking > 100 && myRanking <= 1000)
        {
            GameManager.totalGem = GameManager.totalGem + 150;
        }
        else if (myRanking > 1000 && myRanking <= 10000)
        {
            GameManager.totalCoin = GameManager.totalCoin + 50000;
        }
        else
        {
            GameManager.totalCoin = GameManager.totalCoin + 10000;
        }
    }

    void SetRankForBonus()
    {
        // A Rank of zero hides the claim button, and any other value shows it.
        if (Rank == 0)
        {
            btnRecevie.SetActive(false);
        }
        else
        {
            btnRecevie.SetActive(true);
        }

        // Uses the same tier table as SetreceiveReward. Rank 42 falls in 11–50, so it shows gem2
        // with "350"; rank 5000 shows Coin with "50000".
        if (myRanking == 1)
        {
            spriteGem.SetSprite("gem2");
            textMeshReward.text = "1000";
        }
        else if (myRanking == 2)
        {
            spriteGem.SetSprite("gem2");
            textMeshReward.text = "800";
        }
        else if (myRanking == 3)
        {
            spriteGem.SetSprite("gem2");
            textMeshReward.text = "700";
        }
        else if (myRanking > 3 && myRanking <= 10)
        {
            spriteGem.SetSprite("gem2");
            textMeshReward.text = "500";
        }
        else if (myRanking > 10 && myRanking <= 50)
        {
            spriteGem.SetSprite("gem2");
            textMeshReward.text = "350";
        }
        else if (myRanking > 50 && myRanking <= 100)
        {
            spriteGem.SetSprite("gem2");
            textMeshReward.text = "250";
        }
        else if (myRanking > 100 && myRanking <= 1000)
        {
            spriteGem.SetSprite("gem2");
            textMeshReward.text = "150";
        }
        else if (myRanking > 1000 && myRanking <= 10000)
        {
            spriteGem.SetSprite("Coin");
            textMeshReward.text = "50000";
        }
        else
        {
            spriteGem.SetSprite("Coin");
            textMeshReward.text = "10000";
        }
        textMeshReward.Commit();


    }

    void Notifice(int typeNoti)
    {
        // Spawns the shared notification prefab in front of the panel and passes typeNoti through
        // as its type.
        GameObject obj = Instantiate(Resources.Load("UI/Notifice"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
        obj.GetComponent<NotificeController>().type = typeNoti;
    }
}
