using UnityEngine;
public class InfoJewelOLD
{
    public int ItemID;
    public int typeOfItem;
    public int isUse;
    public int increase;
    public int priceSell;
    public string nameJewel;
    public int posInList;




    /// <summary>
    /// leveJewel is accepted but has no field here, so it is dropped.
    /// </summary>
    public static InfoJewelOLD Create(int ItemID, int typeOfItem, int isUse, int increase, int priceSell, string nameJewel, int posInList,int leveJewel)
    {
        return new InfoJewelOLD()
        {
            ItemID = ItemID,
            typeOfItem = typeOfItem,
            isUse = isUse,
            increase = increase,
            priceSell = priceSell,
            nameJewel = nameJewel,
            posInList = posInList,

        };
    }
}
