/*
 * Shows one shop slot. On Start it finds the dialog object tagged "Info" and fills four tk2d
 * sprites from GameManager name tables. The item table is picked by typeOfItem, the entry by
 * levelID, and the rarity frame and tint by colorItem. A click passes the same three values to
 * DialogInfomationItem. typeOfItem, levelID and colorItem must be set before Start, because
 * SetData reads them only there.
 */
using UnityEngine;
using DG.Tweening;
public class ItemShop : MonoBehaviour
{
    public int typeOfItem;
    public int levelID;
    public int colorItem;

    private GameObject InfoItemShop;
    public tk2dSprite spriteItem,spriteLight ,  spriteBorderBox,   spriteBgBox     ;



    void Start()
    {
        InfoItemShop = GameObject.FindGameObjectWithTag("Info");
        
        SetData();
    }
    void OnclickMySeft()
    {
        // The mode value 2 is written before GetInfoItemShop runs, so that call already sees it.
        InfoItemShop.GetComponent<DialogInfomationItem>().typeofTable = 2;
        InfoItemShop.transform.position = new Vector3(0,0,-2);
        InfoItemShop.GetComponent<DialogInfomationItem>().GetInfoItemShop(typeOfItem , levelID , colorItem);
    }

    void SetData()
    {
        // The item and its glow share one sprite name. A typeOfItem outside 0–5 leaves both
        // sprites unchanged, but the colour steps below still run.
        switch (typeOfItem)
        {
            case 0:
                spriteItem.SetSprite(GameManager.namespriteWeapon[levelID]);
                spriteLight.SetSprite(GameManager.namespriteWeapon[levelID]);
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
    }
}
