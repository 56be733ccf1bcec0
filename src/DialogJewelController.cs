/*
 * Drives the jewel detail dialog. GetInfoItemShop looks a jewel up by ID, copies its type, list
 * position, bonus and level into fields, shows one of three button sets according to typeOfClick,
 * and fills in the sprite and texts. The button handlers then either sell the jewel for gems,
 * unequip it from an item or clear a join slot, and notify SystemJewel and
 * SystemUpgradeController. Every handler except OnclickSell ends with OnTap, which moves the
 * dialog to a fixed position.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DialogJewelController : MonoBehaviour
{
    public int typeOfClick;
    InfoJewel Jewels; 
    int postInList;
    public int typeOfItem;
    public int increase;
    public int level;
    public int IdPos;
    /// <summary>
    /// The three arrays below are indexed by the jewel's typeOfItem, so they must keep the same
    /// order and four entries each.
    /// </summary>
    string[] nameJewel = new string[]{"Ruby","Emerald","Sapphies","Citrine"};
    string[] nametypeJewel = new string[]{"Health","Damage","Armor","Crit"};
    Color[] colorLight = new Color[]
    {
        new Color(1,0,0,1),
        new Color(0.3f,1,0,1),
        new Color(0,0.8f,1,1),
        new Color(1,1,0,1)
    };
    public tk2dSprite spriteItem;
    public tk2dTextMesh texhMeshNamejewel;
    public tk2dTextMesh texhMeshIncrease;
    public tk2dTextMesh TextMeshpriceJewel;
    public GameObject IconItem;
    /// <summary>
    /// Sell price by jewel level. SetImage and OnclickOK both read price[level], so level must stay
    /// within 0 to 5.
    /// </summary>
    int[] price = new int[] {5,5,10,20,50,100};
    public SystemJewel systemjewel;
    public SystemUpgradeController systemUP;
    public GameObject noti;
    public GameObject btnSell;
    public GameObject Unequip;
    public GameObject UnequipJoin;

    public void GetInfoItemShop(int IDitem)
    {
        Jewels = DataController.GetJewelByID(IDitem);
        // When no jewel comes back, no field, button or text in the dialog is changed.
        if (Jewels != null)
        {
            typeOfItem = Jewels.typeOfItem;
            postInList = Jewels.posInList;
            increase = Jewels.increase ;
            level = Jewels.leveJewel;
            // typeOfClick 1 shows only Unequip, 0 shows only Sell, and any other value shows only
            // UnequipJoin.
            if (typeOfClick == 1)
            {
                btnSell.SetActive(false);
                Unequip.SetActive(true);
                UnequipJoin.SetActive(false);
            }
            else if (typeOfClick == 0) {
                btnSell.SetActive(true);
                Unequip.SetActive(false); 
                UnequipJoin.SetActive(false);
            }
            else {
                UnequipJoin.SetActive(true);
                btnSell.SetActive(false);
                Unequip.SetActive(false); 
            }
            SetImage();
        }
    }
    void SetImage()
    {
        
        // The sprite table is indexed by level-1 while the price uses level itself: a level 2
        // jewel of type 0 uses GameManager.nameJewel[0][1], its title reads "Ruby + 2" and its
        // price shows price[2] = 10.
        spriteItem.SetSprite(GameManager.nameJewel[typeOfItem][level-1]);
        texhMeshNamejewel.text = nameJewel[typeOfItem]+" + "+ level .ToString();
        texhMeshNamejewel.Commit();
        texhMeshNamejewel.color = colorLight[typeOfItem];
        
        texhMeshIncrease.text = "+"+increase.ToString()+"%" +nametypeJewel[typeOfItem];
        TextMeshpriceJewel.text = price[level].ToString();
        TextMeshpriceJewel.Commit();
    }
    /// <summary>
    /// Parks the dialog at y = 15, the shared last step of the OK, No and unequip handlers.
    /// </summary>
    void OnTap()
    {
        transform.position = new Vector3(0,15,-2); 
    }

    void OnclickSell()
    {
        AudioController.Instance.SoundbuttonAll();
        noti.SetActive(true);
    }
    void OnclickOK()
    {
        AudioController.Instance.SoundSellItem();
        noti.SetActive(false);
        // The ObscuredInt is unwrapped to int, the price is added, and the sum is wrapped again;
        // the amount added is the same price[level] shown on the dialog.
        GameManager.totalGem =(ObscuredInt) ((int)GameManager.totalGem + price[level]);
        // The bag entry is dropped before systemjewel's calls run. The icon leaves
        // GameManager.ListJewels only when GameManager.idItem is -1, but it is destroyed in every
        // case.
        DataController.JewelBags.Remove(Jewels);
        if((int)GameManager.idItem == -1)
        GameManager.ListJewels.Remove(IconItem);
        Destroy(IconItem);
        
        systemjewel.InstanceAnDelete();
        systemjewel.SapXep();
        OnTap();
    }
    void OnclickNo()
    {
        AudioController.Instance.SoundbuttonAll();
        noti.SetActive(false);
        OnTap();
    }
    void OnclickUnEquip()
    {
        AudioController.Instance.SoundSellItem();
         // Unlike selling, this reaches the bag entry through its stored list position rather than
         // the Jewels reference, so postInList must still match the jewel's index in JewelBags.
         DataController.JewelBags[postInList].isUse = 0;
        systemUP.SetDataItem( IdPos);
        systemjewel.InstanceAnDelete();
        OnTap();
    }
    void OnclickUnEquipJoin()
    {
        AudioController.Instance.SoundSellItem();
        // Both join arrays are reset to -1 at IdPos before SetBoxJoin and InstanceJoin run.
        GameManager.IdjewelJoin[IdPos] = -1;
        GameManager.typeJoinJewel[IdPos] = -1;
        Destroy(IconItem);
        systemUP.SetBoxJoin();
        systemjewel.InstanceJoin();
        OnTap();
    }
}
