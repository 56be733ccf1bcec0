/*
 * Sells in-app products through Unity Purchasing and grants what they contain. Start calls
 * InitializePurchasing once the tutorial counter reaches 4, which registers fifteen consumable IDs
 * and two non-consumable IDs. Unity then calls OnInitialized, which stores the controller and
 * extension provider in static fields shared by every instance; the static BuyProductID and
 * RestorePurchases rely on those fields. Completed purchases arrive in ProcessPurchase, which
 * checks the receipt and, if it passes, hands the product ID to BuySuccess. BuySuccess adds gems,
 * item sets, VIP or pet, recalculates items and saves the whole game.
 */
using System;
using UnityEngine;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using UnityEngine.SceneManagement;


public class InappController : MonoBehaviour, IStoreListener
{
    public static string _70gem = "com.welritec.demon.warrior.premium.70gem";
    public static string _400gem = "com.welritec.demon.warrior.premium.400gem";
    public static string _1000gem = "com.welritec.demon.warrior.premium.1000gem";
    public static string _2200gem = "com.welritec.demon.warrior.premium.2200gem";
    public static string _5000gem = "com.welritec.demon.warrior.premium.5000gem";

    public static string _set1 = "com.welritec.demon.warrior.premium.set1";
    public static string _set2 = "com.welritec.demon.warrior.premium.set2";
    public static string _set3 = "com.welritec.demon.warrior.premium.set3";
    public static string _set4 = "com.welritec.demon.warrior.premium.set4";
    public static string _set5 = "com.welritec.demon.warrior.premium.set5";
    public static string _set6 = "com.welritec.demon.warrior.premium.set6";
    public static string _set7 = "com.welritec.demon.warrior.premium.set7";
    public static string _set8 = "com.welritec.demon.warrior.premium.set8";
    public static string _set9 = "com.welritec.demon.warrior.premium.set9";
    public static string _set10 = "com.welritec.demon.warrior.premium.set10";

    public static string _vip = "com.welritec.demon.warrior.premium.vip";
    public static string _pet = "com.welritec.demon.warrior.premium.pet";

    /// <summary>
    /// Static, so one initialization serves every scene and instance; it stays null until
    /// OnInitialized runs.
    /// </summary>
    public static IStoreController m_StoreController;          // The Unity Purchasing system.
    public static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Receives item-set rewards and is also called after every purchase, gem packs included, so it
    /// must be assigned wherever this component can process a purchase.
    /// </summary>
    public SystemSetController _systemSetController;
    public SystemVIP _systemVip;
    public SystemPet _systemPet;

    public tk2dTextMesh[] txtPrice;

    private void Start()
    {

        // Setup is skipped when a previous instance already initialized the static store, and also
        // before the tutorial counter reaches 4; until then no purchase can start.
        if (m_StoreController == null && GameManager.Tutorial >= 4)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // Returns early once OnInitialized has stored both static references.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Consumables can be bought again and again, and each purchase is granted again in
        // BuySuccess.
        builder.AddProduct(_70gem, ProductType.Consumable);
        builder.AddProduct(_400gem, ProductType.Consumable);
        builder.AddProduct(_1000gem, ProductType.Consumable);
        builder.AddProduct(_2200gem, ProductType.Consumable);
        builder.AddProduct(_5000gem, ProductType.Consumable);

        builder.AddProduct(_set1, ProductType.Consumable);
        builder.AddProduct(_set2, ProductType.Consumable);
        builder.AddProduct(_set3, ProductType.Consumable);
        builder.AddProduct(_set4, ProductType.Consumable);
        builder.AddProduct(_set5, ProductType.Consumable);
        builder.AddProduct(_set6, ProductType.Consumable);
        builder.AddProduct(_set7, ProductType.Consumable);
        builder.AddProduct(_set8, ProductType.Consumable);
        builder.AddProduct(_set9, ProductType.Consumable);
        builder.AddProduct(_set10, ProductType.Consumable);

        // VIP and pet are registered as non-consumable, so the store keeps them owned and a
        // restore on Apple platforms can deliver them again through ProcessPurchase.
        builder.AddProduct(_vip, ProductType.NonConsumable);
        builder.AddProduct(_pet, ProductType.NonConsumable);

        // Initialization is asynchronous; the result comes back through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }



    public static bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so either one being null means setup
        // has not finished.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Passes straight to BuyProductID; the product type registered at setup, not this method,
    /// decides how the store treats the item.
    /// </summary>
    public static void BuyNonConsumable(string productID)
    {
        BuyProductID(productID);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// On failure both static references stay null, so later buy and restore calls only log and
    /// return.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Starts a purchase without waiting for it; the outcome arrives later through ProcessPurchase
    /// or OnPurchaseFailed. An unknown ID, an unavailable product or an uninitialized store only
    /// produces a log line.
    /// </summary>
    public static void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);

            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public static void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is attempted only on iOS and macOS players; on any other platform the method
        // logs the platform and does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The popup tells whether the restore succeeded; any restored items still arrive one
            // by one through ProcessPurchase.
            apple.RestoreTransactions((bool result) =>
            {
                MNPopup popup = result ? new MNPopup("Successful",
                                    "Your in-app purchases restore completed!")
                                    : new MNPopup("Error!", "Your in-app purchases restore failed!");
                popup.AddAction("Ok", () => { });

                popup.AddDismissListener(delegate () { });
                popup.Show();
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Called by Unity Purchasing for each completed or restored transaction.
    /// CrossPlatformValidator throws IAPSecurityException for a receipt it rejects; in that case
    /// rewards are withheld and an error popup is shown.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool validPurchase = true;
        // Combines the Google Play and Apple tangle data with this app's identifier, so receipts
        // issued for another app identifier are rejected.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        try
        {
            var result = validator.Validate(args.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            // Logs each receipt entry; a receipt can hold several purchases, but only the product
            // ID in args is granted below.
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            validPurchase = false;
        }
        if (validPurchase)
        {
            this.BuySuccess(args.purchasedProduct.definition.id);
        }

        else
        {
            // The popup language depends only on the device setting: Vietnamese systems get a
            // Vietnamese message, all others an English one.
            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                MNPopup popup = new MNPopup("Không thành công!", "Có vẻ bạn đang cố gắng thanh toán bằng một phương thức không hợp lệ!!!");
                popup.AddAction("Ok", () => { });

                popup.AddDismissListener(delegate () { });
                popup.Show();
            }
            else
            {

                MNPopup popup = new MNPopup("Error!", "Payment failed!");
                popup.AddAction("Ok", () => { });

                popup.AddDismissListener(delegate () { });
                popup.Show();
            }


        }
        // Complete is returned on both branches, so the store finishes the transaction and does
        // not deliver it again, whether or not rewards were granted.
        return PurchaseProcessingResult.Complete;
       
    }

    /// <summary>
    /// Only logs; a cancelled or failed purchase shows no popup and changes no game state.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    ///
    /// Nạp thành công
    ///

    private void BuySuccess(string _id)
    {
        // Each product ID is matched by exact string comparison. An ID that matches no branch
        // grants nothing, but it still reaches the recalculation and save at the end.
        if (_id.Equals(_70gem))
        {

            // Each gem pack adds the amount in its ID to the gem total; SaveAllGame below persists
            // the new total.
            GameManager.totalGem += 70;

        }

        else if (_id.Equals(_400gem))
        {

            GameManager.totalGem += 400;

        }
        else if (_id.Equals(_1000gem))
        {

            GameManager.totalGem += 1000;
        }
        else if (_id.Equals(_2200gem))
        {

            GameManager.totalGem += 2200;
        }
        else if (_id.Equals(_5000gem))
        {

            GameManager.totalGem += 5000;
        }
        else if (_id.Equals(_set1))
        {
            // 1
            _systemSetController.AddItemToList(0, 2, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                // Slots 1 through 4 all get the same second argument, and every call in every set
                // passes 4 as the third argument.
                _systemSetController.AddItemToList(i, 3, 4);
            }

            _systemSetController.AddItemToList(5, 0, 4);

        }
        else if (_id.Equals(_set2))
        {
            // 1
            _systemSetController.AddItemToList(0, 3, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                // From set2 on, the value for slots 1–4 is the slot-0 value plus 5; for example,
                // set3 passes 4 for slot 0 and 9 for slots 1–4. Set1 differs, passing 2 and then
                // 3.
                _systemSetController.AddItemToList(i, 8, 4);
            }

            _systemSetController.AddItemToList(5, 0, 4);
        }
        else if (_id.Equals(_set3))
        {
            // 1
            _systemSetController.AddItemToList(0, 4, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 9, 4);
            }

            // Slot 5 values do not follow a fixed step: sets 1 and 2 both pass 0, sets 6 and 7
            // both pass 4, and sets 8 and 9 both pass 5.
            _systemSetController.AddItemToList(5, 1, 4);
        }
        else if (_id.Equals(_set4))
        {
            // 1
            _systemSetController.AddItemToList(0, 5, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 10, 4);
            }

            _systemSetController.AddItemToList(5, 2, 4);
        }
        else if (_id.Equals(_set5))
        {
            // 1
            _systemSetController.AddItemToList(0, 6, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 11, 4);
            }

            _systemSetController.AddItemToList(5, 3, 4);
        }
        else if (_id.Equals(_set6))
        {
            // 1
            _systemSetController.AddItemToList(0, 7, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 12, 4);
            }

            _systemSetController.AddItemToList(5, 4, 4);
        }
        else if (_id.Equals(_set7))
        {
            // 1
            _systemSetController.AddItemToList(0, 8, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 13, 4);
            }

            _systemSetController.AddItemToList(5, 4, 4);
        }
        else if (_id.Equals(_set8))
        {
            // 1
            _systemSetController.AddItemToList(0, 9, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 14, 4);
            }

            _systemSetController.AddItemToList(5, 5, 4);
        }
        else if (_id.Equals(_set9))
        {
            // 1
            _systemSetController.AddItemToList(0, 10, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 15, 4);
            }

            _systemSetController.AddItemToList(5, 5, 4);
        }
        else if (_id.Equals(_set10))
        {
            // 1
            _systemSetController.AddItemToList(0, 11, 4);
            // 2
            for (int i = 1; i < 5; i++)
            {
                _systemSetController.AddItemToList(i, 16, 4);
            }

            _systemSetController.AddItemToList(5, 6, 4);
        }
        else if (_id.Equals(_vip))
        {

            // VIP and pet grants are handed to their own components, which must be assigned in the
            // scene.
            _systemVip.BuySuccessVip();
        }
        else if (_id.Equals(_pet))
        {
            _systemPet.BuySuccessPet2();
        }

        // Runs after every branch, so the set controller recalculates and the whole game is
        // written to storage before ProcessPurchase reports the purchase complete.
        _systemSetController.TinhItem();
        SaveGameController.SaveAllGame();

    }
}
