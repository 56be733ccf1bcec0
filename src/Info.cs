using UnityEngine;

/// <summary>
/// Stats, prices and three gem slots for one equipment piece; all values are passed in through
/// Create.
/// </summary>
public class Info {

    public int color;
    public int levelUpgrade;
    public float hp;
    public int attack;
    public int armor;
    public float crit;
    public int coinCost;
    public int priceSell;
    public int levelWear;
    public string name;

    public int jewel1;
    public int jewel2;
    public int jewel3;

    public int typejewel1;
    public int typejewel2;
    public int typejewel3;

    public int priceBuy;
    public int priceUpgrade;
    public int numberSpecial;
    public int percentSpecial;


    public int Increase1;
    public int Increase2;
    public int Increase3;
    /// <summary>
    /// The argument order differs from the field order: priceUpgrade comes before priceBuy.
    /// Swapping them at a call site compiles without error.
    /// </summary>
    public static Info Create(int color, int levelUpgrade, float hp, int attack, int armor, float crit, int coinCost, int priceSell
        , int levelWear, int priceUpgrade,int priceBuy, string name, int jewel1, int jewel2, int jewel3, int typejewel1, int typejewel2, int typejewel3, int numberSpecial, int percentSpecial,
        int Increase1, int Increase2, int Increase3)
    {


        return new Info()
        {

            color = color,
            levelUpgrade = levelUpgrade,
            hp = hp,
            attack = attack,
            armor = armor,
            crit = crit,
            coinCost = coinCost,
            priceSell = priceSell,
            levelWear = levelWear,
            priceUpgrade = priceUpgrade,
            priceBuy = priceBuy,
            name = name,
            jewel1 = jewel1,
            jewel2 = jewel2,
            jewel3 = jewel3,
            typejewel1 = typejewel1,
            typejewel2 = typejewel2,
            typejewel3 = typejewel3,
           numberSpecial = numberSpecial,
           percentSpecial = percentSpecial,
            Increase1 = Increase1,
            Increase2 = Increase2,
            Increase3 = Increase3

        };

    }


}
