/*
 * Handles the shop's gem and coin buttons, each identified by its IndexController index 0 to 4.
 * Gem buttons start an in-app purchase for the matching product. Exchange buttons convert gems
 * held in GameManager into coins at fixed rates, and ask ShopCon to flag the gem text when the
 * balance is short.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SystemGemCoin : MonoBehaviour
{
    public ShopController ShopCon;
    void OnclickBuyGem(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundbuttonAll();
        int indexButton = uiitem.gameObject.GetComponent<IndexController>().index;
        // Any index outside 0 to 4 falls through the switch and no purchase starts.
        switch (indexButton)
        {
            case 0:
                InappController.BuyProductID(InappController._70gem);
                break;
            case 1:
                InappController.BuyProductID(InappController._400gem);
                break;
            case 2:
                InappController.BuyProductID(InappController._1000gem);
                break;
            case 3:
                InappController.BuyProductID(InappController._2200gem);
                break;
            case 4:
                InappController.BuyProductID(InappController._5000gem);
                break;
        }
    }
    void OnclickExchangeCoin(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundbuttonAll();
        int indexButton = uiitem.gameObject.GetComponent<IndexController>().index;
        // Larger exchanges give more coins per gem: 100 gems give 75,000 (750 each), 250 give
        // 200,000 (800), 500 give 450,000 (900), 1000 give 1,000,000 and 2000 give 2,500,000
        // (1,250 each). An unknown index changes nothing.
        switch (indexButton)
        {
            case 0:
                // The balance is checked before subtracting, so this method never takes gems below
                // zero.
                if ((int)GameManager.totalGem >= 100)
                {
                    GameManager.totalGem -= 100;
                    GameManager.totalCoin += 75000;
                }
                else
                {
                    ShopCon.ChangeColortextGem();
                }
                break;
            case 1:
                if ((int)GameManager.totalGem >= 250)
                {
                    GameManager.totalGem -= 250;
                    GameManager.totalCoin += 200000;
                }
                else
                {
                    ShopCon.ChangeColortextGem();
                }
                break;
            case 2:
                if ((int)GameManager.totalGem >= 500)
                {
                    GameManager.totalGem -= 500;
                    GameManager.totalCoin += 450000;
                }
                else
                {
                    ShopCon.ChangeColortextGem();
                }
                break;
            case 3:
                if ((int)GameManager.totalGem >= 1000)
                {
                    GameManager.totalGem -= 1000;
                    GameManager.totalCoin += 1000000;
                }
                else
                {
                    ShopCon.ChangeColortextGem();
                }
                break;
            case 4:
                if ((int)GameManager.totalGem >= 2000)
                {
                    GameManager.totalGem -= 2000;
                    GameManager.totalCoin += 2500000;
                }
                else
                {
                    ShopCon.ChangeColortextGem();
                }
                break;
        }
    }
}
