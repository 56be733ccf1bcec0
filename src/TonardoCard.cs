/*
 * Plays a Spine card effect that deals damage when the animation fires its "attack" event and
 * destroys itself when an animation completes. With type 0 it hits every live entry of
 * GameManager.AllEnemy within 3 units, picking the hit method by tag; with any other type it hits
 * the object tagged Player through PlayerPVPOffline, passing itself as the source.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class TonardoCard : MonoBehaviour {
	private SkeletonAnimation SkeletonTonardo;
	public int damage;
	public int type;
	float distance;
	private GameObject _player;
	// Use this for initialization
	void Start () {
		SkeletonTonardo = GetComponent<SkeletonAnimation>();
		SkeletonTonardo.state.Complete += AnimationComplete;
		SkeletonTonardo.state.Event += ActiveSkill;
		_player = GameObject.FindGameObjectWithTag ("Player");
	}
	/// <summary>
	/// Spine raises Complete at the end of each loop as well, so even a looping animation removes
	/// the card after one pass.
	/// </summary>
	private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count){
		Destroy (gameObject);
	}
	void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// Compares the event's string form with "attack"; any other event is ignored.
		if (e.ToString ().Equals ("attack")) {
			if (type == 0) {
				FindEnemy ();
			}
			else {
				FindPlayer ();
			}
		}
	}
	void FindEnemy()
	{
		for (int i = 0; i < GameManager.AllEnemy.Count; i++) {
			// Unity's implicit bool check skips destroyed enemies still left in the list.
			if (GameManager.AllEnemy [i]) {
				distance = Vector3.Distance (transform.position, GameManager.AllEnemy [i].transform.position);
				if (distance < 3f) {
					if (GameManager.AllEnemy [i].gameObject.tag == "Enemy") {
						GameManager.AllEnemy [i].gameObject.GetComponent<EnemyController>().Hit_Player (damage, 2);
					} else if (GameManager.AllEnemy [i].gameObject.tag == "PlayerEnemyPVP") {
						GameManager.AllEnemy [i].gameObject.GetComponent<EnemyPVP>().Hit_Player (damage, 2);
					} else if (GameManager.AllEnemy [i].gameObject.tag == "PlayerPVP") {
						GameManager.AllEnemy [i].gameObject.GetComponent<PlayerPVP>().get_HitPlayerPVP (damage, null);
					} else {
						GameManager.AllEnemy [i].gameObject.GetComponent<BossController>().Hit_Player (damage, 2);
					}
				}
			}
		}
	}
	void FindPlayer()
	{
		_player.GetComponent<PlayerPVPOffline> ().get_HitPlayerPVP (damage, gameObject);
	}
}
