/*
 * Drives a three-tab panel for upgrading equipped items, socketing jewels into them and fusing two
 * matching jewels. OnEnable lists every equipped bag item except type 5 as an icon. Selecting one
 * through InstanceItem flies a copy into BoxItem, sets GameManager.idItem and loads the item into
 * `its` through Settext. The craft tab stages jewels in GameManager's IndexposCraft, IdjewelCraft,
 * IncreaseCraft and IdJewelss arrays, which Craft commits into `its` and then clears. The join tab
 * stages two jewels in the join arrays; OnclickJoinJewel checks and charges the price set by
 * SetPrice, and FinishJoin replaces the pair with one jewel a level higher.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SystemUpgradeController : MonoBehaviour
{
	private void OnEnable()
	{
		// Tutorial steps up to 3 skip the scale-in, leaving Board at its current scale.
		if (GameManager.Tutorial > 3)
		{
			this.Board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			this.Board.transform.DOScale(1f, 0.75f).SetEase(Ease.OutBack);
		}
		GameManager.ListAllItemUpgrade.Clear();
		GameManager.ListJewels.Clear();
		// count is the next free slot in BoxItemRight, so there must be no more matching items
		// than slots.
		this.count = 0;
		for (int i = 0; i < this.BoxItemRight.Length; i++)
		{
			// Only the first child of each slot is destroyed, and Destroy takes effect at the end
			// of the frame.
			if (this.BoxItemRight[i].transform.childCount > 0)
			{
				UnityEngine.Object.Destroy(this.BoxItemRight[i].transform.GetChild(0).gameObject);
			}
		}
		for (int j = 0; j < DataController.ItemBags.Count; j++)
		{
			// Only equipped items (isUse 1) are listed, excluding typeOfItem 5.
			if (DataController.ItemBags[j].isUse == 1 && DataController.ItemBags[j].typeOfItem != 5)
			{
				GameObject itemIcon = UnityEngine.Object.Instantiate(this.ItemUpgrade, this.BoxItemRight[this.count].transform.position, Quaternion.identity);
				itemIcon.transform.parent = this.BoxItemRight[this.count].transform;
				itemIcon.GetComponent<ItemUpgradeAndCraft>().SetData(DataController.ItemBags[j].ItemID);
				itemIcon.transform.localScale = new Vector3(1f, 1f, 1f);
				GameManager.ListAllItemUpgrade.Add(itemIcon);
				this.count++;
			}
		}
		if (GameManager.IdtabUpgrade == 0)
		{
			this.textMeshCoinUpgrade.text = "0";
			this.textMeshCoinUpgrade.Commit();
		}
		if (GameManager.Tutorial == 2 || GameManager.Tutorial == 3)
		{
			// During tutorial steps 2 and 3 the close button cannot be clicked; Craft turns it
			// back on at step 4.
			this.btnClose.GetComponent<Collider>().enabled = false;
		}
	}

	private void OnclickBigBtn(tk2dUIItem uiitem)
	{
		AudioController.Instance.SoundbuttonAll();
		int index = uiitem.gameObject.GetComponent<IndexController>().index;
		// The chosen tab is stored globally because Settext reads it to decide whether to show an
		// upgrade cost.
		GameManager.IdtabUpgrade = index;
		this.OnClickTapUpandCraft(index);
	}

	public void OnClickTapUpandCraft(int idbtn)
	{
		if (this.BoxItem.transform.childCount > 0)
		{
			UnityEngine.Object.Destroy(this.BoxItem.transform.GetChild(0).gameObject);
		}
		// Clears the selection, so Craft and SetBoxJewel do nothing until InstanceItem is called
		// again.
		GameManager.idItem = -1;
		for (int i = 0; i < 4; i++)
		{
			this.textMeshAll[i].text = "0";
			this.textMeshAll[i].Commit();
		}
		for (int j = 0; j < 3; j++)
		{
			if (j == idbtn)
			{
				this.systemLeft[j].SetActive(true);
				this.btnBigOn[j].SetActive(true);
				this.btnBigOff[j].SetActive(false);
			}
			else
			{
				this.systemLeft[j].SetActive(false);
				this.btnBigOn[j].SetActive(false);
				this.btnBigOff[j].SetActive(true);
			}
		}
		// Tab 0 shows only the item panel. Tab 1 shows the item and jewel panels and resets the
		// three socket staging slots. Any other value shows only the jewel panel and resets the
		// two join slots.
		if (idbtn == 0)
		{
			this.systemItemUpgrade.SetActive(true);
			this.systemJewel.SetActive(false);
		}
		else
		{
			if (idbtn == 1)
			{
				this.systemItemUpgrade.SetActive(true);
				this.systemJewel.SetActive(true);
				this.systemJewel.GetComponent<SystemJewel>().Instance();
				for (int k = 0; k < 3; k++)
				{
					if (this.boxJewels[k].transform.childCount > 0)
					{
						UnityEngine.Object.Destroy(this.boxJewels[k].transform.GetChild(0).gameObject);
					}
					GameManager.IndexposCraft[k] = -1;
					GameManager.IdjewelCraft[k] = -1;
					GameManager.IncreaseCraft[k] = 0;
					GameManager.IdJewelss[k] = 0;
				}
			}
			else
			{
				for (int l = 0; l < 2; l++)
				{
					if (this.BoxItemJoinRight[l].transform.childCount > 0)
					{
						UnityEngine.Object.Destroy(this.BoxItemJoinRight[l].transform.GetChild(0).gameObject);
					}
					GameManager.IdjewelJoin[l] = -1;
					GameManager.typeJoinJewel[l] = -1;
					GameManager.levelJoinJewel[l] = -1;
					GameManager.IdJewelss[l] = 0;
					this.BoxItemJoinRight[l].GetComponent<Collider2D>().enabled = true;
				}
				this.systemJewel.SetActive(true);
				this.systemItemUpgrade.SetActive(false);
				this.systemJewel.GetComponent<SystemJewel>().Instance();
			}
		}
		if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 2)
		{
			this.ShopCon.GetComponent<ShopController>().Movetutorial(6);
		}
	}

	private void OnclickClose()
	{
		AudioController.Instance.SoundbuttonAll();
		this.Board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		base.gameObject.SetActive(false);
	}

	public void InstanceItem(int id)
	{
		if (this.BoxItem.transform.childCount > 0)
		{
			UnityEngine.Object.Destroy(this.BoxItem.transform.GetChild(0).gameObject);
		}
		// Completing the old tween fires its FinishMove while `items` still points at the old
		// icon, so that icon is snapped into place before the reference is replaced.
		if (this._t != null && this._t.IsPlaying())
		{
			this._t.Complete();
		}
		this.items = UnityEngine.Object.Instantiate(this.ItemNotUpgrade, this.IconItem.transform.position, Quaternion.identity);
		// The copy flies from IconItem to BoxItem in 0.5 s. Because it is parented to BoxItem
		// during the move, FinishMove then zeroes its local position and resets its scale.
		this._t = this.items.transform.DOMove(this.BoxItem.transform.position, 0.5f, false).SetEase(Ease.Linear).OnComplete(new TweenCallback(this.FinishMove));
		// SetData must run before Settext, which reads coinUpgrade from this component.
		this.items.GetComponent<ItemUpgradeAndCraft>().SetData(id);
		GameManager.idItem = id;
		this.items.transform.parent = this.BoxItem.transform;
		this.Settext();
	}

	private void FinishMove()
	{
		this.items.transform.localPosition = Vector3.zero;
		this.items.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Needs a prior InstanceItem because it reuses `items`. Refreshes both icons and the stat
	/// texts after the item data changes.
	/// </summary>
	public void LoadData()
	{
		this.IconItem.GetComponent<ItemUpgradeAndCraft>().SetData(GameManager.idItem);
		this.items.GetComponent<ItemUpgradeAndCraft>().SetData(GameManager.idItem);
		this.Settext();
	}

	/// <summary>
	/// Rebuilds the three sockets from `its`, so Settext must have loaded the selected item first.
	/// Any staged but uncommitted jewels are discarded.
	/// </summary>
	public void SetBoxJewel()
	{
		if (GameManager.idItem != -1)
		{
			for (int i = 0; i < 3; i++)
			{
				if (this.boxJewels[i].transform.childCount > 0)
				{
					UnityEngine.Object.Destroy(this.boxJewels[i].transform.GetChild(0).gameObject);
				}
				GameManager.IndexposCraft[i] = -1;
				GameManager.IdjewelCraft[i] = -1;
				GameManager.IncreaseCraft[i] = 0;
				GameManager.IdJewelss[i] = 0;
			}
			// The socket type values index nameBorder, so they must be 0–3.
			this.boxJewels[0].GetComponent<IndexJewels>().indexType = this.its.Information.typejewel1;
			this.boxJewels[1].GetComponent<IndexJewels>().indexType = this.its.Information.typejewel2;
			this.boxJewels[2].GetComponent<IndexJewels>().indexType = this.its.Information.typejewel3;
			this.boxJewels[0].GetComponent<tk2dSprite>().SetSprite(this.nameBorder[this.its.Information.typejewel1]);
			this.boxJewels[1].GetComponent<tk2dSprite>().SetSprite(this.nameBorder[this.its.Information.typejewel2]);
			this.boxJewels[2].GetComponent<tk2dSprite>().SetSprite(this.nameBorder[this.its.Information.typejewel3]);
			// A jewel value of 0 means an empty socket. A filled socket gets an icon and loses its
			// collider; an empty one keeps its collider enabled to accept a drop.
			if (this.its.Information.jewel1 != 0)
			{
				GameObject jewelIcon = UnityEngine.Object.Instantiate(this.jewel, this.boxJewels[0].transform.position, Quaternion.identity);
				jewelIcon.GetComponent<JewelEquiped>().SetData(this.its.Information.jewel1);
				jewelIcon.GetComponent<JewelEquiped>().IndexPos = 0;
				jewelIcon.transform.parent = this.boxJewels[0].transform;
				this.boxJewels[0].GetComponent<Collider2D>().enabled = false;
			}
			else
			{
				this.boxJewels[0].GetComponent<Collider2D>().enabled = true;
			}
			if (this.its.Information.jewel2 != 0)
			{
				GameObject jewelIcon = UnityEngine.Object.Instantiate(this.jewel, this.boxJewels[1].transform.position, Quaternion.identity);
				jewelIcon.GetComponent<JewelEquiped>().SetData(this.its.Information.jewel2);
				jewelIcon.GetComponent<JewelEquiped>().IndexPos = 1;
				jewelIcon.transform.parent = this.boxJewels[1].transform;
				this.boxJewels[1].GetComponent<Collider2D>().enabled = false;
			}
			else
			{
				this.boxJewels[1].GetComponent<Collider2D>().enabled = true;
			}
			if (this.its.Information.jewel3 != 0)
			{
				GameObject jewelIcon = UnityEngine.Object.Instantiate(this.jewel, this.boxJewels[2].transform.position, Quaternion.identity);
				jewelIcon.GetComponent<JewelEquiped>().SetData(this.its.Information.jewel3);
				jewelIcon.GetComponent<JewelEquiped>().IndexPos = 2;
				jewelIcon.transform.parent = this.boxJewels[2].transform;
				this.boxJewels[2].GetComponent<Collider2D>().enabled = false;
			}
			else
			{
				this.boxJewels[2].GetComponent<Collider2D>().enabled = true;
			}
			this.systemJewel.GetComponent<SystemJewel>().Instance();
			// In tutorial step 3 only the first socket stays enabled.
			if (GameManager.Tutorial == 3)
			{
				this.boxJewels[1].GetComponent<Collider2D>().enabled = false;
				this.boxJewels[2].GetComponent<Collider2D>().enabled = false;
			}
		}
	}

	private void Settext()
	{
		this.its = DataController.GetListItemByID(GameManager.idItem);
		if (GameManager.IdtabUpgrade == 0)
		{
			// The upgrade cap is (color + 1) × 5. For color 2 the cap is 15, so levelUpgrade 14
			// shows a cost and 15 shows MAX.
			if (this.its.Information.levelUpgrade < (this.its.Information.color + 1) * 5)
			{
				this.coinUP = this.items.GetComponent<ItemUpgradeAndCraft>().coinUpgrade;
				this.textMeshCoinUpgrade.text = this.coinUP.ToString();
				this.textMeshCoinUpgrade.Commit();
			}
			else
			{
				this.textMeshCoinUpgrade.text = "MAX";
				this.textMeshCoinUpgrade.Commit();
			}
		}
		// Stat texts are filled on every tab, in the order hp, attack, armor, crit.
		this.textMeshAll[0].text = this.its.Information.hp.ToString();
		this.textMeshAll[0].Commit();
		this.textMeshAll[1].text = this.its.Information.attack.ToString();
		this.textMeshAll[1].Commit();
		this.textMeshAll[2].text = this.its.Information.armor.ToString();
		this.textMeshAll[2].Commit();
		this.textMeshAll[3].text = this.its.Information.crit.ToString();
		this.textMeshAll[3].Commit();
	}

	public void Craft()
	{
		AudioController.Instance.SoundbuttonAll();
		if (GameManager.idItem != -1)
		{
			// IndexposCraft −1 marks an empty staging slot. A filled slot writes its jewel ID and
			// increase into the item, and IdjewelCraft serves as the index into JewelBags to mark
			// that jewel as used.
			if (GameManager.IndexposCraft[0] != -1)
			{
				this.its.Information.jewel1 = GameManager.IdJewelss[0];
				this.its.Information.Increase1 = GameManager.IncreaseCraft[0];
				DataController.JewelBags[GameManager.IdjewelCraft[0]].isUse = 1;
			}
			if (GameManager.IndexposCraft[1] != -1)
			{
				this.its.Information.jewel2 = GameManager.IdJewelss[1];
				this.its.Information.Increase2 = GameManager.IncreaseCraft[1];
				DataController.JewelBags[GameManager.IdjewelCraft[1]].isUse = 1;
			}
			if (GameManager.IndexposCraft[2] != -1)
			{
				this.its.Information.jewel3 = GameManager.IdJewelss[2];
				this.its.Information.Increase3 = GameManager.IncreaseCraft[2];
				DataController.JewelBags[GameManager.IdjewelCraft[2]].isUse = 1;
			}
			// The notice and effect appear only when at least one jewel was committed;
			// InstanceNotifice also clears the staging arrays.
			if (GameManager.IndexposCraft[0] != -1 || GameManager.IndexposCraft[1] != -1 || GameManager.IndexposCraft[2] != -1)
			{
				this.InstanceNotifice();
				this.InstanceEff();
			}
			// Runs after the item fields are written so the sockets redraw with the new jewels.
			this.SetBoxJewel();
		}
		else
		{
			AudioController.Instance.SoundError();
		}
		// Checked whether or not an item was selected.
		if (GameManager.Tutorial == 4)
		{
			this.ShopCon.GetComponent<ShopController>().Movetutorial(7);
			this.btnClose.GetComponent<Collider>().enabled = true;
		}
	}

	private void InstanceNotifice()
	{
		AudioController.Instance.SoundCraftSuccess();
		GameObject notice = UnityEngine.Object.Instantiate(this.Notifice, new Vector3(0f, 0f, -2f), Quaternion.identity);
		notice.GetComponent<NotificeController>().type = 1;
		for (int i = 0; i < 3; i++)
		{
			GameManager.IndexposCraft[i] = -1;
			GameManager.IdjewelCraft[i] = -1;
			GameManager.IncreaseCraft[i] = 0;
			GameManager.IdJewelss[i] = 0;
		}
	}

	public void SetPrice()
	{
		// Only two jewels of equal type and level get a price: level 1 costs 50, level 2 costs
		// 100, level 3 costs 200, level 4 costs 500, and level 5 shows MAX.
		if (GameManager.typeJoinJewel[0] == GameManager.typeJoinJewel[1] && GameManager.levelJoinJewel[0] == GameManager.levelJoinJewel[1])
		{
			switch (GameManager.levelJoinJewel[0])
			{
			case 1:
				this.PriceJoin = 50;
				this.textMeshPriceJoin.text = this.PriceJoin.ToString();
				this.textMeshPriceJoin.Commit();
				break;
			case 2:
				this.PriceJoin = 100;
				this.textMeshPriceJoin.text = this.PriceJoin.ToString();
				this.textMeshPriceJoin.Commit();
				break;
			case 3:
				this.PriceJoin = 200;
				this.textMeshPriceJoin.text = this.PriceJoin.ToString();
				this.textMeshPriceJoin.Commit();
				break;
			case 4:
				this.PriceJoin = 500;
				this.textMeshPriceJoin.text = this.PriceJoin.ToString();
				this.textMeshPriceJoin.Commit();
				break;
			// PriceJoin keeps its old value here and in the mismatch branch. OnclickJoinJewel
			// rejects those cases by its type, level and level < 5 checks, so the stale value is
			// never charged.
			case 5:
				this.textMeshPriceJoin.text = "MAX";
				this.textMeshPriceJoin.Commit();
				break;
			}
		}
		else
		{
			this.textMeshPriceJoin.text = "0";
			this.textMeshPriceJoin.Commit();
		}
	}

	private void OnclickJoinJewel()
	{
		// Nothing happens until both join slots are filled.
		if (GameManager.typeJoinJewel[0] != -1 && GameManager.typeJoinJewel[1] != -1)
		{
			if (GameManager.totalGem >= this.PriceJoin && GameManager.typeJoinJewel[0] == GameManager.typeJoinJewel[1] && GameManager.levelJoinJewel[0] == GameManager.levelJoinJewel[1] && GameManager.levelJoinJewel[0] < 5)
			{
				GameManager.totalGem -= this.PriceJoin;
				GameManager.MaxClip[7]++;
				GameManager.MaxClipDaily[3]++;
				this.Runjoin.GetComponent<RunJoin>().Socket();
			}
			else
			{
				GameObject notice = UnityEngine.Object.Instantiate(this.Notifice, new Vector3(0f, 0f, -2f), Quaternion.identity);
				// The notice type is chosen in order: a mismatched type or level gives 10, level 5
				// or more gives 11, and too few gems gives 12.
				if (GameManager.typeJoinJewel[0] != GameManager.typeJoinJewel[1] || GameManager.levelJoinJewel[0] != GameManager.levelJoinJewel[1])
				{
					notice.GetComponent<NotificeController>().type = 10;
				}
				else
				{
					if (GameManager.levelJoinJewel[0] >= 5)
					{
						notice.GetComponent<NotificeController>().type = 11;
					}
					else
					{
						if (GameManager.totalGem < this.PriceJoin)
						{
							notice.GetComponent<NotificeController>().type = 12;
						}
						else
						{
							notice.GetComponent<NotificeController>().type = 10;
						}
					}
				}
				// On any failure both join slots are emptied and the jewel list is rebuilt.
				this.CheckBoxJoin();
				this.systemJewel.GetComponent<SystemJewel>().Instance();
			}
		}
	}

	/// <summary>
	/// Sets randomIncrease for jewel levels 2–5 and types 0–3 with exclusive upper bounds, and
	/// types 0 and 2 share ranges. For level 3, type 1, the draw is Range(10, 14), giving 10–13.
	/// Other levels or types leave the previous value in place.
	/// </summary>
	private void RandomInstance(int typeOfItem, int level)
	{
		if (level == 2)
		{
			if (typeOfItem != 0)
			{
				if (typeOfItem != 1)
				{
					if (typeOfItem != 2)
					{
						if (typeOfItem == 3)
						{
							this.randomIncrease = UnityEngine.Random.Range(3, 5);
						}
					}
					else
					{
						this.randomIncrease = UnityEngine.Random.Range(8, 12);
					}
				}
				else
				{
					this.randomIncrease = UnityEngine.Random.Range(7, 10);
				}
			}
			else
			{
				this.randomIncrease = UnityEngine.Random.Range(8, 12);
			}
		}
		if (level == 3)
		{
			if (typeOfItem != 0)
			{
				if (typeOfItem != 1)
				{
					if (typeOfItem != 2)
					{
						if (typeOfItem == 3)
						{
							this.randomIncrease = UnityEngine.Random.Range(5, 7);
						}
					}
					else
					{
						this.randomIncrease = UnityEngine.Random.Range(12, 16);
					}
				}
				else
				{
					this.randomIncrease = UnityEngine.Random.Range(10, 14);
				}
			}
			else
			{
				this.randomIncrease = UnityEngine.Random.Range(12, 16);
			}
		}
		if (level == 4)
		{
			if (typeOfItem != 0)
			{
				if (typeOfItem != 1)
				{
					if (typeOfItem != 2)
					{
						if (typeOfItem == 3)
						{
							this.randomIncrease = UnityEngine.Random.Range(7, 9);
						}
					}
					else
					{
						this.randomIncrease = UnityEngine.Random.Range(16, 21);
					}
				}
				else
				{
					this.randomIncrease = UnityEngine.Random.Range(14, 18);
				}
			}
			else
			{
				this.randomIncrease = UnityEngine.Random.Range(16, 21);
			}
		}
		if (level == 5)
		{
			if (typeOfItem != 0)
			{
				if (typeOfItem != 1)
				{
					if (typeOfItem != 2)
					{
						if (typeOfItem == 3)
						{
							this.randomIncrease = UnityEngine.Random.Range(9, 11);
						}
					}
					else
					{
						this.randomIncrease = UnityEngine.Random.Range(21, 25);
					}
				}
				else
				{
					this.randomIncrease = UnityEngine.Random.Range(18, 21);
				}
			}
			else
			{
				this.randomIncrease = UnityEngine.Random.Range(21, 25);
			}
		}
	}

	private void AddJewelsToList(int typeOfItem, int level)
	{
		// The incremented counter becomes the new jewel's ID. randomIncrease must already be set
		// by RandomInstance.
		GameManager.CountListJewels++;
		this.Jewels = DataController.GetInfoJewelBytype(typeOfItem);
		InfoJewel item = InfoJewel.Create(GameManager.CountListJewels, typeOfItem, 0, this.randomIncrease, this.Jewels.priceSell, this.Jewels.nameJewel, DataController.JewelBags.Count, level);
		DataController.JewelBags.Add(item);
		// The new jewel is added to both the bag and the gameplay drop list.
		DataController.JewelDropsInGamePlay.Add(item);
	}

	public void FinishJoin()
	{
		// Both source jewels are looked up by their staged IDs and removed from the bag before the
		// fused one is added.
		this.Jewels0 = DataController.GetJewelByID(GameManager.IdJewelss[0]);
		this.Jewels1 = DataController.GetJewelByID(GameManager.IdJewelss[1]);
		DataController.JewelBags.Remove(this.Jewels0);
		DataController.JewelBags.Remove(this.Jewels1);
		GameObject fusedJewel = UnityEngine.Object.Instantiate(this.jewel, this.BoxItem.transform.position, Quaternion.identity);
		// A temporary sprite, picked by type and current level, is shown in BoxItem for 0.5 s.
		fusedJewel.GetComponent<tk2dSprite>().SetSprite(GameManager.nameJewel[GameManager.typeJoinJewel[0]][GameManager.levelJoinJewel[0]]);
		fusedJewel.transform.parent = this.BoxItem.transform;
		// The result is one level higher: two level-2 type-0 jewels give a level-3 jewel with an
		// increase of 12–15.
		this.RandomInstance(GameManager.typeJoinJewel[0], GameManager.levelJoinJewel[0] + 1);
		this.AddJewelsToList(GameManager.typeJoinJewel[0], GameManager.levelJoinJewel[0] + 1);
		UnityEngine.Object.Destroy(fusedJewel, 0.5f);
		// Must come after the two calls above, because it resets typeJoinJewel and levelJoinJewel
		// to −1.
		this.CheckBoxJoin();
		this.systemJewel.GetComponent<SystemJewel>().SortPos();
		this.systemJewel.GetComponent<SystemJewel>().Instance();
		this.InstanceEff();
	}

	private void CheckBoxJoin()
	{
		for (int i = 0; i < 2; i++)
		{
			if (this.BoxItemJoinRight[i].transform.childCount > 0)
			{
				UnityEngine.Object.Destroy(this.BoxItemJoinRight[i].transform.GetChild(0).gameObject);
			}
			GameManager.IdjewelJoin[i] = -1;
			GameManager.IdJewelss[i] = 0;
			GameManager.typeJoinJewel[i] = -1;
			GameManager.levelJoinJewel[i] = -1;
			this.BoxItemJoinRight[i].GetComponent<Collider2D>().enabled = true;
		}
	}

	/// <summary>
	/// Clears the jewel and its increase at socket 0, 1 or 2 of the selected item; other values
	/// change nothing.
	/// </summary>
	public void SetDataItem(int indexPos)
	{
		if (indexPos != 0)
		{
			if (indexPos != 1)
			{
				if (indexPos == 2)
				{
					this.its.Information.jewel3 = 0;
					this.its.Information.Increase3 = 0;
				}
			}
			else
			{
				this.its.Information.jewel2 = 0;
				this.its.Information.Increase2 = 0;
			}
		}
		else
		{
			this.its.Information.jewel1 = 0;
			this.its.Information.Increase1 = 0;
		}
	}

	/// <summary>
	/// A filled join slot loses its collider so nothing else can be dropped into it.
	/// </summary>
	public void SetBoxJoin()
	{
		for (int i = 0; i < 2; i++)
		{
			if (GameManager.IdjewelJoin[i] != -1)
			{
				this.BoxItemJoinRight[i].GetComponent<Collider2D>().enabled = false;
			}
			else
			{
				this.BoxItemJoinRight[i].GetComponent<Collider2D>().enabled = true;
			}
		}
	}

	private void InstanceEff()
	{
		GameObject _effectJewel = UnityEngine.Object.Instantiate(this._eff);
		_effectJewel.transform.parent = this._craftTransform;
		_effectJewel.transform.localScale = new Vector3(1f, 1f, 1f);
		_effectJewel.transform.localPosition = Vector3.zero;
		// The effect destroys itself when its Spine animation completes.
		_effectJewel.GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState a, int b, int c)
		{
			UnityEngine.Object.Destroy(_effectJewel);
		};
	}

	public GameObject[] systemLeft;

	public GameObject[] btnBigOff;

	public GameObject[] btnBigOn;

	public GameObject[] BoxItemRight;

	public GameObject ItemUpgrade;

	public GameObject ItemNotUpgrade;

	public GameObject BoxItem;

	private int count;

	private GameObject items;

	public GameObject[] boxJewels;

	/// <summary>
	/// Item loaded by Settext for GameManager.idItem; Craft, SetBoxJewel and SetDataItem read or
	/// write through it.
	/// </summary>
	private ItemController its;

	public GameObject IconItem;

	public tk2dTextMesh[] textMeshAll;

	public GameObject jewel;

	public GameObject systemJewel;

	public tk2dTextMesh textMeshCoinUpgrade;

	public int coinUP;

	public GameObject ShopCon;

	public GameObject btnClose;

	public GameObject Notifice;

	public GameObject Board;

	public GameObject _eff;

	public GameObject systemItemUpgrade;

	public Transform _craftTransform;

	/// <summary>
	/// Border sprite names indexed by a socket's typejewel value.
	/// </summary>
	private string[] nameBorder = new string[]
	{
		"HpBo",
		"AtkBo",
		"DefBo",
		"CritBo"
	};

	private InfoJewel Jewels0;

	private InfoJewel Jewels;

	private InfoJewel Jewels1;

	public GameObject[] BoxItemJoinRight;

	private int randomIncrease;

	public GameObject Runjoin;

	/// <summary>
	/// Current fly-in tween, kept so InstanceItem can complete it before starting another.
	/// </summary>
	private Tween _t;

	/// <summary>
	/// Last price set by SetPrice; only levels 1–4 update it.
	/// </summary>
	private int PriceJoin;

	public tk2dTextMesh textMeshPriceJoin;
}
