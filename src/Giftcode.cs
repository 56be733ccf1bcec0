/*
 * Redeems typed gift codes. OnclickAccept looks the lowercased input up in GameManager.codeGame
 * and checks in GameManager.BonusGiftcode that the matched index is still -1. Where the reward
 * adds items or jewels, it also checks bag space, then marks the code used and calls ReceiveBonus.
 * ReceiveBonus changes coin, gem, VIP, level or stage values in GameManager, or appends entries to
 * DataController.ItemBags and JewelBags through AddItemToList and AddJewelsToList. The counts
 * countItem and counJewel are shared between the checks and the grants. Rejected input (empty,
 * unknown, already used, or a full bag) shows an instance of the Notifice prefab.
 */
using DG.Tweening;
using UnityEngine;
using tk2dUI;
using tk2dRuntime.TileMap;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
public class Giftcode : MonoBehaviour {
	public GameObject Board;
	public tk2dTextMesh texhMeshCode;
	public tk2dUITextInput textIP;
	public GameObject Notifice;
	public GameObject systemBonusGiftCode;
	int indexCode=0;
	ItemController itemGet;

	/// <summary>
	/// Number of ItemBags entries whose isUse is 0, recounted by TinhItem; OnclickAccept compares
	/// it with 40 and 35 before item rewards.
	/// </summary>
	int countItem;

	/// <summary>
	/// Rolled by AddItemToList for each new item and then copied into that item's percentSpecial.
	/// </summary>
	int randomPercent;
	/// <summary>
	/// Number of JewelBags entries whose isUse is 0, recounted by TinhJewels; compared with 22 here
	/// and with 26 inside ReceiveBonus.
	/// </summary>
	int counJewel;
	InfoJewel Jewels;
	/// <summary>
	/// Rolled per jewel by AddJewelsToList and passed to InfoJewel.Create.
	/// </summary>
	int randomIncrease;
	/// <summary>
	/// Used only by code 8, which calls BuySuccessPet2 on it.
	/// </summary>
	public SystemPet _systemPet;
	/// <summary>
	/// The bag counts are taken when the panel opens, so the capacity checks in OnclickAccept use
	/// these values and are refreshed after item and jewel rewards.
	/// </summary>
	void OnEnable () {
		// OnclickClose resets the board to scale 0.1, so each opening replays this tween from
		// small to full size.
		Board.transform.DOScale (1f, 0.75f).SetEase (Ease.OutBack);
		TinhItem ();
		TinhJewels ();
	}
	void OnclickClose(){
		Board.transform.localScale = new Vector3 (0.1f,0.1f, 0.1f);
		gameObject.SetActive (false);
	}
	void OnclickAccept(){
		// indexCode is the index of the matched code and is used again by ReceiveBonus, so it must be set
		// before that call.
		bool matched =false;
		indexCode = 0;
		// An empty field is rejected with notice type 5, and the input is left as it was.
		if (texhMeshCode.text != string.Empty) {
			for (int i = 0; i < GameManager.codeGame.Length; i++) {
				// Only the input is lowercased, so a codeGame entry can match only if it is stored
				// in lowercase.
				if (texhMeshCode.text.ToLower() == GameManager.codeGame [i]) {
					matched =true;
					indexCode = i;
					break;
				}
			}
			if (matched == true) {
				// Adding 1 to this -1 entry in each branch below records the code as used, so
				// entering it again leads to notice type 3.
				if (GameManager.BonusGiftcode [indexCode] == -1) {
					// Codes 0, 1, 9 and 10 give only coins or gems, so they need no bag check.
					if (indexCode == 0 || indexCode == 1 || (indexCode > 8 && indexCode < 11)) {
						GameObject ObjectGiftCode = Instantiate (systemBonusGiftCode, Vector3.zero, Quaternion.identity);
						ObjectGiftCode.GetComponent<BonusGiftCode> ().typeOfBonus = indexCode;
						GameManager.BonusGiftcode [indexCode] += 1;
						ReceiveBonus ();
					} else if ((indexCode > 1 && indexCode < 4) || indexCode == 5 || indexCode == 6 || indexCode == 7 || (indexCode > 14 && indexCode < 20)) {
						if (countItem < 40) {
							GameObject ObjectGiftCode = Instantiate (systemBonusGiftCode, Vector3.zero, Quaternion.identity);
							ObjectGiftCode.GetComponent<BonusGiftCode> ().typeOfBonus = indexCode;
							GameManager.BonusGiftcode [indexCode] += 1;
							ReceiveBonus ();
						} else {
							// Unlike the other notices, no type is assigned here.
							Instantiate (Notifice, new Vector3 (0f, 0.75f, -2f), Quaternion.identity);
						}
					} else if (indexCode==8) {
						GameObject ObjectGiftCode = Instantiate (systemBonusGiftCode, Vector3.zero, Quaternion.identity);
						ObjectGiftCode.GetComponent<BonusGiftCode> ().typeOfBonus = indexCode;
						GameManager.BonusGiftcode [indexCode] += 1;
						ReceiveBonus ();
					}else if (indexCode==4) {
						// AddJewelsToList(2) adds 2 × 4 = 8 jewels, so a count of 22 or less keeps
						// the unused total at 30 or below.
						if (counJewel <=22) {
							GameObject ObjectGiftCode = Instantiate (systemBonusGiftCode, Vector3.zero, Quaternion.identity);
							ObjectGiftCode.GetComponent<BonusGiftCode> ().typeOfBonus = indexCode;
							GameManager.BonusGiftcode [indexCode] += 1;
							ReceiveBonus ();
						} else {
							Instantiate (Notifice, new Vector3 (0f, 0.75f, -2f), Quaternion.identity);
						}
					} else if (indexCode==20) {
						GameObject ObjectGiftCode = Instantiate (systemBonusGiftCode, Vector3.zero, Quaternion.identity);
						ObjectGiftCode.GetComponent<BonusGiftCode> ().typeOfBonus = indexCode;
						GameManager.BonusGiftcode [indexCode] += 1;
						ReceiveBonus ();
					} else if (indexCode>20 && indexCode<29) {
						// Codes 21 to 28 add five items each, so they need 35 or fewer free items to
						// stay within 40.
						if (countItem <= 35) {
							GameObject ObjectGiftCode = Instantiate (systemBonusGiftCode, Vector3.zero, Quaternion.identity);
							ObjectGiftCode.GetComponent<BonusGiftCode> ().typeOfBonus = indexCode;
							GameManager.BonusGiftcode [indexCode] += 1;
							ReceiveBonus ();
						} else {
							Instantiate (Notifice, new Vector3 (0f, 0.75f, -2f), Quaternion.identity);
						}
					}
					else {
						GameManager.BonusGiftcode [indexCode] += 1;
						ReceiveBonus ();
					}
				} else {
					// The entry is no longer -1, so the code was already redeemed: notice type 3.
					GameObject Notificeobject = Instantiate (Notifice,new Vector3(0f,0.75f,-2f),Quaternion.identity);
					Notificeobject.GetComponent<NotificeController> ().type = 3;
				}
			} else {
				// No codeGame entry matched: notice type 4.
				GameObject Notificeobject = Instantiate (Notifice, new Vector3(0f,0.75f,-2f), Quaternion.identity);
				Notificeobject.GetComponent<NotificeController> ().type = 4;
			}
			// Both the input component and the displayed mesh are cleared after any non-empty
			// attempt. Commit makes the tk2dTextMesh rebuild with the new text.
			textIP.Text = string.Empty;
			texhMeshCode.text = string.Empty;
			texhMeshCode.Commit ();
		} else {
			GameObject Notificeobject = Instantiate (Notifice,new Vector3(0f,0.75f,-2f),Quaternion.identity);
			Notificeobject.GetComponent<NotificeController> ().type = 5;
		}
	}
	void Onclickfanpage(){
		Application.OpenURL ("fb://facewebmodal/f?href=https://www.facebook.com/SampleStudioPage/");
	}
	/// <summary>
	/// Grants the reward for index indexCode; the case numbers must stay aligned with the order of
	/// GameManager.codeGame.
	/// </summary>
	void ReceiveBonus(){
		switch (indexCode) {
		case 0:
			GameManager.totalCoin += 50000;
			break;
		case 1:
			GameManager.totalGem += 100;
			break;
		case 2://vkquan uu viet
			// Arguments are (type, levelItem, color); every item code here uses color 4.
			AddItemToList (0,2,4);
			// Recounting right after the grant keeps countItem current for another code entered
			// while the panel stays open.
			TinhItem ();
			break;
		case 3:
			AddItemToList (5,0,4);
			TinhItem ();
			break;
		case 4://ngoc uuu viet
			AddJewelsToList (2);	
			TinhJewels ();
			break;
		case 5:
			AddItemToList (0,9,4);
			TinhItem ();
			break;
		case 6:
			AddItemToList (0,8,4);
			TinhItem ();
			break;
		case 7:
			AddItemToList (5,3,4);
			TinhItem ();
			break;
		case 8://pet che
			// The pet is granted only while its level is 0 or below; otherwise the used code gives
			// nothing.
			if (GameManager.levelPets [2] <= 0) {
				_systemPet.BuySuccessPet2 ();
			}
			break;
		case 9:
			GameManager.totalGem += 500;
			break;
		case 10:
			GameManager.totalCoin += 200000;
			break;
		case 11:
			GameManager.totalGem += 1000;
			break;
		case 12:
			GameManager.totalGem += 2000;
			break;
		case 13:
			GameManager.totalGem += 4000;
			break;
		case 14:
			GameManager.totalCoin += 800000;
			break;
		case 15:
			AddItemToList (0,3,4);
			TinhItem ();
			break;
		case 16:
			AddItemToList (0,5,4);
			TinhItem ();
			break;
		case 17:
			AddItemToList (0,7,4);
			TinhItem ();
			break;
		case 18:
			AddItemToList (5,4,4);
			TinhItem ();
			break;
		case 19:
			AddItemToList (5,5,4);
			TinhItem ();
			break;
		case 20:
			// key_VIP is read as an int, and setting it to 1 here makes any later VIP redemption
			// give nothing.
			if ((int)GameManager.key_VIP == 0) {
				GameManager.key_VIP = 1;
				// AddJewelsToList(1) adds four jewels, so 26 keeps the total at 30 or below. The
				// jewel and item parts are each skipped on their own when space is short, while
				// coins and gems are always added.
				if (counJewel <= 26) {
					AddJewelsToList (1);
				}
				if (countItem < 40) {
					AddItemToList (5, 1, 4);
				}
				GameManager.totalCoin += 50000;
				GameManager.totalGem += 100;
				TinhItem ();
				TinhJewels ();
			}
			break;
		case 21:
			AddItemToList (0,2,4);
			// The loop adds one item for each of types 1 to 4 after the type 0 item; cases 22 to
			// 28 repeat this pattern with other levels.
			for (int i = 1; i < 5; i++) {
				AddItemToList (i,3,4);
			}
			TinhItem ();
			break;
		case 22:
			AddItemToList (0,3,4);
			for (int i = 1; i < 5; i++) {
				AddItemToList (i,8,4);
			}
			TinhItem ();
			break;
		case 23:
			AddItemToList (0,4,4);
			for (int i = 1; i < 5; i++) {
				AddItemToList (i,9,4);
			}
			TinhItem ();
			break;
		case 24:
			AddItemToList (0,5,4);
			for (int i = 1; i < 5; i++) {
				AddItemToList (i,10,4);
			}
			TinhItem ();
			break;
		case 25:
			AddItemToList (0,6,4);
			for (int i = 1; i < 5; i++) {
				AddItemToList (i,11,4);
			}
			TinhItem ();
			break;
		case 26:
			AddItemToList (0,7,4);
			for (int i = 1; i < 5; i++) {
				AddItemToList (i,12,4);
			}
			TinhItem ();
			break;
		case 27:
			AddItemToList (0,8,4);
			for (int i = 1; i < 5; i++) {
				AddItemToList (i,13,4);
			}
			TinhItem ();
			break;
		case 28:
			AddItemToList (0,9,4);
			for (int i = 1; i < 5; i++) {
				AddItemToList (i,14,4);
			}
			TinhItem ();
			break;
		case 29:
			// A player already at or past the code's level keeps his level and experience.
			if ((int)GameManager.lvPlayer < 10) {
				GameManager.lvPlayer = 10;
				GameManager.expPlayer = 0;
			}
			// The scene is reloaded even when the level was not raised.
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 30:
			if ((int)GameManager.lvPlayer < 20) {
				GameManager.lvPlayer = 20;
				GameManager.expPlayer = 0;
			}
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 31:
			if ((int)GameManager.lvPlayer < 30) {
				GameManager.lvPlayer = 30;
				GameManager.expPlayer = 0;
			}
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 32:
			if ((int)GameManager.lvPlayer < 40) {
				GameManager.lvPlayer = 40;
				GameManager.expPlayer = 0;
			}
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 33:
			if ((int)GameManager.lvPlayer < 50) {
				GameManager.lvPlayer = 50;
				GameManager.expPlayer = 0;
			}
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 34:
			// A player who has unlocked further keeps his stage. Stages below the code's key_stage
			// are unlocked before the scene reload.
			if ((int)GameManager.key_stage < 10) {
				GameManager.key_stage = 10;
			}
			// CheckIDBonus runs even when key_stage was already higher, so the idBonusMap entries
			// below the code's stage are reset either way.
			CheckIDBonus (10);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 35:
			if ((int)GameManager.key_stage < 20) {
				GameManager.key_stage = 20;
			}
			CheckIDBonus (20);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 36:
			if ((int)GameManager.key_stage < 30) {
				GameManager.key_stage = 30;
			}
			CheckIDBonus (30);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 37:
			if ((int)GameManager.key_stage < 40) {
				GameManager.key_stage = 40;
			}
			CheckIDBonus (40);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 38:
			if ((int)GameManager.key_stage < 50) {
				GameManager.key_stage = 50;
			}
			CheckIDBonus (50);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 39:
			if ((int)GameManager.key_stage < 60) {
				GameManager.key_stage = 60;
			}
			CheckIDBonus (60);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 40:
			if ((int)GameManager.key_stage < 70) {
				GameManager.key_stage = 70;
			}
			CheckIDBonus (70);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 41:
			if ((int)GameManager.key_stage < 80) {
				GameManager.key_stage = 80;
			}
			CheckIDBonus (80);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 42:
			if ((int)GameManager.key_stage < 90) {
				GameManager.key_stage = 90;
			}
			CheckIDBonus (90);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 43:
			if ((int)GameManager.key_stage < 100) {
				GameManager.key_stage = 100;
			}
			CheckIDBonus (100);
			SceneManager.LoadScene ("LoadingShop");
			break;
		case 44:
			GameManager.totalGem += 6000;
			break;
		case 45:
			// Same pattern as codes 29 to 33, with level 60.
			if ((int)GameManager.lvPlayer < 60) {
				GameManager.lvPlayer = 60;
				GameManager.expPlayer = 0;
			}
			SceneManager.LoadScene ("LoadingShop");
			break;
		}
	}
	/// <summary>
	/// Sets GameManager.idBonusMap[0] through [keyS - 1] to 0; for keyS 10 that is indexes 0 to 9.
	/// Entries from keyS upward are untouched, and the array must hold at least keyS entries.
	/// </summary>
	void CheckIDBonus(int keyS){
		for (int i = 0; i < keyS; i++) {
			if (i < keyS) {
				GameManager.idBonusMap [i] = 0;
			} else {
				GameManager.idBonusMap [i] = -1;
			}
		}
	}
	/// <summary>
	/// Appends one new item of the given type, level and color to DataController.ItemBags.
	/// GameManager.CountList is increased first and passed as the first argument to
	/// ItemController.Create. The special and jewel-slot values are rolled onto the data from
	/// GetInfoItemBytype before those fields go to Info.Create.
	/// </summary>
	public void AddItemToList(int type,int levelItem,int color){//id vk,lvweg,kl
		GameManager.CountList += 1;
		// Random.Range with int bounds excludes the upper bound, so each of these is 0 or 1.
		int randomJewel1 = Random.Range (0,2);
		int randomJewel2 = Random.Range (0,2);
		int randomJewel3 = Random.Range (0,2);
		itemGet = DataController.GetInfoItemBytype (type,levelItem,color);
		int Bai;
		// Type 0 rolls a special from 0 to 7 and other types from 0 to 6, so special 7 only occurs
		// on type 0.
		if (type ==0) {
			Bai = Random.Range (0,8);
		} else {
			Bai = Random.Range (0,7);
		}
		itemGet.Information.numberSpecial = Bai;
		// Each special has its own percentage range, upper bound excluded: for example special 0
		// gives 3 to 8, special 4 gives 20 to 25 and special 6 gives 10 to 20.
		switch(Bai){
		case 0:
			randomPercent = Random.Range (3, 9);
			break;
		case 1:
			randomPercent = Random.Range (5, 11);
			break;
		case 2:
			randomPercent = Random.Range (2, 7);
			break;
		case 3:
			randomPercent = Random.Range (5, 11);
			break;
		case 4:
			randomPercent = Random.Range (20, 26);
			break;
		case 5:
			randomPercent = Random.Range (10, 16);
			break;
		case 6:
			randomPercent = Random.Range (10, 21);
			break;
		case 7:
			randomPercent = Random.Range (1, 5);
			break;
		}
		itemGet.Information.percentSpecial = randomPercent;
		// Types 0 and 3 draw each jewel slot type from 1 or 3, and types 1, 2 and 4 draw from 0 or
		// 2. Any other type, such as 5, keeps the slot types that GetInfoItemBytype returned.
		switch (type) {
		case 0:
			if (randomJewel1 == 0) {
				itemGet.Information.typejewel1 = 1;
			} else {
				itemGet.Information.typejewel1 = 3;
			}
			if (randomJewel2 == 0) {
				itemGet.Information.typejewel2 = 1;
			} else {
				itemGet.Information.typejewel2 = 3;
			}
			if (randomJewel3 == 0) {
				itemGet.Information.typejewel3 = 1;
			} else {
				itemGet.Information.typejewel3 = 3;
			}
			break;
		case 1://mu
			if (randomJewel1 == 0) {
				itemGet.Information.typejewel1 = 0;
			} else if (randomJewel1 == 1) {
				itemGet.Information.typejewel1 = 2;
			}
			if (randomJewel2 == 0) {
				itemGet.Information.typejewel2 = 0;
			} else if (randomJewel2 == 1) {
				itemGet.Information.typejewel2 = 2;
			}
			if (randomJewel3 == 0) {
				itemGet.Information.typejewel3 = 0;
			} else if (randomJewel3 == 1) {
				itemGet.Information.typejewel3 = 2;
			}
			break;
		case 2://ao
			if (randomJewel1 == 0) {
				itemGet.Information.typejewel1 = 0;
			} else if (randomJewel1 == 1) {
				itemGet.Information.typejewel1 = 2;
			}
			if (randomJewel2 == 0) {
				itemGet.Information.typejewel2 = 0;
			} else if (randomJewel2 == 1) {
				itemGet.Information.typejewel2 = 2;
			}
			if (randomJewel3 == 0) {
				itemGet.Information.typejewel3 = 0;
			} else if (randomJewel3 == 1) {
				itemGet.Information.typejewel3 = 2;
			}
			break;
		case 3://gang
			if (randomJewel1 == 0) {
				itemGet.Information.typejewel1 = 1;
			} else {
				itemGet.Information.typejewel1 = 3;
			}
			if (randomJewel2 == 0) {
				itemGet.Information.typejewel2 = 1;
			} else {
				itemGet.Information.typejewel2 = 3;
			}
			if (randomJewel3 == 0) {
				itemGet.Information.typejewel3 = 1;
			} else {
				itemGet.Information.typejewel3 = 3;
			}
			break;
		case 4://quan
			if (randomJewel1 == 0) {
				itemGet.Information.typejewel1 = 0;
			} else if (randomJewel1 == 1) {
				itemGet.Information.typejewel1 = 2;
			}
			if (randomJewel2 == 0) {
				itemGet.Information.typejewel2 = 0;
			} else if (randomJewel2 == 1) {
				itemGet.Information.typejewel2 = 2;
			}
			if (randomJewel3 == 0) {
				itemGet.Information.typejewel3 = 0;
			} else if (randomJewel3 == 1) {
				itemGet.Information.typejewel3 = 2;
			}
			break;
		}
		Info info = Info.Create (itemGet.Information.color,itemGet.Information.levelUpgrade,itemGet.Information.hp,itemGet.Information.attack,
			itemGet.Information.armor,itemGet.Information.crit,itemGet.Information.coinCost,itemGet.Information.priceSell,itemGet.Information.levelWear,
			itemGet.Information.priceUpgrade,itemGet.Information.priceBuy, itemGet.Information.name,itemGet.Information.jewel1,itemGet.Information.jewel2,itemGet.Information.jewel3,
			itemGet.Information.typejewel1,itemGet.Information.typejewel2,itemGet.Information.typejewel3,itemGet.Information.numberSpecial,itemGet.Information.percentSpecial,
			itemGet.Information.Increase1,itemGet.Information.Increase2,itemGet.Information.Increase3);
		// The bag index passed is ItemBags.Count read before the Add, which is the position the
		// new entry takes in the list.
		DataController.ItemBags.Add (ItemController.Create(GameManager.CountList,levelItem,type,info,0,DataController.ItemBags.Count,0,0,itemGet.Information.hp,itemGet.Information.attack,itemGet.Information.armor));
	}
	/// <summary>
	/// Counts bag items whose isUse is 0; for example, 42 items with 3 marked in use give 39, which
	/// still passes the &lt; 40 check.
	/// </summary>
	void TinhItem(){
		countItem = 0;
		for (int i = 0; i < DataController.ItemBags.Count; i++) {
			if (DataController.ItemBags [i].isUse == 0) {
				countItem += 1;
			}
		}
	}
	/// <summary>
	/// Counts jewels whose isUse is 0, the value that the 22 and 26 checks use.
	/// </summary>
	void TinhJewels(){
		counJewel = 0;
		for (int i = 0; i < DataController.JewelBags.Count; i++) {
			if (DataController.JewelBags [i].isUse == 0) {
				counJewel += 1;
			}
		}
	}
	/// <summary>
	/// Adds loop × 4 jewels, one of each type 0 to 3 per round, so loop 2 adds eight. Each jewel
	/// gets a fresh CountListJewels value and its position in JewelBags. Its increase is rolled
	/// from its type's range, upper bound excluded: 5 to 7 for types 0 and 2, 3 to 6 for type 1,
	/// and 1 or 2 for type 3.
	/// </summary>
	void AddJewelsToList(int loop ){
		for (int j = 0; j < loop; j++) {
			for (int i = 0; i < 4; i++) {
				if (i == 0) {
					randomIncrease = Random.Range (5,8);
				} else if (i == 1) {
					randomIncrease = Random.Range (3,7);
				} else if (i == 2) {
					randomIncrease = Random.Range (5,8);
				} else if (i == 3) {
					randomIncrease = Random.Range (1,3);
				}
				GameManager.CountListJewels += 1;
				Jewels = DataController.GetInfoJewelBytype (i);
				// priceSell and nameJewel come from the type's template returned by
				// GetInfoJewelBytype.
				DataController.JewelBags.Add (InfoJewel.Create (GameManager.CountListJewels,i,0,randomIncrease,Jewels.priceSell, Jewels.nameJewel,DataController.JewelBags.Count,1));
			}
		}
	}
}
