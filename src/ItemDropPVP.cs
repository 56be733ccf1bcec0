using UnityEngine;

/// <summary>
/// An item that UIArena drops into the online arena. StartItem sets it up while it is still
/// inactive; a fighter that touches it wears it (PlayerPVP.ChangeWeaponOL, acting for the
/// fighter's own client only), then PlayerPVP, by the tag "ItemPVP", plays the pick-up sound and
/// destroys it.
/// </summary>
public class ItemDropPVP : MonoBehaviour
{
    public tk2dSprite spriteItem;
    public tk2dSprite spriteLight;

    /// <summary>
    /// kind: 0 weapon, 1 head, 2 armor, 3 gloves, 4 shoes. type: the colour (0-3). id: the
    /// levelID of the item shown.
    /// </summary>
    public int kind, type, id;

    public void StartItem(int kind, int type, int id)
    {
        this.kind = kind;
        this.type = type;
        this.id = id;
        gameObject.tag = "ItemPVP";
        string nameSprite;
        switch (kind)
        {
            case 0:
                nameSprite = GameManager.namespriteWeapon[id];
                break;
            case 1:
                nameSprite = GameManager.namespriteHead[id];
                break;
            case 2:
                nameSprite = GameManager.namespriteArmor[id];
                break;
            case 3:
                nameSprite = GameManager.namespriteGlove[id];
                break;
            default:
                nameSprite = GameManager.namespriteLeg[id];
                break;
        }
        spriteItem.SetSprite(nameSprite);
        spriteLight.SetSprite(nameSprite);
        spriteLight.color = GameManager.colorLight[type];
    }

    /// <summary>
    /// A weapon is worn by its weapon type, levelID + 1 (0 being bare hands, as idWeapon counts);
    /// a piece of clothing by its levelID; both with the item's colour.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        PlayerPVP player = other.GetComponent<PlayerPVP>();
        if (player != null)
        {
            player.ChangeWeaponOL(kind == 0 ? id + 1 : id, kind, kind == 0, type);
        }
    }
}
