using UnityEngine;
public class InfoJewel
{
    public int ItemID;
    public int typeOfItem;
    public int isUse;
    public int increase;
    public int priceSell;
    public string nameJewel;
    public int posInList;
    public int leveJewel;




    /// <summary>
    /// Only copies the arguments; no range checks are made on isUse, posInList or leveJewel.
    /// </summary>
    public static InfoJewel Create(int ItemID, int typeOfItem, int isUse, int increase, int priceSell, string nameJewel, int posInList, int leveJewel)
    {
        return new InfoJewel()
        {
            ItemID = ItemID,
            typeOfItem = typeOfItem,
            isUse = isUse,
            increase = increase,
            priceSell = priceSell,
            nameJewel = nameJewel,
            posInList = posInList,
            leveJewel = leveJewel
        };
    }
}
