/*
 * Shows an item's details in a dialog and handles the equip, unequip and sell buttons. GetInfo
 * loads a bag item by ID, including its jewels and special bonus. GetInfoItemShop loads a shop
 * preview by type, level and color, and hides the jewel, sell and special sections. Both copy the
 * item's values into fields first, then call SetImage, SetText and CheckTextSet, which read only
 * those fields. The button handlers change GameManager, DataController and systemBag state, then
 * call OnTap to park the dialog off-screen rather than destroy it.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;

public class DialogInfomationItem : MonoBehaviour
{
	/// <summary>
	/// Chosen by the caller before a Get call: 0 shows the sell price and BtnItemNotUse, 1 shows
	/// the sell price and BtnItemUse, 2 hides both buttons and leaves the price text as it was.
	/// </summary>
	public int typeofTable;

	public int ItemID;

	public int levelID;

	public int typeOfItem;

	public int colorItem;

	public float hp;

	public int attack;

	public int armor;

	public float crit;

	public int priceSell;

	public int levelWear;

	private string itemName;

	public int levelUpgrade;

	public int typeOfWp;

	private int jewel1;

	private int jewel2;

	private int jewel3;

	/// <summary>
	/// Index into SpecialName or SpecialNameVN (0 to 7), while numberPercent is the percent shown
	/// beside it.
	/// </summary>
	private int numeberSpecial;

	private int numberPercent;

	/// <summary>
	/// Each typejewel value indexes nameBorder, IncreaseL, IncreaseLVN (0 to 3) and
	/// GameManager.nameJewel.
	/// </summary>
	private int typejewel1;

	private int typejewel2;

	private int typejewel3;

	private int Increasejewel1;

	private int Increasejewel2;

	private int Increasejewel3;

	/// <summary>
	/// Indexed by colorItem (0 to 4) to pick the upgrade badge sprite.
	/// </summary>
	private string[] colorBg_Upgrade = new string[5]
	{
		"white",
		"green",
		"blue",
		"yellow",
		"purple"
	};

	private string[] nameBorder = new string[4] { "HpBo", "AtkBo", "DefBo", "CritBo" };

	private string[] IncreaseL = new string[4] { "Health", "Damage", "Armor", "Crit" };

	private string[] IncreaseLVN = new string[4] { "Máu", "Sát thương", "Giáp", "Chí mạng" };

	/// <summary>
	/// Index 2 is Crit and 3 is Armor here, the reverse of IncreaseL's order.
	/// </summary>
	private string[] SpecialName = new string[8] { "Health", "Damage", "Crit", "Armor", "Return damage", "Coin drop", "EXP", "Lifesteal" };

	private string[] SpecialNameVN = new string[8] { "Máu", "Sát thương", "Chí mạng", "Giáp", "Phản đòn", "Vàng", "Kinh nghiệm", "Hút Máu" };

	public GameObject[] boxJewels;

	public GameObject[] Boxskill;

	public GameObject[] LockSKill;

	public tk2dSprite spriteItem;

	public tk2dSprite spriteLight;

	public tk2dSprite spriteBorderBox;

	public tk2dSprite spriteBgBox;

	private ItemController Items;

	public SystemBagController systemBag;

	public GameObject IconItem;

	/// <summary>
	/// Index of the shown item in DataController.ItemBags, which OnclickEquip uses to set isUse.
	/// </summary>
	public int numberinList;

	/// <summary>
	/// Hold the ID and type of the item already worn in this slot while OnclickEquip swaps it back
	/// into the bag.
	/// </summary>
	private int IDinUse;

	private int typeInUse;

	/// <summary>
	/// Indexed by typeOfItem, so valid item types are 0 to 5.
	/// </summary>
	private string[] nametype = new string[6] { "Weapon", "Head", "Armor", "Gloves", "Shoes", "Wings" };

	private string[] nametypeVN = new string[6] { "Vũ khí", "Đầu", "Áo giáp", "Găng tay", "Giày", "Cánh" };

	public tk2dTextMesh[] textMeshInfo;

	public tk2dTextMesh[] textMeshSet;

	public tk2dTextMesh[] textMeshJewel;

	public GameObject[] JewelText;

	private int countSet;

	/// <summary>
	/// Selects how checkSetItem counts worn set pieces: 0 counts every matching slot, 1 leaves out
	/// the piece worn in this item's own slot.
	/// </summary>
	public int typeClick;

	public GameObject systemSet;

	/// <summary>
	/// Count of bag items with isUse 0, refreshed only in GetInfo, and OnclickUnEquip refuses at 40
	/// or more.
	/// </summary>
	private int countItem;

	public GameObject Notifice;

	public GameObject EffPurple;

	public GameObject EffYellow;

	public tk2dSprite spriteBG_Upgrade;

	public GameObject Bg_Upgrade;

	public GameObject BtnItemNotUse;

	public GameObject BtnItemUse;

	public GameObject systemSkill;

	public GameObject systemJewels;

	public tk2dTextMesh Line2;

	public tk2dTextMesh textMeshLevelUpgrade;

	public tk2dTextMesh textMeshSpecial;

	public GameObject systemSpecial;

	public GameObject jewel;

	public GameObject ShopCon;

	public GameObject noti;

	public GameObject coinSell;

	public GameObject _systemJewel;

	public void GetInfo(int id)
	{
		// Every field must be filled before the render calls below, because they read fields and
		// not Items. The three sections are switched back on because GetInfoItemShop hides them.
		Items = DataController.GetListItemByID(id);
		ItemID = Items.ItemID;
		levelID = Items.levelID;
		typeOfItem = Items.typeOfItem;
		colorItem = Items.Information.color;
		hp = Items.Information.hp;
		attack = Items.Information.attack;
		armor = Items.Information.armor;
		crit = Items.Information.crit;
		priceSell = Items.Information.priceSell;
		levelWear = Items.Information.levelWear;
		itemName = Items.Information.name;
		typeOfWp = Items.typesOfWeapon;
		levelUpgrade = Items.Information.levelUpgrade;
		jewel1 = Items.Information.jewel1;
		jewel2 = Items.Information.jewel2;
		jewel3 = Items.Information.jewel3;
		typejewel1 = Items.Information.typejewel1;
		typejewel2 = Items.Information.typejewel2;
		typejewel3 = Items.Information.typejewel3;
		Increasejewel1 = Items.Information.Increase1;
		Increasejewel2 = Items.Information.Increase2;
		Increasejewel3 = Items.Information.Increase3;
		numeberSpecial = Items.Information.numberSpecial;
		numberPercent = Items.Information.percentSpecial;
		systemJewels.SetActive(true);
		coinSell.SetActive(true);
		systemSpecial.SetActive(true);
		SetImage();
		SetText();
		SetJewel();
		CheckTextSet();
		checkSetItem();
		CheckTextSpecial();
		countItemNotUse();
	}

	/// <summary>
	/// ItemID, the jewel fields, the special fields and countItem are not touched here, so they
	/// keep the values from the last GetInfo. SetJewel, checkSetItem and CheckTextSpecial are
	/// skipped, and their sections are hidden instead.
	/// </summary>
	public void GetInfoItemShop(int type, int level, int color)
	{
		Items = DataController.GetInfoItemBytype(type, level, color);
		levelID = level;
		typeOfItem = type;
		colorItem = color;
		hp = Items.Information.hp;
		attack = Items.Information.attack;
		armor = Items.Information.armor;
		crit = Items.Information.crit;
		priceSell = Items.Information.priceSell;
		levelWear = Items.Information.levelWear;
		itemName = Items.Information.name;
		typeOfWp = Items.typesOfWeapon;
		levelUpgrade = Items.Information.levelUpgrade;
		systemJewels.SetActive(false);
		coinSell.SetActive(false);
		systemSpecial.SetActive(false);
		SetImage();
		SetText();
		CheckTextSet();
	}

	private void countItemNotUse()
	{
		countItem = 0;
		for (int i = 0; i < DataController.ItemBags.Count; i++)
		{
			if (DataController.ItemBags[i].isUse == 0)
			{
				countItem++;
			}
		}
	}

	private void SetJewel()
	{
		// Removes the jewel icon from the previous call so icons do not pile up when the dialog is
		// reused. Only the first child of each box is destroyed.
		for (int i = 0; i < 3; i++)
		{
			if (boxJewels[i].transform.childCount > 0)
			{
				Object.Destroy(boxJewels[i].transform.GetChild(0).gameObject);
			}
		}
		// The border sprite is set even for an empty socket, because the jewel type alone decides
		// the frame.
		boxJewels[0].GetComponent<tk2dSprite>().SetSprite(nameBorder[typejewel1]);
		boxJewels[1].GetComponent<tk2dSprite>().SetSprite(nameBorder[typejewel2]);
		boxJewels[2].GetComponent<tk2dSprite>().SetSprite(nameBorder[typejewel3]);
		// A jewel value of 0 means an empty socket: no icon is made and its text is hidden. For
		// example, Increasejewel1 5 with typejewel1 1 gives "+5% Damage".
		if (jewel1 != 0)
		{
			GameObject jewelIcon = Object.Instantiate(jewel, boxJewels[0].transform.position, Quaternion.identity);
			jewelIcon.GetComponent<tk2dSprite>().SetSprite(GameManager.nameJewel[typejewel1][0]);
			// Parenting the icon to the box is what lets the next SetJewel find and destroy it.
			jewelIcon.transform.parent = boxJewels[0].transform;
			JewelText[0].SetActive(true);
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				textMeshJewel[0].text = "+" + Increasejewel1 + "% " + IncreaseLVN[typejewel1];
			}
			else
			{
				textMeshJewel[0].text = "+" + Increasejewel1 + "% " + IncreaseL[typejewel1];
			}
			textMeshJewel[0].Commit();
		}
		else
		{
			JewelText[0].SetActive(false);
		}
		if (jewel2 != 0)
		{
			GameObject jewelIcon = Object.Instantiate(jewel, boxJewels[1].transform.position, Quaternion.identity);
			jewelIcon.GetComponent<tk2dSprite>().SetSprite(GameManager.nameJewel[typejewel2][0]);
			jewelIcon.transform.parent = boxJewels[1].transform;
			JewelText[1].SetActive(true);
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				textMeshJewel[1].text = "+" + Increasejewel2 + "% " + IncreaseLVN[typejewel2];
			}
			else
			{
				textMeshJewel[1].text = "+" + Increasejewel2 + "% " + IncreaseL[typejewel2];
			}
			textMeshJewel[1].Commit();
		}
		else
		{
			JewelText[1].SetActive(false);
		}
		if (jewel3 != 0)
		{
			GameObject jewelIcon = Object.Instantiate(jewel, boxJewels[2].transform.position, Quaternion.identity);
			jewelIcon.GetComponent<tk2dSprite>().SetSprite(GameManager.nameJewel[typejewel3][0]);
			jewelIcon.transform.parent = boxJewels[2].transform;
			JewelText[2].SetActive(true);
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				textMeshJewel[2].text = "+" + Increasejewel3 + "% " + IncreaseLVN[typejewel3];
			}
			else
			{
				textMeshJewel[2].text = "+" + Increasejewel3 + "% " + IncreaseL[typejewel3];
			}
			textMeshJewel[2].Commit();
		}
		else
		{
			JewelText[2].SetActive(false);
		}
	}

	private void SetText()
	{
		textMeshInfo[0].text = hp.ToString();
		textMeshInfo[0].Commit();
		textMeshInfo[1].text = attack.ToString();
		textMeshInfo[1].Commit();
		textMeshInfo[2].text = armor.ToString();
		textMeshInfo[2].Commit();
		textMeshInfo[3].text = crit.ToString();
		textMeshInfo[3].Commit();
		switch (typeofTable)
		{
		case 0:
			textMeshInfo[4].text = priceSell.ToString();
			textMeshInfo[4].Commit();
			BtnItemNotUse.SetActive(true);
			BtnItemUse.SetActive(false);
			break;
		case 1:
			textMeshInfo[4].text = priceSell.ToString();
			textMeshInfo[4].Commit();
			BtnItemNotUse.SetActive(false);
			BtnItemUse.SetActive(true);
			break;
		case 2:
			BtnItemNotUse.SetActive(false);
			BtnItemUse.SetActive(false);
			break;
		}
		textMeshInfo[5].text = levelWear.ToString();
		textMeshInfo[5].Commit();
		// Turns the wear level red when the player is below it, and white otherwise.
		if (GameManager.lvPlayer < levelWear)
		{
			textMeshInfo[5].color = new Color(1f, 0f, 0f, 1f);
		}
		else
		{
			textMeshInfo[5].color = new Color(1f, 1f, 1f, 1f);
		}
		// Weapons take their display name from GameManager.nameWpShop by levelID and weapon type,
		// while other types use the stored item name.
		if (typeOfItem == 0)
		{
			textMeshInfo[6].text = GameManager.nameWpShop[levelID][typeOfWp];
			textMeshInfo[6].Commit();
		}
		else
		{
			textMeshInfo[6].text = itemName;
			textMeshInfo[6].Commit();
		}
		// Wings (type 5) hide the jewel section.
		if (typeOfItem == 5)
		{
			_systemJewel.SetActive(false);
		}
		else
		{
			_systemJewel.SetActive(true);
		}
		// The name is tinted with the same colorLight entry as spriteLight in SetImage.
		textMeshInfo[6].color = GameManager.colorLight[colorItem];
		if (Application.systemLanguage == SystemLanguage.Vietnamese)
		{
			textMeshInfo[7].text = nametypeVN[typeOfItem];
		}
		else
		{
			textMeshInfo[7].text = nametype[typeOfItem];
		}
		textMeshInfo[7].Commit();
	}

	public void SetImage()
	{
		// Color 3 shows the yellow effect and 4 the purple one, while every other color shows
		// neither.
		if (colorItem == 3)
		{
			EffYellow.SetActive(true);
			EffPurple.SetActive(false);
		}
		else if (colorItem == 4)
		{
			EffPurple.SetActive(true);
			EffYellow.SetActive(false);
		}
		else
		{
			EffYellow.SetActive(false);
			EffPurple.SetActive(false);
		}
		// Both sprites get the same image; spriteLight is then tinted by colorItem to act as a
		// glow.
		switch (typeOfItem)
		{
		case 0:
			spriteItem.SetSprite(GameManager.nameWeapon[levelID][typeOfWp]);
			spriteLight.SetSprite(GameManager.nameWeapon[levelID][typeOfWp]);
			break;
		case 1:
			spriteItem.SetSprite(GameManager.namespriteHead[levelID]);
			spriteLight.SetSprite(GameManager.namespriteHead[levelID]);
			break;
		case 2:
			spriteItem.SetSprite(GameManager.namespriteArmor[levelID]);
			spriteLight.SetSprite(GameManager.namespriteArmor[levelID]);
			break;
		case 3:
			spriteItem.SetSprite(GameManager.namespriteGlove[levelID]);
			spriteLight.SetSprite(GameManager.namespriteGlove[levelID]);
			break;
		case 4:
			spriteItem.SetSprite(GameManager.namespriteLeg[levelID]);
			spriteLight.SetSprite(GameManager.namespriteLeg[levelID]);
			break;
		case 5:
			spriteItem.SetSprite(GameManager.namespriteWing[levelID]);
			spriteLight.SetSprite(GameManager.namespriteWing[levelID]);
			break;
		}
		spriteLight.color = GameManager.colorLight[colorItem];
		spriteBorderBox.SetSprite(GameManager.nameBorderBox[colorItem]);
		spriteBgBox.SetSprite(GameManager.nameBgBox[colorItem]);
		// Shows a badge only for upgraded items. For example, levelUpgrade 3 shows "+3" on
		// colorBg_Upgrade[colorItem].
		if (levelUpgrade > 0)
		{
			Bg_Upgrade.SetActive(true);
			spriteBG_Upgrade.SetSprite(colorBg_Upgrade[colorItem]);
			textMeshLevelUpgrade.text = "+" + levelUpgrade;
			textMeshLevelUpgrade.Commit();
		}
		else
		{
			Bg_Upgrade.SetActive(false);
		}
	}

	private void CheckTextSet()
	{
		// Types 1 to 4 are set pieces and list the three set bonus names for levelID, weapons show
		// skills, and wings show neither.
		if (typeOfItem >= 1 && typeOfItem < 5)
		{
			systemSet.SetActive(true);
			systemSkill.SetActive(false);
			Line2.text = "Set";
			Line2.ToString();
			if (Application.systemLanguage == SystemLanguage.Vietnamese)
			{
				textMeshSet[0].text = GameManager.nameSetPos1VN[levelID];
				textMeshSet[1].text = GameManager.nameSetPos2VN[levelID];
				textMeshSet[2].text = GameManager.nameSetPos3VN[levelID];
			}
			else
			{
				textMeshSet[0].text = GameManager.nameSetPos1[levelID];
				textMeshSet[1].text = GameManager.nameSetPos2[levelID];
				textMeshSet[2].text = GameManager.nameSetPos3[levelID];
			}
		}
		else if (typeOfItem == 0)
		{
			Line2.text = "Skill";
			Line2.ToString();
			systemSet.SetActive(false);
			systemSkill.SetActive(true);
			// Skill rows are looked up at levelID + 1, not levelID.
			Boxskill[0].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[levelID + 1][0]);
			Boxskill[1].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[levelID + 1][1]);
			Boxskill[2].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[levelID + 1][2]);
			// Color unlocks skills in order: 0 locks all three, 1 unlocks the first, 2 the first
			// two, and 3 or 4 all three.
			switch (colorItem)
			{
			case 0:
				LockSKill[0].SetActive(true);
				LockSKill[1].SetActive(true);
				LockSKill[2].SetActive(true);
				break;
			case 1:
				LockSKill[0].SetActive(false);
				LockSKill[1].SetActive(true);
				LockSKill[2].SetActive(true);
				break;
			case 2:
				LockSKill[0].SetActive(false);
				LockSKill[1].SetActive(false);
				LockSKill[2].SetActive(true);
				break;
			case 3:
				LockSKill[0].SetActive(false);
				LockSKill[1].SetActive(false);
				LockSKill[2].SetActive(false);
				break;
			case 4:
				LockSKill[0].SetActive(false);
				LockSKill[1].SetActive(false);
				LockSKill[2].SetActive(false);
				break;
			}
		}
		else
		{
			systemSet.SetActive(false);
			systemSkill.SetActive(false);
			Line2.text = "Set";
			Line2.ToString();
		}
	}

	private void CheckTextSpecial()
	{
		if (Application.systemLanguage == SystemLanguage.Vietnamese)
		{
			// For example, numberPercent 10 with numeberSpecial 4 gives "+10% Return damage".
			textMeshSpecial.text = "+" + numberPercent + "% " + SpecialNameVN[numeberSpecial];
		}
		else
		{
			textMeshSpecial.text = "+" + numberPercent + "% " + SpecialName[numeberSpecial];
		}
		textMeshSpecial.Commit();
	}

	private void checkSetItem()
	{
		// Only set pieces (types 1 to 4) have set lines to color.
		if (typeOfItem < 1 || typeOfItem >= 5)
		{
			return;
		}
		countSet = 0;
		switch (typeClick)
		{
		case 0:
		{
			// Counts body slots 1 to 4 worn at this item's level. A count of 0 or 1 lights no
			// line, 2 lights the first, 3 the first two, and 4 all three in green.
			for (int j = 1; j < 5; j++)
			{
				if (GameManager.wear[j] == levelID)
				{
					countSet++;
				}
			}
			if (countSet == 1 || countSet == 0)
			{
				textMeshSet[0].color = new Color(0.4f, 0.4f, 0.4f, 1f);
				textMeshSet[1].color = new Color(0.4f, 0.4f, 0.4f, 1f);
				textMeshSet[2].color = new Color(0.4f, 0.4f, 0.4f, 1f);
			}
			if (countSet == 2)
			{
				textMeshSet[0].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[1].color = new Color(0.4f, 0.4f, 0.4f, 1f);
				textMeshSet[2].color = new Color(0.4f, 0.4f, 0.4f, 1f);
			}
			if (countSet == 3)
			{
				textMeshSet[0].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[1].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[2].color = new Color(0.4f, 0.4f, 0.4f, 1f);
			}
			if (countSet == 4)
			{
				textMeshSet[0].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[1].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[2].color = new Color(0f, 1f, 0f, 1f);
			}
			break;
		}
		case 1:
		{
			for (int i = 1; i < 5; i++)
			{
				if (GameManager.wear[i] == levelID)
				{
					countSet++;
				}
			}
			// Takes out the piece worn in this item's own slot, so the thresholds are one lower.
			// For example, three worn pieces of this level, one in this slot, give countSet 2,
			// which lights two lines.
			if (levelID == GameManager.wear[typeOfItem])
			{
				countSet--;
			}
			if (countSet <= 0)
			{
				textMeshSet[0].color = new Color(0.4f, 0.4f, 0.4f, 1f);
				textMeshSet[1].color = new Color(0.4f, 0.4f, 0.4f, 1f);
				textMeshSet[2].color = new Color(0.4f, 0.4f, 0.4f, 1f);
			}
			if (countSet == 1)
			{
				textMeshSet[0].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[1].color = new Color(0.4f, 0.4f, 0.4f, 1f);
				textMeshSet[2].color = new Color(0.4f, 0.4f, 0.4f, 1f);
			}
			if (countSet == 2)
			{
				textMeshSet[0].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[1].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[2].color = new Color(0.4f, 0.4f, 0.4f, 1f);
			}
			if (countSet >= 3)
			{
				textMeshSet[0].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[1].color = new Color(0f, 1f, 0f, 1f);
				textMeshSet[2].color = new Color(0f, 1f, 0f, 1f);
			}
			break;
		}
		}
	}

	private void OnTap()
	{
		// Moves the dialog out of view at (0, 10, -1). Every action ends here instead of
		// destroying the dialog.
		base.transform.position = new Vector3(0f, 10f, -1f);
	}

	public void OnclickEquip()
	{
		AudioController.Instance.SoundbuttonAll();
		// Equipping needs the player level to be at least levelWear; otherwise ChangeColortext
		// flashes the level text.
		if (GameManager.lvPlayer >= levelWear)
		{
			AudioController.Instance.SoundbuttonAll();
			// An indexItem value of -1 means the slot is empty, so the item is just equipped.
			// Otherwise the worn item is first returned to the bag through InstanceItemClose, then
			// the new one is instantiated.
			if (GameManager.indexItem[typeOfItem] == -1)
			{
				GameManager.ListAllItem.Remove(IconItem);
				DataController.ItemBags[numberinList].isUse = 1;
				Object.Destroy(IconItem);
				systemBag.InstanceItem(ItemID);
			}
			else
			{
				IDinUse = GameManager.indexItem[typeOfItem];
				typeInUse = GameManager.IndexType[typeOfItem];
				GameManager.ListAllItem.Remove(IconItem);
				DataController.ItemBags[numberinList].isUse = 1;
				Object.Destroy(IconItem);
				systemBag.InstanceItemClose(IDinUse, typeInUse, 1, true);
				systemBag.InstanceItem(ItemID);
			}
			OnTap();
		}
		else
		{
			StartCoroutine(ChangeColortext());
		}
		// At this tutorial step, equipping moves the shop tutorial forward, whether or not the
		// equip succeeded.
		if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 10)
		{
			ShopCon.GetComponent<ShopController>().Movetutorial(1);
		}
	}

	private void OnclickUnEquip()
	{
		// Unequipping adds to the bag, so it is blocked once countItem reaches 40, and an error
		// notice is shown instead.
		if (countItem < 40)
		{
			AudioController.Instance.SoundbuttonAll();
			systemBag.InstanceItemClose(ItemID, typeOfItem, 0, false);
			Object.Destroy(IconItem);
			OnTap();
			return;
		}
		AudioController.Instance.SoundError();
		GameObject notice = Object.Instantiate(Notifice, new Vector3(0f, 1.8f, -2f), Quaternion.identity);
		GameManager.ListNoti.Add(notice);
		// Restacks every notice so the newest sits at y 1.8 and each older one sits 0.4 higher.
		// With three notices, indexes 0, 1 and 2 move to 2.6, 2.2 and 1.8.
		for (int i = 0; i < GameManager.ListNoti.Count; i++)
		{
			GameManager.ListNoti[i].transform.DOMoveY(1.8f + 0.4f * (float)(GameManager.ListNoti.Count - (i + 1)), 0.1f).SetEase(Ease.Linear);
		}
	}

	private void OnclickSell()
	{
		AudioController.Instance.SoundbuttonAll();
		// Colors 3 and 4 open the noti confirmation panel first; lower colors sell at once.
		if (colorItem > 2)
		{
			noti.SetActive(true);
		}
		else
		{
			OnclickOK();
		}
	}

	private IEnumerator ChangeColortext()
	{
		// Flashes the level text white for 0.25 seconds, then leaves it red.
		textMeshInfo[5].color = new Color(1f, 1f, 1f, 1f);
		yield return new WaitForSeconds(0.25f);
		textMeshInfo[5].color = new Color(1f, 0f, 0f, 1f);
	}

	private void OnclickOK()
	{
		AudioController.Instance.SoundSellItem();
		noti.SetActive(false);
		// ObscuredInt is converted to int, the price is added, and the sum is converted back.
		GameManager.totalCoin = (ObscuredInt)((int)GameManager.totalCoin + priceSell);
		// Removes the item object loaded by GetInfo from the bag list, and destroys its icon
		// before systemBag reorders the remaining ones.
		DataController.ItemBags.Remove(Items);
		Object.Destroy(IconItem);
		systemBag.SortLayer();
		systemBag.SapXep();
		OnTap();
	}

	private void OnclickNo()
	{
		AudioController.Instance.SoundbuttonAll();
		noti.SetActive(false);
		OnTap();
	}
}
