/*
 * Fills a display box for an existing ItemController. The rarity in Information.color chooses the
 * glow tint, the border, the background and a yellow or purple effect, and typeOfItem with levelID
 * chooses the sprite.
 */
using UnityEngine;

public class ItemDropShow : MonoBehaviour
{

    public tk2dSprite spriteItem;
    public tk2dSprite spriteLight;
    public tk2dSprite spriteBorderBox;
    public tk2dSprite spriteBgBox;
    public GameObject EffPurple;
    public GameObject EffYellow;
    //------------
    public void SetData(ItemController item)
    {
        // Color 3 shows the yellow effect and color 4 the purple one, switching the other off.
        // Colors below 3 leave both effects as they were.
        if (item.Information.color == 3) {
            EffYellow.SetActive(true);
            EffPurple.SetActive(false);
        } else if (item.Information.color == 4) {
            EffPurple.SetActive(true);
            EffYellow.SetActive(false);
        }
        // Slots 0 to 5 each have a sprite array indexed by levelID. Weapons use namespriteWeapon
        // here, without any weapon subtype.
        switch (item.typeOfItem)
        {

            case 0:

                spriteItem.SetSprite(GameManager.namespriteWeapon[item.levelID]);
                spriteLight.SetSprite(GameManager.namespriteWeapon[item.levelID]);
                break;
            case 1:
                spriteItem.SetSprite(GameManager.namespriteHead[item.levelID]);
                spriteLight.SetSprite(GameManager.namespriteHead[item.levelID]);
                break;
            case 2:
                spriteItem.SetSprite(GameManager.namespriteArmor[item.levelID]);
                spriteLight.SetSprite(GameManager.namespriteArmor[item.levelID]);
                break;
            case 3:
                spriteItem.SetSprite(GameManager.namespriteGlove[item.levelID]);
                spriteLight.SetSprite(GameManager.namespriteGlove[item.levelID]);
                break;
            case 4:
                spriteItem.SetSprite(GameManager.namespriteLeg[item.levelID]);
                spriteLight.SetSprite(GameManager.namespriteLeg[item.levelID]);
                break;
            case 5:
                spriteItem.SetSprite(GameManager.namespriteWing[item.levelID]);
                spriteLight.SetSprite(GameManager.namespriteWing[item.levelID]);
                break;
        }
        // The same color indexes colorLight, nameBorderBox and nameBgBox, so it must stay within
        // all three arrays.
        spriteLight.color = GameManager.colorLight[item.Information.color];
        spriteBorderBox.SetSprite(GameManager.nameBorderBox[item.Information.color]);
        spriteBgBox.SetSprite(GameManager.nameBgBox[item.Information.color]);

    }
}
