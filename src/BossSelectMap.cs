/*
 * Locks or unlocks the fifteen boss slots from stage progress: a slot is open, active and
 * clickable when its index is below key_stage / 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossSelectMap : MonoBehaviour {

	int map;
	public GameObject[] daoBoss;
	public GameObject[] BoxBoss;
	public GameObject[] Boss;
	// Use this for initialization
	void Start () {
		// Integer division, e.g. key_stage 37 gives 3, opening slots 0 to 2; all three arrays need
		// at least 15 entries.
		map = (int)GameManager.key_stage / 10;
		for (int i = 0; i < 15; i++) {
			if (i < map) {
				daoBoss [i].GetComponent<tk2dSprite> ().SetSprite ("boss open");
				Boss [i].SetActive (true);
				BoxBoss [i].GetComponent <Collider> ().enabled = true;
			} else {
				daoBoss [i].GetComponent<tk2dSprite> ().SetSprite ("boss lock");
				Boss [i].SetActive (false);
				BoxBoss [i].GetComponent <Collider> ().enabled = false;
			}
		}
	}
}
