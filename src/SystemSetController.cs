/*
 * Handles a panel of buy buttons and a helper that generates randomized items into the bag.
 * OnEnable empties the shared notice list and recounts the bag items whose isUse is 0. OnClickBuy
 * uses that cached count either to start a purchase for the button's index or to stack a notice.
 * AddItemToList rolls a special stat and three socket types, copies the template into a new Info
 * and appends a new ItemController to DataController.ItemBags.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SystemSetController : MonoBehaviour
{
	private void OnEnable()
	{
		// Only the list is emptied, not the objects in it, so stacking in OnClickBuy restarts from
		// the base height.
		GameManager.ListNoti.Clear();
		this.TinhItem();
	}

	private void OnClickBuy(tk2dUIItem uiitem)
	{
		// countItem is the value from the last TinhItem call, not a live count. Purchases go ahead
		// only while fewer than 35 bag items have isUse 0.
		if (this.countItem < 35)
		{
			int index = uiitem.gameObject.GetComponent<IndexController>().index;
			// Indices 0–9 map in order to the ten product IDs; any other index does nothing.
			switch (index)
			{
			case 0:
				InappController.BuyProductID(InappController._set1);
				break;
			case 1:
				InappController.BuyProductID(InappController._set2);
				break;
			case 2:
				InappController.BuyProductID(InappController._set3);
				break;
			case 3:
				InappController.BuyProductID(InappController._set4);
				break;
			case 4:
				InappController.BuyProductID(InappController._set5);
				break;
			case 5:
				InappController.BuyProductID(InappController._set6);
				break;
			case 6:
				InappController.BuyProductID(InappController._set7);
				break;
			case 7:
				InappController.BuyProductID(InappController._set8);
				break;
			case 8:
				InappController.BuyProductID(InappController._set9);
				break;
			case 9:
				InappController.BuyProductID(InappController._set10);
				break;
			}
		}
		else
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.Notifice, new Vector3(0f, 1.8f, -2f), Quaternion.identity);
			GameManager.ListNoti.Add(gameObject);
			// Re-lays every listed notice with the newest lowest, at y = 1.8 + 0.4 × (Count − i −
			// 1). With three notices, i=0 moves to 2.6, i=1 to 2.2, and the new one (i=2) stays at
			// 1.8.
			for (int i = 0; i < GameManager.ListNoti.Count; i++)
			{
				GameManager.ListNoti[i].transform.DOMoveY(1.8f + 0.4f * ((float)GameManager.ListNoti.Count - ((float)i + 1f)), 0.1f, false).SetEase(Ease.Linear);
			}
		}
	}

	public void AddItemToList(int type, int levelItem, int color)
	{
		// The incremented counter becomes the new item's ID, which is passed to
		// ItemController.Create below.
		GameManager.CountList++;
		// Random.Range with int bounds excludes the upper bound, so each roll is 0 or 1 and picks
		// one of two socket types.
		int socketRoll1 = UnityEngine.Random.Range(0, 2);
		int socketRoll2 = UnityEngine.Random.Range(0, 2);
		int socketRoll3 = UnityEngine.Random.Range(0, 2);
		this.itemGet = DataController.GetInfoItemBytype(type, levelItem, color);
		int numberSpecial;
		// Type 0 draws numberSpecial from 0–7 and every other type from 0–6, so case 7 below is
		// only reachable for type 0.
		if (type == 0)
		{
			numberSpecial = UnityEngine.Random.Range(0, 8);
		}
		else
		{
			numberSpecial = UnityEngine.Random.Range(0, 7);
		}
		this.itemGet.Information.numberSpecial = numberSpecial;
		switch (numberSpecial)
		{
		case 0:
			// Each case draws a percent with an exclusive upper bound; for example, case 4 yields
			// 20–25 and case 7 yields 1–4.
			this.randomPercent = UnityEngine.Random.Range(3, 9);
			break;
		case 1:
			this.randomPercent = UnityEngine.Random.Range(5, 11);
			break;
		case 2:
			this.randomPercent = UnityEngine.Random.Range(2, 7);
			break;
		case 3:
			this.randomPercent = UnityEngine.Random.Range(5, 11);
			break;
		case 4:
			this.randomPercent = UnityEngine.Random.Range(20, 26);
			break;
		case 5:
			this.randomPercent = UnityEngine.Random.Range(10, 16);
			break;
		case 6:
			this.randomPercent = UnityEngine.Random.Range(10, 21);
			break;
		case 7:
			this.randomPercent = UnityEngine.Random.Range(1, 5);
			break;
		}
		this.itemGet.Information.percentSpecial = this.randomPercent;
		// Types 0 and 3 get socket types 1 or 3, and types 1, 2 and 4 get 0 or 2. Any other type
		// keeps the socket types from the template.
		switch (type)
		{
		case 0:
			if (socketRoll1 == 0)
			{
				this.itemGet.Information.typejewel1 = 1;
			}
			else
			{
				this.itemGet.Information.typejewel1 = 3;
			}
			if (socketRoll2 == 0)
			{
				this.itemGet.Information.typejewel2 = 1;
			}
			else
			{
				this.itemGet.Information.typejewel2 = 3;
			}
			if (socketRoll3 == 0)
			{
				this.itemGet.Information.typejewel3 = 1;
			}
			else
			{
				this.itemGet.Information.typejewel3 = 3;
			}
			break;
		case 1:
			if (socketRoll1 == 0)
			{
				this.itemGet.Information.typejewel1 = 0;
			}
			else
			{
				this.itemGet.Information.typejewel1 = 2;
			}
			if (socketRoll2 == 0)
			{
				this.itemGet.Information.typejewel2 = 0;
			}
			else
			{
				this.itemGet.Information.typejewel2 = 2;
			}
			if (socketRoll3 == 0)
			{
				this.itemGet.Information.typejewel3 = 0;
			}
			else
			{
				this.itemGet.Information.typejewel3 = 2;
			}
			break;
		case 2:
			if (socketRoll1 == 0)
			{
				this.itemGet.Information.typejewel1 = 0;
			}
			else
			{
				this.itemGet.Information.typejewel1 = 2;
			}
			if (socketRoll2 == 0)
			{
				this.itemGet.Information.typejewel2 = 0;
			}
			else
			{
				this.itemGet.Information.typejewel2 = 2;
			}
			if (socketRoll3 == 0)
			{
				this.itemGet.Information.typejewel3 = 0;
			}
			else
			{
				this.itemGet.Information.typejewel3 = 2;
			}
			break;
		case 3:
			if (socketRoll1 == 0)
			{
				this.itemGet.Information.typejewel1 = 1;
			}
			else
			{
				this.itemGet.Information.typejewel1 = 3;
			}
			if (socketRoll2 == 0)
			{
				this.itemGet.Information.typejewel2 = 1;
			}
			else
			{
				this.itemGet.Information.typejewel2 = 3;
			}
			if (socketRoll3 == 0)
			{
				this.itemGet.Information.typejewel3 = 1;
			}
			else
			{
				this.itemGet.Information.typejewel3 = 3;
			}
			break;
		case 4:
			if (socketRoll1 == 0)
			{
				this.itemGet.Information.typejewel1 = 0;
			}
			else
			{
				this.itemGet.Information.typejewel1 = 2;
			}
			if (socketRoll2 == 0)
			{
				this.itemGet.Information.typejewel2 = 0;
			}
			else
			{
				this.itemGet.Information.typejewel2 = 2;
			}
			if (socketRoll3 == 0)
			{
				this.itemGet.Information.typejewel3 = 0;
			}
			else
			{
				this.itemGet.Information.typejewel3 = 2;
			}
			break;
		}
		// Copies every field of the template, including the rolled special and socket types, into
		// a fresh Info for the stored item.
		Info info = Info.Create(this.itemGet.Information.color, this.itemGet.Information.levelUpgrade, this.itemGet.Information.hp, this.itemGet.Information.attack, this.itemGet.Information.armor, this.itemGet.Information.crit, this.itemGet.Information.coinCost, this.itemGet.Information.priceSell, this.itemGet.Information.levelWear, this.itemGet.Information.priceUpgrade, this.itemGet.Information.priceBuy, this.itemGet.Information.name, this.itemGet.Information.jewel1, this.itemGet.Information.jewel2, this.itemGet.Information.jewel3, this.itemGet.Information.typejewel1, this.itemGet.Information.typejewel2, this.itemGet.Information.typejewel3, this.itemGet.Information.numberSpecial, this.itemGet.Information.percentSpecial, this.itemGet.Information.Increase1, this.itemGet.Information.Increase2, this.itemGet.Information.Increase3);
		// DataController.ItemBags.Count is read before the Add below, so it equals the index the
		// new item will occupy in the bag.
		ItemController item = ItemController.Create(GameManager.CountList, levelItem, type, info, 0, DataController.ItemBags.Count, 0, 0, this.itemGet.Information.hp, this.itemGet.Information.attack, this.itemGet.Information.armor);
		DataController.ItemBags.Add(item);
	}

	/// <summary>
	/// Public so callers can refresh countItem after the bag changes; only items with isUse 0 are
	/// counted.
	/// </summary>
	public void TinhItem()
	{
		this.countItem = 0;
		for (int i = 0; i < DataController.ItemBags.Count; i++)
		{
			if (DataController.ItemBags[i].isUse == 0)
			{
				this.countItem++;
			}
		}
	}

	/// <summary>
	/// Template fetched by type, level and color, whose Information fields are overwritten before
	/// they are copied into a new Info.
	/// </summary>
	private ItemController itemGet;

	private int countItem;

	public GameObject Notifice;

	private int randomPercent;
}
