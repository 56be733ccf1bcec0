/*
 * Runs the pet shop panel for three pets whose levels live in GameManager.levelPets, where 0 means
 * locked and 20 is the cap. Pets 0 and 1 are bought with gems, while pet 2 is bought through an
 * in-app purchase whose success handler raises its level. Upgrades cost coins below level 15 and
 * gems from level 15 on. After any change, three refresh methods rebuild the buttons, the level
 * and bonus texts, and the price with its currency icon.
 */
using System;
using DG.Tweening;
using MEC;
using tk2dUIDemos;
using UnityEngine;
using UnityEngine.UI;

public class SystemPet : MonoBehaviour {
    public GameObject[] btnBuy;
    public GameObject[] btnUpgrade;
    public tk2dTextMesh[] textmeshLevel;
    public tk2dTextMesh[] textmeshIncrease;
    public GameObject[] btnMax;
    public GameObject board;
    public tk2dTextMesh[] textMeshPrice;
    public tk2dSprite[] SpritegemandCoin;
    /// <summary>
    /// Gem prices to unlock pets 0 and 1, indexed by pet.
    /// </summary>
    private int[] priceBuy = new int[] { 1500, 2500, 10 };
    

    /// <summary>
    /// Upgrade cost per pet, indexed by current level. Entries 1–14 are coins and 15–20 are gems;
    /// for example, pet 0 at level 15 pays 200 gems to reach 16. Each row has 21 entries, so a pet
    /// at level 20 still has a price for its label.
    /// </summary>
    public static int[][] priceUpgrade = new int[][] {
       new int[]{0,10000, 25000,50000,80000,120000,180000,250000,330000,450000,600000,750000,900000,1100000,1250000,200,400,600, 800,1000,1200 },
        new int[]{0 ,20000,40000,70000,100000,140000,200000,300000,420000,550000,700000,850000,1000000,1200000,1500000,250,500,750,1000,1250,1500},
        new int[]{0 ,30000,60000,100000,150000,220000, 320000,450000,600000,800000,1000000,1200000,1400000,1700000,2000000,350,700,1000,1400,1800,2500},
        
    };
    
    /// <summary>
    /// "&amp;&amp;" is replaced by GameManager.IncreasePet[pet][level] when the bonus text is
    /// built.
    /// </summary>
    private string[] desPet = new string[] { "Increase &&% Player's health", "Increase 1000 + &&% Player's damage", "Attack by &&% Player's damage" };
    private void OnEnable()
    {
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.transform.DOScale(1, 0.5f).SetEase(Ease.Linear);
        checkBtn();
        CheckLevelAndIncrease();
        CheckSpriteAndtextMeshPrice();
    }

    private void OnclickClose()
    {
        AudioController.Instance.SoundbuttonAll();
        gameObject.SetActive(false);
    }

    private void OnclickBuy(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundbuttonAll();
        // The pet index comes from the IndexController on the clicked button.
        int index = uiitem.gameObject.GetComponent<IndexController>().index;
        if (index < 2)
        {
            if ((int)GameManager.totalGem >= priceBuy[index])
            {
                // Buying moves a locked pet from level 0 to 1; without enough gems nothing changes
                // and no refresh runs.
                GameManager.totalGem = (int)GameManager.totalGem - priceBuy[index];
                GameManager.levelPets[index]++;
                checkBtn();
                CheckLevelAndIncrease();
                CheckSpriteAndtextMeshPrice();
            }
        }
        else
        {
            InappController.BuyProductID(InappController._pet);
        }
    }
    /// <summary>
    /// Charges nothing itself; it only raises pet 2's level and refreshes the panel.
    /// </summary>
    public void BuySuccessPet2()
    {
        GameManager.levelPets[2]++;
        checkBtn();
        CheckLevelAndIncrease();
        CheckSpriteAndtextMeshPrice();
    }

    private void OnclickUprade(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundbuttonAll();
        int index = uiitem.gameObject.GetComponent<IndexController>().index;
        // Level 20 is the cap, so a click at max is ignored and its price is never charged.
        if (GameManager.levelPets[index] < 20)
        {
            // The currency follows the current level: a pet at level 14 pays coins to reach 15,
            // and one at level 15 pays gems.
            if (GameManager.levelPets[index] < 15)
            {
                if ((int)GameManager.totalCoin >= priceUpgrade[index][GameManager.levelPets[index]])
                {
                    GameManager.totalCoin = (int)GameManager.totalCoin - priceUpgrade[index][GameManager.levelPets[index]];
                    GameManager.levelPets[index] += 1;
                }
            }
            else if (GameManager.levelPets[index] >= 15)
            {
                if ((int)GameManager.totalGem >= priceUpgrade[index][GameManager.levelPets[index]])
                {
                    GameManager.totalGem = (int)GameManager.totalGem - priceUpgrade[index][GameManager.levelPets[index]];
                    GameManager.levelPets[index] += 1;
                }
            }
            checkBtn();
            CheckLevelAndIncrease();
            CheckSpriteAndtextMeshPrice();
        }
    }

    private void CheckSpriteAndtextMeshPrice()
    {
        for (int i = 0; i < 3; i++)
        {
            // Uses the same level-15 threshold as the upgrade cost, so the icon matches the
            // currency charged.
            if (GameManager.levelPets[i] < 15)
            {
                SpritegemandCoin[i].SetSprite("Coin");
            }
            else
            {
                SpritegemandCoin[i].SetSprite("gem2");
            }
            textMeshPrice[i].text = priceUpgrade[i][GameManager.levelPets[i]].ToString();
            textMeshPrice[i].Commit();
        }
    }

    private void checkBtn()
    {
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.levelPets[i] == 0)
            {
                btnBuy[i].SetActive(true);
                btnUpgrade[i].SetActive(false);
                btnMax[i].SetActive(false);
            }
            else if (GameManager.levelPets[i] == 20)
            {
                btnBuy[i].SetActive(false);
                btnUpgrade[i].SetActive(false);
                btnMax[i].SetActive(true);
            }
            else
            {
                btnBuy[i].SetActive(false);
                btnUpgrade[i].SetActive(true);
                btnMax[i].SetActive(false);
            }
        }

    }
    private void CheckLevelAndIncrease()
    {
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.levelPets[i] == 0)
            {
                textmeshLevel[i].text = "Locked";
            }
            else
            {
                textmeshLevel[i].text = "Level " + GameManager.levelPets[i];
            }
            textmeshLevel[i].Commit();
            // IncreasePet[i] needs an entry for every level from 0 to 20, since the locked level 0
            // is read too.
            textmeshIncrease[i].text = desPet[i].Replace("&&", GameManager.IncreasePet[i][GameManager.levelPets[i]].ToString());
            textmeshIncrease[i].Commit();
        }
    }
}
