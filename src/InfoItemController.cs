/*
 * Shows one item icon in a list. SetData looks the item up by ID in DataController and copies its
 * ID, level, type, color tier, list position, upgrade level and weapon type into fields. SetImage
 * then draws the sprites, tier glow, frame, background and upgrade badge. Tapping the icon fills
 * the dialog tagged "Info" with this item, and during one tutorial step it also moves the shop
 * tutorial on. Start must run before OnclickItem, because both tagged objects are found there.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class InfoItemController : MonoBehaviour {

    public int ItemID;
    public int levelID;
    public int typeOfItem;
    public int PosInList;
    public int colorItem;
    int levelUpgrade;
    int typeOfWp;
    GameObject Info;
    ItemController Items;
    public tk2dSprite spriteItem;
    public tk2dSprite spriteLight;
    public tk2dSprite spriteBorderBox;
    public tk2dSprite spriteBgBox;
    public tk2dSprite spriteBG_Upgrade;
    /// <summary>
    /// Upgrade badge sprite names indexed by colorItem. colorItem also indexes GameManager's light,
    /// border and background tables, so it must stay within 0 to 4.
    /// </summary>
    string[] colorBg_Upgrade = new string[]
    {
        "white",
        "green",
        "blue",
        "yellow",
        "purple"
    };
    public GameObject Bg_Upgrade;
    public tk2dTextMesh textMeshLevelUpgrade;
    public GameObject EffPurple;
    public GameObject EffYellow;
    private GameObject ShopCon;
	// Use this for initialization
	void Start () {
        Info = GameObject.FindGameObjectWithTag("Info");
        ShopCon = GameObject.FindGameObjectWithTag("Shop");
	}
	public void OnclickItem()
    {
        AudioController.Instance.SoundbuttonAll();
        // The dialog is configured and moved to (0, 0, -2) before GetInfo loads the item. IconItem
        // and numberinList are assigned only after GetInfo returns.
        Info.GetComponent<DialogInfomationItem>().typeofTable = 0;
        Info.GetComponent<DialogInfomationItem>().typeClick = 1;
        Info.transform.position = new Vector3(0, 0, -2);
        Info.GetComponent<DialogInfomationItem>().GetInfo(ItemID);
        Info.GetComponent<DialogInfomationItem>().IconItem = this.gameObject;
        Info.GetComponent<DialogInfomationItem>().numberinList = PosInList;
        // The single & evaluates both sides. The tutorial moves on only when Tutorial is 1 and
        // TutorialNoSave is 2.
        if (GameManager.Tutorial == 1 & (int)GameManager.TutorialNoSave == 2)
        {
          
            ShopCon.GetComponent<ShopController>().Movetutorial(0);
        }
        
    }
    public void SetData(int id )
    {
        // Every field below comes from the looked-up item, and SetImage reads only these copies.
        Items = DataController.GetListItemByID(id);
        ItemID = Items.ItemID;
        levelID = Items.levelID;
        typeOfItem = Items.typeOfItem;
        colorItem = Items.Information.color;
        PosInList = Items.posList;
        levelUpgrade = Items.Information.levelUpgrade;
        typeOfWp = Items.typesOfWeapon;
        SetImage();
    }
    public void SetImage()
    {
        // Color 3 switches on EffYellow and color 4 switches on EffPurple. SetImage never switches
        // either one off, and never hides Bg_Upgrade, so an icon reused for another item keeps
        // them.
        if (colorItem == 3)
            EffYellow.SetActive(true);
        else if (colorItem == 4)
            EffPurple.SetActive(true);
        // Weapons look up a two-level table by level and weapon type, while every other type uses
        // a flat table by level. A typeOfItem outside 0 to 5 leaves both sprites unchanged.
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
        // The badge appears only for upgraded items: levelUpgrade 3 with colorItem 2 shows "+3" on
        // the "blue" background.
        if (levelUpgrade > 0)
        {
            Bg_Upgrade.SetActive(true);
            spriteBG_Upgrade.SetSprite(colorBg_Upgrade[colorItem]);
            textMeshLevelUpgrade.text = "+"+levelUpgrade.ToString();
            textMeshLevelUpgrade.Commit();
        }
    }
  
}
