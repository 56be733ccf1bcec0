/*
 * Draws an icon for an item looked up by ID and opens the item dialog for it on click. SetInfo
 * fetches the item from DataController, caches its fields and calls SetImage, which sets the
 * sprites, rarity visuals and an upgrade badge. OnclickMyseft relies on InfoInUse, which Start
 * finds by the Info tag, so Start must run before a click.
 */
using UnityEngine;
using DG.Tweening;

public class ItemInUse : MonoBehaviour
{
    public tk2dSprite spriteItem;
    public tk2dSprite spriteLight;
    public tk2dSprite spriteBorderBox;
    public tk2dSprite spriteBgBox;
    public tk2dSprite spriteBG_Upgrade;
    public GameObject Bg_Upgrade;
    public tk2dTextMesh textMeshLevelUpgrade;
    /// <summary>
    /// Copied from the looked-up item by SetInfo, and used by OnclickMyseft to load the item's
    /// details.
    /// </summary>
    public int ItemID;
    public int levelID;
    public int typeOfItem;
    public int colorItem;
    int levelUpgrade;
    /// <summary>
    /// Weapon subtype; it selects the inner index of GameManager.nameWeapon for slot 0.
    /// </summary>
    public int typeOfWp;
    public GameObject EffPurple;
    public GameObject EffYellow;

    GameObject InfoInUse;
    ItemController Items;
    void Start()
    {
        InfoInUse = GameObject.FindGameObjectWithTag("Info");
    }

    //--------------
    public void SetInfo(int id)
    {
        // All displayed fields come from this one lookup. SetImage must run after them because it
        // reads only these cached copies.
        Items = DataController.GetListItemByID(id);
        ItemID = Items.ItemID;
        levelID = Items.levelID;
        typeOfItem = Items.typeOfItem;
        colorItem = Items.Information.color;
        levelUpgrade = Items.Information.levelUpgrade;
        typeOfWp = Items.typesOfWeapon;
        SetImage();
    }
    /// <summary>
    /// Puts the dialog into table 1 with click type 0, moves it to (0, 0, -2) and loads this item.
    /// IconItem is assigned only after GetInfo has run.
    /// </summary>
    void OnclickMyseft()
    {
        InfoInUse.GetComponent<DialogInfomationItem>().typeofTable = 1;
        InfoInUse.GetComponent<DialogInfomationItem>().typeClick = 0;
        InfoInUse.transform.position = new Vector3(0,0,-2);
        InfoInUse.GetComponent<DialogInfomationItem>().GetInfo(ItemID);
        InfoInUse.GetComponent<DialogInfomationItem>().IconItem = gameObject;
    }

    void SetImage()
    {
        // Only turns effects on; colors 0 to 2 and later calls never switch either effect off
        // here.
        if(colorItem == 3)
        {
            EffYellow.SetActive(true);
        }else if( colorItem == 4)
        {
            EffPurple.SetActive(true);
        }
        switch (typeOfItem)
        {
            case 0:
                // Weapons index a two-level table by level and then by subtype, unlike the flat
                // arrays used for the other slots.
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
        // The badge appears only for upgraded items and is never hidden here. Its sprite comes
        // from colorBg_Upgrade's five entries, so colorItem is read as 0 to 4, and a level of 3
        // shows as "+3".
        if(levelUpgrade > 0)
        {
            Bg_Upgrade.SetActive(true);
            spriteBG_Upgrade.SetSprite(colorBg_Upgrade[colorItem]);
            textMeshLevelUpgrade.text = "+"+ levelUpgrade.ToString();
            textMeshLevelUpgrade.Commit();
        }
    }

    /// <summary>
    /// Field initializers run when the component is created, so this array exists before SetImage
    /// uses it, even though it is declared last.
    /// </summary>
    string[] colorBg_Upgrade = new string[5] { "white", "green", "blue", "yellow", "purple" };
}
