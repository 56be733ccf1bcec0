/*
 * Runs a step-by-step guided tutorial through a tappable pointer, where GameManager.Tutorial is
 * the stage and TutorialNoSave the step within it. Start caches, by tag, the scene objects the
 * current state will need; each tap then updates the state and forwards the click to that object,
 * such as the shop, stage, player or item dialogs. Some taps destroy the pointer, leaving the next
 * step to a new pointer instance whose Start sees the new state. Combat taps disable the pointer
 * collider for 1.25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour
{
	/// <summary>
	/// Prefab spawned by OnclickTruot at this pointer's position.
	/// </summary>
	public GameObject BG_Tutorial;
	private GameObject ShopCon;
	private GameObject bg;
	private GameObject stage;
	private GameObject player;
	private GameObject Instance;
	private GameObject Info;
	private GameObject ItemNotUse;
	private GameObject ItemUpgrade;
	private GameObject systemUpgrade;
	private GameObject Ren;
	/// <summary>
	/// Turned off on combat taps and back on by OnBox.
	/// </summary>
	public BoxCollider _box;

	void Start()
	{
		// Each lookup feeds the matching click branch below, so the tagged object must exist when
		// this pointer starts.
		if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 0) {
			ShopCon = GameObject.FindGameObjectWithTag ("Shop");
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 1) {
			stage = GameObject.FindGameObjectWithTag ("stage");
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 2) {
			player = GameObject.FindGameObjectWithTag ("Player");
		} else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 10) {
			Instance = GameObject.FindGameObjectWithTag ("InstanceEnemy");
		} else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 0) {
			ShopCon = GameObject.FindGameObjectWithTag ("Shop");
			Info = GameObject.FindGameObjectWithTag ("Info");
		} else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 0) {
			ShopCon = GameObject.FindGameObjectWithTag ("Shop");
		} else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 0) {
			ShopCon = GameObject.FindGameObjectWithTag ("Shop");
		} else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave > 0) {
			systemUpgrade = GameObject.FindGameObjectWithTag ("BoxItem");
			ShopCon = GameObject.FindGameObjectWithTag ("Shop");
		} else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 1) {
			stage = GameObject.FindGameObjectWithTag ("stage");
		}
	}

	void Update()
	{

	}
	void OnclickTruot()
	{
		// The background goes to z -2 at this pointer's x and y; in stage 0 step 1 it starts at
		// 0.2 scale.
		bg = Instantiate (BG_Tutorial);
		bg.transform.position = new Vector3 (transform.position.x, transform.position.y, -2f);
		if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 1) {
			bg.transform.localScale = new Vector3 (0.2f, 0.2f, 0f);
		}
	}
	/// <summary>
	/// Branches match stage and step; the counters are changed before the forwarded call, so
	/// anything it triggers reads the advanced state.
	/// </summary>
	void OnclickhandTutorial()
	{
		if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 0) {
			// Stage 0 step 0 becomes step 1 and starts play from the shop; step 1 enters the stage
			// without moving the counter.
			GameManager.TutorialNoSave++;
			ShopCon.GetComponent <ShopController> ().OnclickPlay ();
			Destroy (gameObject);
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 1) {
			stage.GetComponent <StageController> ().OnclickStage ();
			Destroy (gameObject);
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 2) {
			// Combat trace: step 2 attack becomes 3, step 4 skill becomes 5, step 6 jump jumps to
			// 10; taps at steps 3 and 5 do nothing.
			_box.enabled = false;
			GameManager.TutorialNoSave++;
			// OnBox re-enables the collider after 1.25 seconds.
			StartCoroutine ("OnBox");
			player.GetComponent <PlayerController> ().OnclickAttack ();
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 3) {
			
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 4) {
			_box.enabled = false;
			GameManager.TutorialNoSave++;
			StartCoroutine ("OnBox");
			player.GetComponent <PlayerController> ().OnclickSkill1 ();
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 5) {
			
		} else if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 6) {
			// Step 10 is the value stage 1 expects for the after-win menu tap.
			GameManager.TutorialNoSave = 10;
			player.GetComponent <PlayerController> ().OnclickJump ();
			Destroy (gameObject);
		} else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 10) {
			// Stage 1 walk: 10 goes to 0 back at the menu, 0 to 1 opens the bag, 1 to 2 selects
			// the item, 2 equips and enters stage 2 at step 10.
			GameManager.TutorialNoSave = 0;
			Instance.GetComponent <InstanceEnemyController> ().OnclickMenu ();
		} else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 0) {
			GameManager.TutorialNoSave++;
			ShopCon.GetComponent <ShopController> ().OnClickBag ();
			// Found right after the bag opens and used by the next tap at step 1.
			ItemNotUse = GameObject.FindGameObjectWithTag ("ItemNotUse");
		} else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 1) {
			GameManager.TutorialNoSave ++;
			ItemNotUse.GetComponent <InfoItemController> ().OnclickItem ();
		} else if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 2) {
			GameManager.TutorialNoSave = 10;
			GameManager.Tutorial ++;
			Info.GetComponent <DialogInfomationItem> ().OnclickEquip ();
		} else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 10) {
			// Stage 2: 10 to 0 closes the bag, 0 to 1 opens upgrade, 1 to 2 picks the item, 2 to 3
			// presses Ren's button; taps at step 3 do nothing.
			GameManager.TutorialNoSave = 0;
			ShopCon.GetComponent <ShopController> ().OnclickCloseBag ();
		} else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 0) {
			GameManager.TutorialNoSave ++;
			ShopCon.GetComponent <ShopController> ().OnclickUpgrade ();
			ItemUpgrade = GameObject.FindGameObjectWithTag ("ItemUpgrade");
		} else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 1) {
			GameManager.TutorialNoSave ++;
			ItemUpgrade.GetComponent <ItemUpgradeAndCraft> ().OnclickItem ();
			// Found after the item is selected; the step 2 tap uses it.
			Ren = GameObject.FindGameObjectWithTag ("Ren");
		} else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 2) {
			GameManager.TutorialNoSave ++;
			Ren.GetComponent <Ren> ().OnclickBtn ();
		} else if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 3) {
			
		} else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 0) {
			// Craft opens from step 0 or step 10; both land on step 1 with ItemUpgrade looked up
			// afresh.
			GameManager.TutorialNoSave ++;
			ShopCon.GetComponent <ShopController> ().OnclickCraft ();
			ItemUpgrade = GameObject.FindGameObjectWithTag ("ItemUpgrade");
		} else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 10) {
			GameManager.TutorialNoSave = 1;
			ShopCon.GetComponent <ShopController> ().OnclickCraft ();
			ItemUpgrade = GameObject.FindGameObjectWithTag ("ItemUpgrade");
		} else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 1) {
			GameManager.TutorialNoSave ++;
			// Step 1 becomes 2: spawns the move hint, selects the item and removes this pointer.
			ShopCon.GetComponent <ShopController> ().InstanceHandTutoMove ();
			ItemUpgrade.GetComponent <ItemUpgradeAndCraft> ().OnclickItem ();
			Destroy (gameObject);
		} else if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 2) {
			// Step 2 moves to stage 4 step 10 and crafts through the BoxItem panel.
			GameManager.TutorialNoSave = 10;
			GameManager.Tutorial ++;
			systemUpgrade.GetComponent <SystemUpgradeController> ().Craft ();
		} else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 10) {
			GameManager.TutorialNoSave = 0;
			ShopCon.GetComponent <ShopController> ().OnclickCloseUpgrade ();
		} else if (GameManager.Tutorial == 4 && GameManager.TutorialNoSave == 0) {
			GameManager.TutorialNoSave ++;
			GameManager.Tutorial ++;
			ShopCon.GetComponent <ShopController> ().OnclickPlay ();
			Destroy (gameObject);
		}
	}
	/// <summary>
	/// If the pointer is destroyed within the 1.25 seconds, the coroutine stops with it and the
	/// collider stays off.
	/// </summary>
	IEnumerator OnBox()
	{
		yield return new WaitForSeconds (1.25f);
		_box.enabled = true;
	}
}
