/*
 * Sells chests for gems from buttons whose IndexController index picks the price tier. A purchase
 * deducts gems and spawns a Bonus object told how many items to grant and which tier. countItem
 * holds unused bag items plus what this panel has just granted, so the bag stays at 40 items or
 * fewer. When the bag is full, a notice is spawned and every notice in GameManager.ListNoti is
 * restacked. When gems are short, ShopCon flags the gem text instead.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;

public class SystemChestController : MonoBehaviour
{
    /// <summary>
    /// Indexed by the button's index, so buttons must use 0 to 5; tier 0 costs 20 gems for one
    /// chest or 150 for ten.
    /// </summary>
    private int[] priceOneChest = {20,40,60,100,130,250};
    private int[] priceTenChest = {150,300,500,800,1000,2000};
    public GameObject Bonus;
    private void OnEnable()
    {
        // Empties the shared notice list so stacking for this panel starts from its own first
        // notice.
        GameManager.ListNoti.Clear();
        TinhItem();
    }
    private int countItem;
    public GameObject Notifice;
    public ShopController ShopCon;
    private void OnclickOpenOneChest(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundbuttonAll();
        int indexButton = uiitem.gameObject.GetComponent<IndexController>().index;
        if((int)GameManager.totalGem >= priceOneChest[indexButton])
        {
            // Allowed while fewer than 40 items are counted, so at 39 one more chest brings the
            // count to exactly 40.
            if (countItem < 40)
            {
                GameManager.totalGem -= priceOneChest[indexButton];
                GameObject tempBonus = Instantiate(Bonus, new Vector3(0,0,-1),Quaternion.identity);
                tempBonus.GetComponent<BonusChest>().numberItem = 1;
                tempBonus.GetComponent<BonusChest>().idChest = indexButton;
                countItem += 1;
            }
            else {
                AudioController.Instance.SoundError();
                GameObject noti = Instantiate(Notifice, new Vector3(0, 1.8f, -2), Quaternion.identity);
                GameManager.ListNoti.Add(noti);
                for (int y = 0; y < GameManager.ListNoti.Count; y++)
                {
                    // Newest notice sits at y 1.8 and each older one 0.4 higher: with three
                    // notices, indexes 0, 1 and 2 move to 2.6, 2.2 and 1.8 over 0.1 seconds.
                    GameManager.ListNoti[y].transform.DOMoveY(1.8f + 0.4f * (GameManager.ListNoti.Count - (y + 1)), 0.1f).SetEase(Ease.Linear);
                }
            }
        }
        else {
            ShopCon.ChangeColortextGem();
        }   
    }
    private void OnclickOpenTenChest(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundbuttonAll();
        int indexButton = uiitem.gameObject.GetComponent<IndexController>().index;
        if ((int)GameManager.totalGem >= priceTenChest[indexButton])
        {
            // Ten items fit only when the count is 30 or less: 30 becomes 40, while 31 is refused.
            if (countItem <= 30)
            {
                GameManager.totalGem -= priceTenChest[indexButton];
                GameObject tempBonus = Instantiate(Bonus, new Vector3(0, 0, -1), Quaternion.identity);
                tempBonus.GetComponent<BonusChest>().numberItem = 10;
                tempBonus.GetComponent<BonusChest>().idChest = indexButton;
                countItem += 10;
            }
            else
            {
                GameObject noti = Instantiate(Notifice, new Vector3(0, 1.8f, -2), Quaternion.identity);
                GameManager.ListNoti.Add(noti);
                for (int y = 0; y < GameManager.ListNoti.Count; y++)
                {
                    GameManager.ListNoti[y].transform.DOMoveY(1.8f + 0.4f * (GameManager.ListNoti.Count - (y + 1)), 0.1f).SetEase(Ease.Linear);
                }
            }
        }
        else
        {
            ShopCon.ChangeColortextGem();
        }
    }
    /// <summary>
    /// Counts bag items whose isUse is 0; called from OnEnable and from a chest's OK. Each open
    /// adds its rewards to the count meanwhile, so chests opened in a row are checked too.
    /// </summary>
    public void TinhItem( )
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
}
