/*
 * Sells the coin packs and offers listed in ProductsIDs through Unity IAP, and pays out rewards
 * when the store confirms a purchase. Awake registers every id as a consumable and starts
 * initialization. OnInitialized stores the controller and extensions that BuyProducts checks for.
 * ProcessPurchase matches the confirmed id, calls Rewards and raises Dele_OnPurchaseComplete. The
 * store controller is static, so every instance of this component shares it.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class UnityIAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Awake adds an empty handler, so this event is not null when ProcessPurchase invokes it.
    /// </summary>
    public event VoidDelegate Dele_OnPurchaseComplete;

    static UnityIAPManager _instance;
    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Each enum name is also the store product id, both when products are registered and when a
    /// confirmed purchase is matched.
    /// </summary>
    ProductId[] ProductsIDs = new ProductId[]
    {
        ProductId.mb_coin1_1p9, ProductId.mb_coin2_2p9, ProductId.mb_coin3_9p9, ProductId.mb_coin4_19p9,
        ProductId.mb_coin5_49p9, ProductId.mb_coin6_99p9, ProductId.mb_piggybank_2p9,ProductId.mb_luckycard_1p9,
        ProductId.mb_happyhour_2p9,ProductId.mb_special_9p9,ProductId.mb_limited_1p9
        ,ProductId.mb_hotweekend_9p9,ProductId.mb_welcome_4p9,ProductId.mb_super_99p9,ProductId.mb_christmas_9p9

    };

    /// <summary>
    /// Returns null when no GameManager object exists. Otherwise it adds the component to that
    /// object if it is absent and caches it.
    /// </summary>
    public static UnityIAPManager Instance()
    {
        if (!_instance)
        {
            GameObject game = GameObject.Find("GameManager");
            if (!game)
            {
                return null;
            }
            else
            {
                if (game.GetComponent<UnityIAPManager>() == null)
                {
                    _instance = game.AddComponent<UnityIAPManager>();
                }

                _instance = game.GetComponent<UnityIAPManager>();
            }
        }
        return _instance;
    }

    void Awake()
    {
        // Initialization is asynchronous: until OnInitialized runs, BuyProducts only logs and buys
        // nothing.
        InitializePurchasing();
        EventHandle();
    }

    
    public void BuyProducts(ProductId Id)
    {
        if (IsInitialized())
        {
            // WithID gives null for an id the store does not know, which falls into the logging
            // branch below.
            Product product = m_StoreController.products.WithID(Id.ToString());

            if (product != null && product.availableToPurchase)
            {
                // The result arrives later through ProcessPurchase or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("Purchase is fail: Id is wrong");
            }
        }
        else
        {
            Debug.Log("Purchase is fail, no initialize.");
        }
    }

    //初始化设置项
    public void InitializePurchasing()
    {
        // Keeps the catalogue from being registered again once the store is ready.
        if (IsInitialized())
        {
            return;
        }

        var module = StandardPurchasingModule.Instance();

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        
        for (int i = 0; i < ProductsIDs.Length; i++)
        {
            // All products are consumable, so the same pack can be bought repeatedly.
            builder.AddProduct(ProductsIDs[i].ToString() , ProductType.Consumable);
        }
       
        UnityPurchasing.Initialize(this, builder);

    }

    private bool IsInitialized()
    {
        // Both values come from the same OnInitialized call; if either is missing, the store is
        // not ready.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    // 初始化成功方法
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    //初始化失败方法
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Initializ failed: " + error);
    }

    // 购买物品
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        for (int i = 0; i < ProductsIDs.Length; i++)
        {
            // Ordinal comparison, so the id must match the enum name exactly, including case.
            if (String.Equals(args.purchasedProduct.definition.id, ProductsIDs[i].ToString(), StringComparison.Ordinal))
            {
                Rewards(ProductsIDs[i]);
                Dele_OnPurchaseComplete();
            }
        }

        // Complete is returned even when no id matched, so the store treats the transaction as
        // finished.
        return PurchaseProcessingResult.Complete;

    }

    void Rewards(ProductId id)
    {
        // Finds the top bar once and uses its shop and level view positions as the start and end
        // of the coin animation.
        UITopController UTC = GameObject.Find("Top").GetComponentInParent<UITopController>();
        switch (id)
        {
            case ProductId.mb_coin1_1p9:
                // Amounts are written in thousands; for example, 1000 * 225 in the next case is
                // 225,000 coins.
                DataManager.Instance().TotalCoins += 1000 * 100;
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_coin2_2p9:
                DataManager.Instance().TotalCoins += 1000 * 225;
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_coin3_9p9:
                DataManager.Instance().TotalCoins += 1000 * 1250;
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_coin4_19p9:
                DataManager.Instance().TotalCoins += 1000 * 4000;
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_coin5_49p9:
                DataManager.Instance().TotalCoins += 1000 * 15000;
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_coin6_99p9:
                DataManager.Instance().TotalCoins += 1000 * 55000;
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_piggybank_2p9:
                // Pays whatever the piggy bank holds at this moment, then calls OnPurchaseSuccess
                // on the progress controller.
                DataManager.Instance().TotalCoins += DataManager.Instance().PiggyBankCoins;
                GameObject.FindObjectOfType<CoinsProgressController>().OnPurchaseSuccess();
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_luckycard_1p9:
                // No coins are added or animated here; it only calls OnPurchaseSucceed on the
                // lucky card panel.
                UILuckyCardPanel.instance.OnPurchaseSucceed();
                break;
            case ProductId.mb_happyhour_2p9:
                DataManager.Instance().TotalCoins+= 1000 * 450;
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_hotweekend_9p9:
                DataManager.Instance().TotalCoins += 1000 * 3750;
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_special_9p9:
                DataManager.Instance().TotalCoins += 1000 * 15000;
                // Stores 1 under "IB" plus the popup's name, marking that offer as bought.
                PlayerPrefs.SetInt("IB"+KindofPopups.Special.ToString(), 1);
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_limited_1p9:
                DataManager.Instance().TotalCoins += 1000 * 1250;
                PlayerPrefs.SetInt("IB"+KindofPopups.Limited.ToString(), 1);
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_welcome_4p9:
                DataManager.Instance().TotalCoins += 1000 * 3125;
                PlayerPrefs.SetInt("IB"+KindofPopups.Welcome.ToString(), 1);
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_super_99p9:
                // 1000 * 1100000 is 1,100,000,000, computed as an int, which stays below the int
                // limit of 2,147,483,647.
                DataManager.Instance().TotalCoins += 1000 * 1100000 ;
                PlayerPrefs.SetInt("IB"+KindofPopups.Super.ToString(), 1);
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
            case ProductId.mb_christmas_9p9:
                DataManager.Instance().TotalCoins += 1000 * 1250 ;
                PlayerPrefs.SetInt("IB"+KindofPopups.Christmas.ToString(), 1);
                AnimTool.instance.CoinCollect2(UTC.ShopUI.transform.position, UTC.LevelView.transform.position + Vector3.up * 0.5f);
                break;
        }

        // Runs after every product's reward, calling CloseAllPop on the Popup object.
        GameObject.Find("Popup").GetComponent<PopupsControl>().CloseAllPop();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id together with the failure reason; nothing is rewarded.
        Debug.Log(string.Format("'{0}' Purchase is fail: {1}",product.definition.storeSpecificId, failureReason));
    }

    private void EventInit()
    {

    }

    private void EventHandle()
    {
        Dele_OnPurchaseComplete += EventInit;
    }

    /// <summary>
    /// Both checks ask the standard purchasing module which app store it is set to.
    /// </summary>
    public bool IsGoogleIAP()
    {
        return StandardPurchasingModule.Instance().appStore == AppStore.GooglePlay;
    }

    public bool IsAmzIAP()
    {
        return StandardPurchasingModule.Instance().appStore == AppStore.AmazonAppStore;
    }
}
