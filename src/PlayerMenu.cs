/*
 * Plays a looping run animation, shows BGChe and slides the player 8.5 units right over one second
 * at constant speed, then loads the Loading scene when the tween completes.
 */
using DG.Tweening;
using UnityEngine;
using tk2dUI;
using Spine.Unity;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerMenu : MonoBehaviour {
	public GameObject BGChe;
	void Start () {
		
	}
	public void PlayerRun(){
		GetComponentInChildren<SkeletonAnimation> ().state.SetAnimation (0,"run", true);
		BGChe.SetActive (true);
		transform.DOMoveX (transform.position.x + 8.5f,1f,false).SetEase (Ease.Linear).OnComplete(nextScene);

	}
	void nextScene(){
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Loading");
	}
}
