/*
 * Builds static weapon and jewel catalogues from two JSON text assets when the component wakes,
 * and offers linear lookups over the catalogue and bag lists. Awake parses the weapon array into
 * Items, then the jewel array into Jewels, clearing each list first so a second instance replaces
 * the entries rather than appending to them. The bag lists are only read here, by the ID lookups,
 * so they must be filled by other code. Each lookup returns the first match in list order, or null
 * when nothing matches or the list is empty.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Catalogue lists are static, so they are shared across scenes; each instance's Awake refills them
/// from the data files.
/// </summary>
public class DataController : MonoBehaviour
{
    /// <summary>
    /// Weapon catalogue rebuilt by GettextAssetWeapon, which GetInfoItemBytype searches by type,
    /// level and color.
    /// </summary>
    public static List<ItemController> Items = new List<ItemController>();
    public static List<ItemController> ItemDropsInGamePlay = new List<ItemController>();
    /// <summary>
    /// Searched by GetListItemByID, and nothing in this class adds to it.
    /// </summary>
    public static List<ItemController> ItemBags = new List<ItemController>();
    /// <summary>
    /// Searched by GetListItemPVPByID.
    /// </summary>
    public static List<ItemController> ItemBagsPVP = new List<ItemController>();
    public static List<ItemController> ItemRefresh = new List<ItemController>();

    public static List<InfoJewel> Jewels = new List<InfoJewel>();
    /// <summary>
    /// Searched by GetJewelByID, unlike Jewels, which holds the parsed catalogue.
    /// </summary>
    public static List<InfoJewel> JewelBags = new List<InfoJewel>();
    public static List<InfoJewel> JewelDropsInGamePlay = new List<InfoJewel>();

    public static List<InfoPVPEnemy> EnemyPVP = new List<InfoPVPEnemy>();

    /// <summary>
    /// Both assets must be assigned before Awake, since their text is read without a null check.
    /// </summary>
    public TextAsset textAssetInstance;
    public TextAsset textAssetjewel;

    void Awake()
    {
        GettextAssetWeapon();
        GettextAssetJewel();
    }

    void GettextAssetWeapon()
    {
        var jNode = JSON.Parse(textAssetInstance.text);
        JSONArray blackSmith = jNode["weapon"].AsArray;
        // Clearing first keeps entries from an earlier Awake from doubling the catalogue.
        Items.Clear();
        for (int i = 0; i < blackSmith.Count; i++)
        {
            // Every catalogue entry gets index 0; per-instance state such as jewel slots,
            // specials and increases also starts at zero here.
            int index = 0;
            int levelID = blackSmith[i]["levelID"].AsInt;
            int typeOfItem = blackSmith[i]["itemType"].AsInt;
            int color = blackSmith[i]["color"].AsInt;
            int enchant = 0;
            float hp = blackSmith[i]["hp"].AsFloat;
            int attack = blackSmith[i]["attack"].AsInt;
            int armor = blackSmith[i]["armor"].AsInt;
            float crit = blackSmith[i]["crit"].AsFloat;
            int isUsing = blackSmith[i]["isUse"].AsInt;
            int OrderNumber = blackSmith[i]["posList"].AsInt;
            int cfgTypes = blackSmith[i]["typesOfWeapon"].AsInt;
            int coinCost = blackSmith[i]["coinCost"].AsInt;
            int priceSell = blackSmith[i]["priceSell"].AsInt;
            int levelWorn = blackSmith[i]["levelWear"].AsInt;
            string name = blackSmith[i]["name"].Value;

            int soldOut = 0;
            int jewel1 = 0;
            int jewel2 = 0;
            int jewel3 = 0;
            int typejewel1 = 0;
            int typejewel2 = 0;
            int typejewel3 = 0;

            // The upgrade price starts equal to coinCost, while the buy price is read from the
            // separate priceBuy field.
            int priceUpgrade = coinCost;
            int priceBuy = blackSmith[i]["priceBuy"].AsInt;
            // The base stats are passed to ItemController.Create a second time here, so the
            // created item receives two copies of hp, attack and armor that are equal at creation.
            float cf_hp = hp;
            int cf_attack = attack;
            int cf_armor = armor;

            int numberSpecial = 0;
            int percentSpecial = 0;
            int Increase1 = 0;
            int Increase2 = 0;
            int Increase3 = 0;

            Info MyInfo = Info.Create(color, enchant, hp, attack, armor, crit, coinCost, priceSell, levelWorn, priceUpgrade, priceBuy, name, jewel1, jewel2, jewel3, typejewel1, typejewel2, typejewel3, numberSpecial, percentSpecial, Increase1, Increase2, Increase3);
            // Catalogue position follows the JSON array order, which decides which entry
            // GetInfoItemBytype finds first when rows share the same keys.
            Items.Add(ItemController.Create(index, levelID, typeOfItem, MyInfo, isUsing, OrderNumber, cfgTypes, soldOut, cf_hp, cf_attack, cf_armor));
        }
    }

    void GettextAssetJewel()
    {
        var jNode = JSON.Parse(textAssetjewel.text);
        JSONArray blackSmith = jNode["jewel"].AsArray;
        Jewels.Clear();
        for (int i = 0; i < blackSmith.Count; i++)
        {
            int index = 0;
            // Jewels start with leveJewel 1 and index 0 whatever the data says.
            int typeOfItem = blackSmith[i]["jewelType"].AsInt;
            int isUsing = blackSmith[i]["isUse"].AsInt;
            int increase = blackSmith[i]["increase"].AsInt;
            int priceSell = blackSmith[i]["priceSell"].AsInt;
            string Name = blackSmith[i]["name"].Value;

            int posInList = 0;
            int leveJewel = 1;

            InfoJewel MyInfo = InfoJewel.Create(index, typeOfItem, isUsing, increase, priceSell, Name, posInList, leveJewel);
            Jewels.Add(MyInfo);
        }
    }

    /// <summary>
    /// Scans ItemBags, not Items, and returns the first entry whose ItemID equals id, or null. For
    /// example, with IDs 3, 7 and 7, a search for 7 returns the second entry.
    /// </summary>
    public static ItemController GetListItemByID(int id)
    {
        ItemController result = null;
        for (int i = 0; i < ItemBags.Count; i++)
        {
            if (ItemBags[i].ItemID == id)
            {
                result = ItemBags[i];
                break;
            }
        }
        return result;
    }

    public static ItemController GetListItemPVPByID(int id)
    {
        ItemController result = null;
        for (int i = 0; i < ItemBagsPVP.Count; i++)
        {
            if (ItemBagsPVP[i].ItemID == id)
            {
                result = ItemBagsPVP[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// An entry matches only if type, levelID and color all agree, and if two catalogue rows share
    /// all three, the earlier row wins.
    /// </summary>
    public static ItemController GetInfoItemBytype(int type, int levelID, int color)
    {
        ItemController result = null;
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].typeOfItem == type && Items[i].levelID == levelID && Items[i].Information.color == color)
            {
                result = Items[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Searches JewelBags by ItemID with the same first-match-or-null rule.
    /// </summary>
    public static InfoJewel GetJewelByID(int id)
    {
        InfoJewel result = null;
        for (int i = 0; i < JewelBags.Count; i++)
        {
            if (JewelBags[i].ItemID == id)
            {
                result = JewelBags[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Matches on jewel type alone within the catalogue, so when several rows share a type only the
    /// first is reachable.
    /// </summary>
    public static InfoJewel GetInfoJewelBytype(int type)
    {
        InfoJewel result = null;
        for (int i = 0; i < Jewels.Count; i++)
        {
            if (Jewels[i].typeOfItem == type)
            {
                result = Jewels[i];
                break;
            }
        }
        return result;
    }
}
