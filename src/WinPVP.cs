/*
 * Plays the PvP win animation and, for type 0, records the result and swaps ranks on the server.
 * Start subscribes to animation completion and plays action_pvp once. When it finishes, the
 * skeleton loops idle_pvp, and for type 0 the panel shows both rows with ranks swapped, tweens
 * them, and chains two posts: first the match history, then, if that succeeds, the rank change.
 * Any other type only shows the buttons. systemButton appears when the chain ends or fails.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Spine;

public class WinPVP : MonoBehaviour {

    SkeletonAnimation skeletonAnimWin;
    public GameObject systemButton;
    private int currentMyRanking;
    private int myIDranking;
    public GameObject RankALL;
    public GameObject RankEnemy;
    public GameObject RankPlayer;

    public tk2dTextMesh textMeshRankEnemy;
    public tk2dTextMesh textMeshLevelEnemy;
    public TextMesh textMeshnameEnemy;

    public tk2dTextMesh textMeshRankPlayer;
    public tk2dTextMesh textMeshLevelPlayer;


    public GameObject flagPlayer;
    public GameObject flagEnemy;

    public int type;

    // Use this for initialization
    void Start () {
        AudioController.Instance.SoundWin();
        skeletonAnimWin = GetComponentInChildren<SkeletonAnimation>();
        skeletonAnimWin.state.Complete += AnimationComplete;
        skeletonAnimWin.state.SetAnimation(0, "action_pvp", false);


    }

    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {

        // Only a completion whose state string equals "action_pvp" enters here, so repeat
        // completions of the looping idle_pvp do not run these steps again.
        if (state.ToString() == "action_pvp")
        {


            skeletonAnimWin.state.SetAnimation(0, "idle_pvp", true);

            if (type == 0)
            {
                // Keeps the pre-win rank for Settext, because ChangeRank later overwrites
                // GameManager.MyRanking.
                currentMyRanking = GameManager.MyRanking;
                // EnemyPVP[0] is the opponent, and the 1 is sent as the victory value.
                StartCoroutine(PostMyHistory(GameManager.userID, DataController.EnemyPVP[0].UseID, 1));
                RankALL.SetActive(true);
                Settext();
                SetPos();
            }
            else
            {
                systemButton.SetActive(true);
            }
        }


    }

    IEnumerator ChangeRank(int myRank,string myID,int yourRank, string yourID)
    {
        WWWForm form = new WWWForm();
        form.AddField("changeRank", "");
        form.AddField("myRank", myRank);
        form.AddField("comperitRank", yourRank);
        form.AddField("myID", myID);
        form.AddField("comperitID", yourID);
        string uploadUrl = "http://game-server.example/PvPBattle.php";
        WWW w = new WWW(uploadUrl, form);

        yield return w;

        if (w.error != null)
        {
            Notifice(2);
            systemButton.SetActive(true);
        }
        else
        {
            // On success the player takes the opponent's old rank; nothing stores the opponent's
            // new rank locally.
            GameManager.MyRanking = DataController.EnemyPVP[0].Rank;
            systemButton.SetActive(true);
        }

    }

    IEnumerator PostMyHistory(string userID,string comperitID,int victory)
    {
        WWWForm form = new WWWForm();
        form.AddField("pvpHistory", "");
        form.AddField("userID", userID);
        form.AddField("comperitID", comperitID);
        form.AddField("victory", victory);
        Debug.Log(comperitID);
        string uploadUrl = "http://game-server.example/PvPBattle.php";
        WWW w = new WWW(uploadUrl, form);

        yield return w;

        if (w.error != null)
        {
            Notifice(2);
            systemButton.SetActive(true);
        }
        else
        {
            // ChangeRank starts only after the history post succeeds, so a failed history post
            // leaves MyRanking as it was; MyRanking is still the pre-win rank at this point.
            StartCoroutine(ChangeRank(GameManager.MyRanking,GameManager.userID,DataController.EnemyPVP[0].Rank,DataController.EnemyPVP[0].UseID));
        }

    }

    void Notifice(int typeNoti)
    {
        GameObject obj = Instantiate(Resources.Load("UI/Notifice"), new Vector3(0, 1, -2), Quaternion.identity) as GameObject;
        obj.GetComponent<NotificeController>().type = typeNoti;
    }

    void SetPos()
    {
        // First leg, 0.5 s linear: the enemy row moves to y -0.25 at scale 0.7 and the player row
        // to y 0.15 at 1.3. The enemy tween's completion starts returnPos.
        RankEnemy.transform.DOLocalMoveY(-0.25f, 0.5f).SetEase(Ease.Linear).OnComplete(returnPos);
        RankPlayer.transform.DOLocalMoveY(0.15f, 0.5f).SetEase(Ease.Linear);
        RankEnemy.transform.DOScale(0.7f,0.5f).SetEase(Ease.Linear);
        RankPlayer.transform.DOScale(1.3f, 0.5f).SetEase(Ease.Linear);
    }

    void returnPos()
    {
        // Second leg: the enemy row ends at y -0.75 and scale 0.9, and the player row ends above
        // it at 0.65 and 1.1.
        RankEnemy.transform.DOLocalMoveY(-0.75f, 0.5f).SetEase(Ease.Linear);
        RankPlayer.transform.DOLocalMoveY(0.65f, 0.5f).SetEase(Ease.Linear);
        RankEnemy.transform.DOScale(0.9f, 0.5f).SetEase(Ease.Linear);
        RankPlayer.transform.DOScale(1.1f, 0.5f).SetEase(Ease.Linear);
    }

    void Settext()
    {
        flagEnemy.GetComponent<FlagsController>().GetFlag(DataController.EnemyPVP[0].Country, "Layer2", 15, new Vector3(1, 1, 1));
        flagPlayer.GetComponent<FlagsController>().GetFlag(GameManager.MyCountry, "Layer2", 15, new Vector3(1, 1, 1));
        textMeshLevelPlayer.text = "Lv " + GameManager.lvPlayer.ToString();
        textMeshLevelPlayer.Commit();

        // The player cell shows the opponent's rank and the enemy cell shows the player's old
        // rank, so the swap appears before the server confirms it.
        textMeshRankPlayer.text = DataController.EnemyPVP[0].Rank.ToString();
        textMeshRankPlayer.Commit();

        textMeshRankEnemy.text = currentMyRanking.ToString();
        textMeshRankEnemy.Commit();

        // A plain TextMesh updates on assignment, so unlike the tk2d meshes it has no Commit call.
        textMeshnameEnemy.text = DataController.EnemyPVP[0].Usename;
        textMeshLevelEnemy.text = "Lv " + DataController.EnemyPVP[0].Level.ToString();
        textMeshLevelEnemy.Commit();
    }
}
