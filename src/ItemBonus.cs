/*
 * Turns a dropped reward into an inventory entry. When the object starts, it draws the icon for
 * its type, level and color tier, then rolls random stats and adds a new ItemController to
 * DataController.ItemBags. The roll starts from the base item returned by
 * DataController.GetInfoItemBytype. It then picks a special effect with its percentage, and for
 * each of three jewel sockets picks one of two socket types that depend on the item type. Each
 * started ItemBonus raises GameManager.CountList once and adds one item.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemBonus : MonoBehaviour {
    ItemController Items;
    public tk2dSprite spriteItem;
    public tk2dSprite spriteLight;
    public tk2dSprite spriteBorderBox;
    public tk2dSprite spriteBgBox;
    public tk2dTextMesh textMeshName;
    /// <summary>
    /// Names for non-weapon items, indexed by levelItem, so levelItem must stay below 17 for them.
    /// </summary>
    string[] nameItemClothes = new string[]
    {  "Shard",
        "Vanquisher",
        "Bull",
        "Divine" ,
        "Betrayer",
        "Thorn",
        "Bat",
        "Ronin" ,
        "Hawk"  ,
        "Monster",
        "Nightfall",
        "Pyramid",
        "God Slayer",
        "Anubis",
        "Eternity",
        "Nazi",
        "Vengeance"
    };
    /// <summary>
    /// Weapon names indexed by levelItem; with 11 entries, weapon levels run 0 to 10.
    /// </summary>
    string[] nameItemWeapon = new string[]
    { "Wolf",
        "Ugly and Beauty",
        "The Oculus",
        "Betrayal",
        "Thunder",
        "Storm",
        "Brutality",
        "Nightglow",
        "Perdition",
        "Seism"     ,
        "Illusion"
    };
    ItemController itemGet;
    public int numbercolor;
    public int typesItemDrop;
    public int levelItem;
    int countItem;
    
    public GameObject EffTim;
    public GameObject EffVang;
	// Use this for initialization
	void Start () {
       // SetImage runs before AddItemToList. Both read numbercolor, typesItemDrop and levelItem,
       // so these must be set before Start runs.
       SetImage();
       AddItemToList();
	}
	
    ///////Set Image cho Icon
    public void SetImage()
    {
        // Color 3 switches on EffVang and color 4 switches on EffTim; numbercolor also indexes
        // GameManager's light, border and background tables.
        if (numbercolor == 3)
            EffVang.SetActive(true);
        else if (numbercolor == 4)
            EffTim.SetActive(true);
        // Unlike the inventory icon, weapons here use the flat namespriteWeapon table by level
        // only, with no weapon-type index. A type outside 0 to 5 leaves both sprites unchanged.
        switch (typesItemDrop)
        {
            case 0:
                spriteItem.SetSprite(GameManager.namespriteWeapon[levelItem]);
                spriteLight.SetSprite(GameManager.namespriteWeapon[levelItem]);
                break;
            case 1:
                spriteItem.SetSprite(GameManager.namespriteHead[levelItem]);
                spriteLight.SetSprite(GameManager.namespriteHead[levelItem]);
                break;
            case 2:
                spriteItem.SetSprite(GameManager.namespriteArmor[levelItem]);
                spriteLight.SetSprite(GameManager.namespriteArmor[levelItem]);
                break;
            case 3:
                spriteItem.SetSprite(GameManager.namespriteGlove[levelItem]);
                spriteLight.SetSprite(GameManager.namespriteGlove[levelItem]);
                break;
            case 4:
                spriteItem.SetSprite(GameManager.namespriteLeg[levelItem]);
                spriteLight.SetSprite(GameManager.namespriteLeg[levelItem]);
                break;
            case 5:
                spriteItem.SetSprite(GameManager.namespriteWing[levelItem]);
                spriteLight.SetSprite(GameManager.namespriteWing[levelItem]);
                break;
        }
        spriteLight.color = GameManager.colorLight[numbercolor];
        spriteBorderBox.SetSprite(GameManager.nameBorderBox[numbercolor]);
        spriteBgBox.SetSprite(GameManager.nameBgBox[numbercolor]);
        // The name text takes the same tier color as the glow sprite.
        textMeshName.color = GameManager.colorLight[numbercolor];
        if (typesItemDrop == 0)
       {
            textMeshName.text = nameItemWeapon[levelItem];
            textMeshName.Commit();
        } else
        {
            textMeshName.text = nameItemClothes[levelItem];
            textMeshName.Commit();
        }
    }
    /// <summary>
    /// Every describe value from 0 to 7 has a case, so a fresh roll always overwrites this before
    /// it is stored.
    /// </summary>
    int randomPercent;
    public void AddItemToList()
    {
        // CountList is raised first, and its new value becomes the ID of the item created at the
        // end.
        GameManager.CountList++;
        // The int overload of Random.Range excludes its upper bound, so each roll is 0 or 1. All
        // three rolls are drawn even for types that ignore them.
        int randomjewel_1 = UnityEngine.Random.Range(0, 2);
        int randomjewel_2 = UnityEngine.Random.Range(0, 2);
        int randomjewel_3 = UnityEngine.Random.Range(0, 2);
        // itemGet.Information is edited in place below, then copied field by field into a new
        // Info.
        itemGet = DataController.GetInfoItemBytype(typesItemDrop,levelItem,numbercolor);
        //Describe 
       
        int describe;
        // Weapons roll a special from 0 to 7 and other types from 0 to 6, so special 7 only
        // appears on weapons.
        if (typesItemDrop == 0)
        {
            describe = UnityEngine.Random.Range(0,8);//  Describe Type = 0
            
        }    else 
        {
             describe = UnityEngine.Random.Range(0,7);
        }
        itemGet.Information.numberSpecial = describe;
        // Each special has its own percent range with the upper bound excluded: special 4 gives 20
        // to 25, special 6 gives 10 to 20, and special 7 gives 1 to 4.
        switch (describe)
        {
            case 0:
            randomPercent = UnityEngine.Random.Range(3,9);
                break;
            case 1:
                randomPercent = UnityEngine.Random.Range(5,11);
                break;
            case 2:
                randomPercent = UnityEngine.Random.Range(2,7);
                break;
            case 3:
                randomPercent = UnityEngine.Random.Range(5,11);
                break;
            case 4:
                randomPercent = UnityEngine.Random.Range(20,26);
                break;
            case 5:
                randomPercent = UnityEngine.Random.Range(10,16);
                break;
            case 6:
                randomPercent =UnityEngine.Random.Range(10,21);

                break;
            case 7:
                randomPercent =UnityEngine.Random.Range(1,5);
                break;
            default:
            break;
        }

        itemGet.Information.percentSpecial = randomPercent ; 

        // Weapons and gloves get socket type 1 or 3, while head, armor and legs get 0 or 2, each
        // socket chosen independently. For example, rolls 0, 1, 0 on a glove give sockets 1, 3, 1.
        // Type 5 and any other type keep the socket types returned by GetInfoItemBytype.
        switch (typesItemDrop)
        {
            case 0://Weapon
                if (randomjewel_1 ==0)
                    itemGet.Information.typejewel1 = 1;
                else 
                    itemGet.Information.typejewel1 = 3;
                if (randomjewel_2 ==0)
                    itemGet.Information.typejewel2 = 1;
                else 
                    itemGet.Information.typejewel2 = 3;
                if (randomjewel_3 ==0)
                    itemGet.Information.typejewel3 = 1;
                else 
                    itemGet.Information.typejewel3 = 3;
                 
                break;
            case 1://Head
                  if (randomjewel_1 ==0)
                    itemGet.Information.typejewel1 = 0;
                else 
                    itemGet.Information.typejewel1 = 2;
                if (randomjewel_2 ==0)
                    itemGet.Information.typejewel2 = 0;
                else 
                    itemGet.Information.typejewel2 = 2;
                if (randomjewel_3 ==0)
                    itemGet.Information.typejewel3 = 0;
                else 
                    itemGet.Information.typejewel3 = 2;
                break;
            case 2://Armor
                if (randomjewel_1 ==0)
                    itemGet.Information.typejewel1 = 0;
                else 
                    itemGet.Information.typejewel1 = 2;
                if (randomjewel_2 ==0)
                    itemGet.Information.typejewel2 = 0;
                else 
                    itemGet.Information.typejewel2 = 2;
                if (randomjewel_3 ==0)
                    itemGet.Information.typejewel3 = 0;
                else 
                    itemGet.Information.typejewel3 = 2;
                break;
            case 3://Glove
                if (randomjewel_1 ==0)
                    itemGet.Information.typejewel1 = 1;
                else 
                    itemGet.Information.typejewel1 = 3;
                if (randomjewel_2 ==0)
                    itemGet.Information.typejewel2 = 1;
                else 
                    itemGet.Information.typejewel2 = 3;
                if (randomjewel_3 ==0)
                    itemGet.Information.typejewel3 = 1;
                else 
                    itemGet.Information.typejewel3 = 3;
                 break;
            case 4://Legs
                   if (randomjewel_1 ==0)
                    itemGet.Information.typejewel1 = 0;
                else 
                    itemGet.Information.typejewel1 = 2;
                if (randomjewel_2 ==0)
                    itemGet.Information.typejewel2 = 0;
                else 
                    itemGet.Information.typejewel2 = 2;
                if (randomjewel_3 ==0)
                    itemGet.Information.typejewel3 = 0;
                else 
                    itemGet.Information.typejewel3 = 2;
                break;

            default:
                break;
        }

        // Every field, including the rolled special, percentage and socket types, is passed in
        // order to build the Info that gets stored.
        Info info = Info.Create(itemGet.Information.color,itemGet.Information.levelUpgrade
        ,itemGet.Information.hp,itemGet.Information.attack,itemGet.Information.armor,itemGet.Information.crit,itemGet.Information.coinCost
        ,itemGet.Information.priceSell,itemGet.Information.levelWear,itemGet.Information.priceUpgrade
        ,itemGet.Information.priceBuy,itemGet.Information.name,itemGet.Information.jewel1,itemGet.Information.jewel2,itemGet.Information.jewel3,itemGet.Information.typejewel1,itemGet.Information.typejewel2,itemGet.Information.typejewel3,
        itemGet.Information.numberSpecial,itemGet.Information.percentSpecial,itemGet.Information.Increase1,itemGet.Information.Increase2,itemGet.Information.Increase3);

        // ItemBags.Count is read before Add, so it equals the index the new entry gets: with four
        // items already in the bag, the item is created with 4 and stored at index 4.
        ItemController Item = ItemController.Create(GameManager.CountList, levelItem,typesItemDrop,info, 0, DataController.ItemBags.Count,0, 0
        , itemGet.Information.hp, itemGet.Information.attack, itemGet.Information.armor ); 
        DataController.ItemBags.Add(Item);// add ItemBox vào danh sách quản lý
    }
}
