/*
 * Runs a short-lived projectile that damages whatever it touches according to a numeric bullet
 * type. Types below 10 hit the Enemy, Boss and both PVP tags. Types 10 to 29 hit the Player tag
 * through PlayerController, and 30 and up hit Player through PlayerPVPOffline. The player-tag
 * branches skip the object stored in _ower, and Start schedules removal after 0.9 seconds whether
 * or not anything is hit.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour
{

	public int damage;
	public int typeOFBullet;
	public GameObject effOFBulletWitch;
	public GameObject effOFBulletSatan;
	public tk2dSprite spriteBow;
	/// <summary>
	/// Indexed by GameManager.typeWeapon, so that value must stay within 0 to 4; for example, 2
	/// selects "Ar 3".
	/// </summary>
	private string[] nameSprite = new string[] { "Ar 1", "Ar 2", "Ar 3", "Ar 4", "Ar 5"};
	private tk2dSpriteAnimator anim;
	public GameObject targetShoot;
	public GameObject _ower;
	// Use this for initialization
	void Start ()
	{
		// Types that are not destroyed on contact keep flying, so they can hit several targets
		// until this timer ends.
		Destroy (gameObject, 0.9f);
		if (typeOFBullet == 0) {
			spriteBow.SetSprite (nameSprite [(int)GameManager.typeWeapon]);
		}
		if (typeOFBullet == 14) {
			anim = GetComponent<tk2dSpriteAnimator> ();
			// Type 14's collider is switched on from HandleAnimationEvent, so it can only hit once
			// its clip raises an event.
			anim.AnimationEventTriggered += HandleAnimationEvent;
		}
	}


	private void OnTriggerEnter2D (Collider2D other)
	{
		// Negative types also fall into this first branch, and only types 30 and up reach the
		// final else.
		if (typeOFBullet < 10) {
			if (other.gameObject.tag == "Enemy") {
				// The second Hit_Player argument differs by type. Only types 0 and 4 are destroyed
				// on an enemy hit; the others pass through.
				switch (typeOFBullet) {
				case 0:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 1);
					Destroy (gameObject);
					break;
					
				case 1:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 2);
					break;
					
				case 2:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 3);
					break;
					
				case 3:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 2);
					break;
					
				case 4:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 1);
					Destroy (gameObject);
					break;
					
				case 5:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 3);
					break;
					
				case 6:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 3);
					break;
				case 7:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 2);
					break;
				case 8:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 3);
					break;
				case 9:
					other.gameObject.GetComponent<EnemyController> ().Hit_Player (damage, 2);
					break;
				}
			} else if (other.gameObject.tag == "Boss") {
				// Bosses always receive 2 as the second argument whatever the type.
				other.gameObject.GetComponent<BossController> ().Hit_Player (damage, 2);
				switch (typeOFBullet) {
				case 0:
					Destroy (gameObject);
					break;
					
				case 4:
					Destroy (gameObject);
					break;
				}
			} else if (other.gameObject.tag == "PlayerPVP" && other.gameObject != _ower) {
				// Unity defers Destroy to the end of the frame, so the damage call below still
				// runs after it.
				if (typeOFBullet == 0 || typeOFBullet == 4) {
					Destroy (gameObject);
				}
				other.gameObject.GetComponent<PlayerPVP> ().get_HitPlayerPVP (damage, targetShoot);
			} else if (other.gameObject.tag == "PlayerEnemyPVP" && other.gameObject != _ower) {
				if (typeOFBullet == 0 || typeOFBullet == 4) {
					Destroy (gameObject);
				}
				other.gameObject.GetComponent<EnemyPVP> ().Hit_Player (damage, 1);
			}
		} else if (typeOFBullet >= 10 && typeOFBullet < 30) {
			if (other.gameObject.tag == "Player" && other.gameObject != _ower) {
				// This is a separate if, and 10 matches nothing in the chain below, so it hits
				// once and is destroyed.
				if (typeOFBullet == 10) {
					Instantiate (effOFBulletWitch, other.gameObject.transform.position + new Vector3 (0, 1.5f, 0), Quaternion.identity);
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, false);
					Destroy (gameObject);
				}

				// Types 11, 12, 13, 15 and 20 are destroyed on hit, while 14 and 21 to 24 pierce.
				// Types 16 to 19 and 25 to 29 fall through with no effect.
				if (typeOFBullet == 11) {
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, false);
					Destroy (gameObject);
				} else if (typeOFBullet == 12) {
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, false);
					Destroy (gameObject);
				} else if (typeOFBullet == 13) {
					Instantiate (effOFBulletSatan, other.gameObject.transform.position + new Vector3 (0, 0.7f, 0), Quaternion.identity);
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, false);
					Destroy (gameObject);
				} else if (typeOFBullet == 14) {
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, false);
				} else if (typeOFBullet == 15) {
					Instantiate (effOFBulletSatan, other.gameObject.transform.position + new Vector3 (0, 0.7f, 0), Quaternion.identity);
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, false);
					Destroy (gameObject);
				} else if (typeOFBullet == 20) {
					// The third argument is true for types 20 to 24 and false for 10 to 15.
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, true);
					Destroy (gameObject);
				} else if (typeOFBullet == 21) {
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, true);
				} else if (typeOFBullet == 22) {
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, true);
				} else if (typeOFBullet == 23) {
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, true);
				} else if (typeOFBullet == 24) {
					other.gameObject.GetComponent<PlayerController> ().get_HitEnemy (damage, targetShoot, true);
				}
			}
		} else if (other.gameObject.tag == "Player" && other.gameObject != _ower) {
			// Only 30 and 34 are destroyed here; other types at 30 or above keep going after the
			// hit.
			if (typeOFBullet == 30 || typeOFBullet == 34) {
				Destroy (gameObject);
			}
			other.gameObject.GetComponent<PlayerPVPOffline> ().get_HitPlayerPVP (damage, targetShoot);
		}
	}

	private void HandleAnimationEvent (tk2dSpriteAnimator animator, 
                                  tk2dSpriteAnimationClip clip, int frameNo)
	{
		// This enables the collider on any event from the "EffOFTree" clip, and it stays enabled
		// until the projectile is destroyed.
		if (clip.name == "EffOFTree") {
			GetComponent<Collider2D> ().enabled = true;
		}
	}
}
