/*
 * Works out the stage-clear coin and gem reward in Start and registers itself with
 * AdsVideoController.Win. When the Spine "action" animation reports completion, it shows the
 * result panels, writes the reward into the text meshes, adds it to the GameManager totals and
 * saves.
 */
using UnityEngine;
using Assets;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class SystemWin : MonoBehaviour
{

	private SkeletonAnimation skeletonAnimWin;

	/// <summary>
	/// Both tables are indexed by currentstage minus 200, so only stages 200 to 214 are covered.
	/// </summary>
	private int[] numberDiamon = new int[]{ 20, 50, 75, 80, 100, 120, 160, 200, 240, 280, 320, 360, 400, 440, 500};
	private int[] numberCoin = new int[]{ 1000, 2000, 3000, 5000, 8000, 12000, 15000, 18000, 20000, 25000, 30000, 35000, 40000, 45000, 50000};
	public GameObject systemButton;
	public GameObject Bonus;
	public GameObject ItemDropShow;
	private int CoinInGame;
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt CoinBonus;
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt GemBonus;
	public tk2dTextMesh texhMeshBonusCoin;
	public tk2dTextMesh texhMeshBonusGem;
	public int currentstage;
	public GameObject btnNext;
	public GameObject btnVideo;

	// Use this for initialization
	void Start ()
	{
		AdsVideoController.Win = this;
		AudioController.Instance.SoundWin ();
		if (currentstage < 200) {
			// Integer division applies here: stage 12 gives 10 + 2 * 2 = 14 gems and 200 + 720 =
			// 920 coins.
			GemBonus = 10 + currentstage / 5 * 2;
			CoinBonus = 200 + currentstage * 60;
			// A value of -1 marks the first clear and is replaced by 0, so on later clears the
			// gems are cut, for example 14 / 4 = 3.
			if (GameManager.idBonusMap [currentstage] == -1) {
				GameManager.idBonusMap [currentstage] = 0;
			} else {
				GemBonus = GemBonus / 4;
			}
		} else {
			GemBonus = numberDiamon [currentstage - 200];
			CoinBonus = numberCoin [currentstage - 200];
			if (GameManager.idBonusMap [currentstage] == -1) {
				GameManager.idBonusMap [currentstage] = 0;
			} else {
				// For repeat clears of stage 203, 80 / 15 gives 5 gems.
				GemBonus = GemBonus / 15;
			}
		}

		skeletonAnimWin = GetComponentInChildren<SkeletonAnimation> ();
		skeletonAnimWin.state.Complete += AnimationComplete;
		skeletonAnimWin.state.SetAnimation (0, "action", false);
	}

	private void AnimationComplete (Spine.AnimationState state, int trackIndex, int count)
	{
		if (state.ToString () == "action") {
			skeletonAnimWin.state.SetAnimation (0, "idle", true);
			systemButton.SetActive (true);
			Bonus.SetActive (true);
			// The check reads GameManager.stage, not currentstage.
			if (GameManager.stage >= 200) {
				btnNext.SetActive (false);
			}
			ItemDropShow.SetActive (true);
			texhMeshBonusCoin.text = CoinBonus.ToString ();
			texhMeshBonusCoin.Commit ();
			texhMeshBonusGem.text = GemBonus.ToString ();
			texhMeshBonusGem.Commit ();

			GameManager.totalCoin += CoinBonus;
			GameManager.totalGem += GemBonus;

			SaveGameController.SaveAllGame ();
		}
	}

	private void OnclickVideo ()
	{
		AudioController.Instance.SoundbuttonAll ();
		btnVideo.SetActive (false);
		AdsVideoController.ShowRewardedVideo ();
	}

	public void SetTextCoinAgain ()
	{
		GameManager.totalCoin += GameManager.coinDropfollowStage;
		// The doubling happens after the add, so each further call adds twice the previous amount.
		GameManager.coinDropfollowStage = GameManager.coinDropfollowStage * 2;
	}
}
