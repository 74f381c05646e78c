/*
 * Runs Unity IAP: four non-consumable products and one consumable are registered under the public
 * ID strings, and UnityPurchasing calls back into this listener. The controller is held
 * statically, so initialization done by one instance still counts for later ones. Each Buy method
 * goes through BuyProductID, which needs a finished initialization, and ProcessPurchase writes the
 * reward into PlayerPrefs before reporting the purchase complete.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public class IAPManager : MonoBehaviour ,IStoreListener
{
    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static IAPManager Instance { set; get; }
    /// <summary>
    /// These IDs are the keys sent to the store and compared in ProcessPurchase, so they must match
    /// the store's product IDs exactly.
    /// </summary>
    public string NOADS_PRODUCT = "noads";
    public string UNLOCKALLCARS_PRODUCT = "unlockallcars_impossibletracks";   
    public string UNLOCKALLLEVELS_PRODUCT = "unlockalllevels";  
    public string UNLOCKALLCARSLEVELS_PRODUCT = "unlockallcarslevels"; 
    public string BUY_COINS = "BUY_COINS"; 

    /// <summary>
    /// Static, so a later IAPManager, for example after a scene reload, sees a controller created
    /// earlier, and its Start skips initializing again.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
 
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(UNLOCKALLCARS_PRODUCT, ProductType.NonConsumable);
        builder.AddProduct(UNLOCKALLCARSLEVELS_PRODUCT, ProductType.NonConsumable);
        builder.AddProduct(UNLOCKALLLEVELS_PRODUCT, ProductType.NonConsumable);
        builder.AddProduct(NOADS_PRODUCT, ProductType.NonConsumable);
        // Consumable, so it can be bought again and again, and every purchase reaches
        // ProcessPurchase.
        builder.AddProduct(BUY_COINS,ProductType.Consumable);

        // Initialization is asynchronous; the result arrives in OnInitialized or
        // OnInitializeFailed, and purchases fail with a log message until the first of these has
        // stored the controller.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyUnlockAllCars()
    {
        BuyProductID(UNLOCKALLCARS_PRODUCT);
    }

    public void BuyUnlockAllCarsAndLevels()
    {
        BuyProductID(UNLOCKALLCARSLEVELS_PRODUCT);
    }

    public void BuyUnlockAllLevels()
    {
        BuyProductID(UNLOCKALLLEVELS_PRODUCT);
    }

    public void BuyNoAds()
    {
        BuyProductID(NOADS_PRODUCT);
    }

    public void BuyCoins()
    {
        BuyProductID(BUY_COINS);
    }

    /// <summary>
    /// Fails quietly with a log when the store is not initialized or the product is unknown or
    /// unavailable; the outcome of a started purchase arrives later in ProcessPurchase or
    /// OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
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

    //IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
       
         // IDs are compared ordinally, which is exact and case-sensitive. Every unlock product,
         // not only noads, also sets NoAds to "true".
         if (String.Equals(args.purchasedProduct.definition.id, UNLOCKALLCARS_PRODUCT, StringComparison.Ordinal))
        {
            Debug.Log("you just unlock all cars.. good times");
            PlayerPrefs.SetString(GameEnumsData.NoAds, "true");
            // Writes this fixed string under the vehicleBought key.
            PlayerPrefs.SetString(GameSavedData.vehicleBought, "11111111111");
        }
       
        else if (String.Equals(args.purchasedProduct.definition.id, UNLOCKALLLEVELS_PRODUCT, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Debug.Log("you just unlock all levels.. good times");
            PlayerPrefs.SetString(GameEnumsData.NoAds, "true");
            // Stores 10 under the isLevelUnlocked key.
            PlayerPrefs.SetInt(GameSavedData.isLevelUnlocked, 10);

        }

        else if (String.Equals(args.purchasedProduct.definition.id, NOADS_PRODUCT, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            Debug.Log("noads");
            PlayerPrefs.SetString(GameEnumsData.NoAds, "true");
        }

        else if (String.Equals(args.purchasedProduct.definition.id, UNLOCKALLCARSLEVELS_PRODUCT, StringComparison.Ordinal))
        {
            Debug.Log("you just unlock all cars and levels.. good times");
            PlayerPrefs.SetString(GameEnumsData.NoAds, "true");
            PlayerPrefs.SetString(GameSavedData.vehicleBought, "11111111111");
            PlayerPrefs.SetInt(GameSavedData.isLevelUnlocked, 10);
        }

        else if (String.Equals(args.purchasedProduct.definition.id, BUY_COINS, StringComparison.Ordinal))
        {
            // Each coin purchase adds 2000 coins, a fixed amount independent of the BUY_COINS
            // product's price.
            PageHandler.instance.AddCoins(2000);
        }

        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete tells Unity IAP the purchase is finished; it is returned for unrecognized
        // products too, so those are also closed without any reward.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs only; no PlayerPrefs or reward state changes on failure.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
