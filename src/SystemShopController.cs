/*
 * Shows a shop board that scales in with a bounce when enabled. It switches between five tabs,
 * each with on/off buttons and a content panel, chosen by the clicked button's index.
 */
using DG.Tweening;
using UnityEngine;

public class SystemShopController : MonoBehaviour
{
	private void OnEnable()
	{
		this.Board.transform.DOScale(1f, 0.75f).SetEase(Ease.OutBack);
	}

	public void OnclickBtnAllShop(tk2dUIItem uiitem)
	{
		AudioController.Instance.SoundbuttonAll();
		int index = uiitem.gameObject.GetComponent<IndexController>().index;
		this.OpenTab(index);
	}

	/// <summary>
	/// Always walks five entries, so each of the three arrays needs at least five elements; an itab
	/// outside 0–4 turns every tab off.
	/// </summary>
	public void OpenTab(int itab)
	{
		for (int i = 0; i < 5; i++)
		{
			if (i == itab)
			{
				this.btnAllShopON[i].SetActive(true);
				this.btnAllShopOFF[i].SetActive(false);
				this.systemAllShop[i].SetActive(true);
			}
			else
			{
				this.btnAllShopON[i].SetActive(false);
				this.btnAllShopOFF[i].SetActive(true);
				this.systemAllShop[i].SetActive(false);
			}
		}
	}

	private void OnclickClose()
	{
		AudioController.Instance.SoundbuttonAll();
		// Shrinking the board back to 0.1 lets the next OnEnable tween grow it from small again.
		this.Board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		base.gameObject.SetActive(false);
	}

	public GameObject[] btnAllShopON;

	public GameObject[] btnAllShopOFF;

	public GameObject[] systemAllShop;

	public GameObject Board;
}
