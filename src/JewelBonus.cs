/*
 * Creates one new jewel in the player's bag when the object starts. It rolls a bonus value, shows
 * the jewel's sprite and coloured name, and adds an InfoJewel entry to DataController.JewelBags.
 * Start keeps this order because AddJewelsToList stores randomIncrease, which RandomInstance sets
 * first.
 */
using UnityEngine;
using DG.Tweening;
public class JewelBonus : MonoBehaviour
{
    public int typeOfItem;
    public tk2dSprite spriteItem;
    private InfoJewel Jewels;

    Color[] colorLight = { new Color(1, 0f, 0f, 1f), new Color(0.3f, 1, 0f, 1), new Color(0f, 0.8f, 1, 1), new Color(1, 1, 0f, 1) };
    string[] nameJewel = { "Ruby" ,"Emerald" , "Sapphies" , "Citrine"};
    public tk2dTextMesh texhMeshName;
    private int randomIncrease;
    private int countItem;
    void Start()
    {
        RandomInstance();
        SetImage();
        AddJewelsToList();
    }
    void SetImage()
    {
        spriteItem.SetSprite(GameManager.nameJewel[typeOfItem][0]);
        texhMeshName.color = colorLight[typeOfItem];
        texhMeshName.text = nameJewel[typeOfItem];
    }
    void RandomInstance()
    {
        // Random.Range with ints excludes its upper bound: types 0 and 2 give 5–7, type 1 gives
        // 3–6, and type 3 gives 1 or 2. Any other type leaves randomIncrease at 0.
        switch (typeOfItem)
        {
            case 0:
                randomIncrease = Random.Range(5, 8);
                break;
            case 1:
                randomIncrease = Random.Range(3, 7);
                break;
            case 2:
                randomIncrease = Random.Range(5, 8);
                break;
            case 3:
                randomIncrease = Random.Range(1, 3);
                break;
        }
    }
    void AddJewelsToList()
    {
        countItem = 0;
        for (int i = 0; i < DataController.JewelBags.Count; i++)
        {
            if (DataController.JewelBags[i].isUse == 0)
            {
                countItem++;
            }

        }
        // Only entries with isUse 0 count toward the cap of 30; at the cap nothing is added. The
        // new jewel's ID is the incremented CountListJewels. The bag count is read before Add, so
        // it equals the index the entry ends up at.
        if (countItem < 30)
        {
            GameManager.CountListJewels++;
            Jewels = DataController.GetInfoJewelBytype(typeOfItem);
            DataController.JewelBags.Add(InfoJewel.Create(GameManager.CountListJewels, typeOfItem, 0, randomIncrease, Jewels.priceSell, Jewels.nameJewel, DataController.JewelBags.Count, 1));
        }

    }
}
