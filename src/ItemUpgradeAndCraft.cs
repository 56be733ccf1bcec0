/*
 * Draws one owned item in the upgrade and craft list and passes clicks to the upgrade panel.
 * SetData(id) copies the item's fields from DataController into this component and then calls
 * SetImage. SetImage picks the sprite, rarity frame, tint, glow effect and upgrade badge. Start
 * only caches the objects tagged BoxItem and Shop, which OnclickItem uses; SetData does not need
 * them.
 */
using UnityEngine;
using DG.Tweening;
public class ItemUpgradeAndCraft : MonoBehaviour
{
    public int ItemID;
    public int levelID;
    public int typeOfItem;
    public int PosInList;
    public int colorItem;
    public int typeOfWp;
    public int coinUpgrade;
    private int levelUpgrade;
    public tk2dSprite spriteItem, spriteLight, spriteBorderBox, spriteBgBox , spriteBG_Upgrade;
    public GameObject  Bg_Upgrade ;
    private ItemController Items;
    public tk2dTextMesh textMeshLevelUpgrade;
    private GameObject systemUpgrade;
    /// <summary>
    /// Badge sprite names, indexed by colorItem, so colorItem must lie in 0–4 whenever levelUpgrade
    /// is above 0.
    /// </summary>
    string[] colorBg_Upgrade = { "white" , "green" , "blue" , "yellow" , "purple" };
    public GameObject EffPurple , EffYellow;
    private GameObject ShopCon;
    void Start()
    {
        systemUpgrade = GameObject.FindGameObjectWithTag("BoxItem");
        ShopCon = GameObject.FindGameObjectWithTag("Shop");
    }
    public void SetData(int id)
    {
        Items = DataController.GetListItemByID(id);
        ItemID = Items.ItemID;
        levelID = Items.levelID;
        typeOfItem = Items.typeOfItem;
        colorItem = Items.Information.color;
        PosInList = Items.posList;
        typeOfWp = Items.typesOfWeapon;
        coinUpgrade = Items.Information.priceUpgrade;
        levelUpgrade = Items.Information.levelUpgrade;
        SetImage();

    }
    public void OnclickItem()
    {
        AudioController.Instance.SoundbuttonAll();
        // IconItem is assigned before InstanceItem, so the controller already holds this icon when
        // InstanceItem runs.
        systemUpgrade.GetComponent<SystemUpgradeController>().IconItem = this.gameObject;
        systemUpgrade.GetComponent<SystemUpgradeController>().InstanceItem(ItemID);

        // When the upgrade tab index is 1, SetBoxJewel also runs, after InstanceItem has received
        // this item.
        if ((int)GameManager.IdtabUpgrade == 1)
        {
            systemUpgrade.GetComponent<SystemUpgradeController>().SetBoxJewel();
        }
        // Movetutorial(4) runs only when both tutorial counters equal 2. With bools, & evaluates
        // both sides but gives the same result as &&.
        if (GameManager.Tutorial == 2 & (int)GameManager.TutorialNoSave == 2)
        {
            ShopCon.GetComponent<ShopController>().Movetutorial(4);
        }



    }
    public void SetImage()
    {
        // Colour 3 turns on the yellow effect and colour 4 the purple one; any other colour
        // switches on neither.
        if (colorItem == 3) { EffYellow.SetActive(true); }
        else if (colorItem == 4) { EffPurple.SetActive(true); }


        switch (typeOfItem)
        {
            case 0:
                // Weapons use a two-level table, indexed first by levelID and then by typeOfWp;
                // the other types use one sprite per levelID.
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

       // The badge shows only for upgraded items. For example, levelUpgrade 3 with colorItem 2
       // gives the "blue" badge and the text "+3". Commit makes tk2dTextMesh rebuild its mesh with
       // the new text.
       if(levelUpgrade > 0)
        {
            Bg_Upgrade.SetActive(true);

            spriteBG_Upgrade.SetSprite(colorBg_Upgrade[colorItem]);
            textMeshLevelUpgrade.text = "+" + levelUpgrade.ToString();
            textMeshLevelUpgrade.Commit();
        }

    }
}
