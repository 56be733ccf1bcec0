using UnityEngine;

/// <summary>
/// Holds one owned item with its Info record and its current HP, ATK and armor, which are stored
/// apart from the base values in Information.
/// </summary>
public class ItemController {
     public int ItemID;
    public int levelID;
    public int typeOfItem;
    public int isUse;
    public int posList;

    public int typesOfWeapon;
    public Info Information;
    public int soldOut;
    public float currentHP;
    public int currentATK;
    public int currentarmor;

    /// <summary>
    /// Information is kept by reference, so items built from the same Info object share one stats
    /// record.
    /// </summary>
    public static ItemController Create(int ItemID, int levelID,int typeOfItem, Info Information,int isUse,int posList,int typesOfWeapon,int soldOut,float currentHP, int currentATK , int currentarmor)
    {
        return new ItemController()
        {
            ItemID = ItemID,
            levelID = levelID,
            typeOfItem = typeOfItem,
            Information = Information,
            isUse = isUse,
            posList = posList,
            typesOfWeapon = typesOfWeapon,
            soldOut = soldOut,
           currentHP=currentHP,
           currentATK=currentATK,
           currentarmor=currentarmor
           

        };

    }
       
}
