/*
 * Plays the lose sound and a one-shot Spine "action" animation. When a completion is reported and
 * the state's string form equals "action", it loops "idle", shows the button, bonus and drop
 * panels, and saves the game.
 */
using UnityEngine;
using Assets;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class SystemLose : MonoBehaviour
{

	private SkeletonAnimation skeletonAnimLose;
	public GameObject systemButton;
	public GameObject Bonus;
	public GameObject ItemDropShow;
	// Use this for initialization
	void Start ()
	{
		AudioController.Instance.SoundLose ();
		skeletonAnimLose = GetComponentInChildren<SkeletonAnimation> ();
		skeletonAnimLose.state.Complete += AnimationComplete;
		skeletonAnimLose.state.SetAnimation (0, "action", false);
	}

	private void AnimationComplete (Spine.AnimationState state, int trackIndex, int count)
	{
		if (state.ToString () == "action") {
			skeletonAnimLose.state.SetAnimation (0, "idle", true);
			systemButton.SetActive (true);
			Bonus.SetActive (true);
			ItemDropShow.SetActive (true);
			SaveGameController.SaveAllGame ();
		}
	}
}
