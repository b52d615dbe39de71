/*
 * Runs the in-app store. On Start it shows the connecting panels and registers four consumable
 * coin packs and one non-consumable chapter unlock with Unity IAP. The store answers
 * asynchronously through OnInitialized or OnInitializeFailed, and both hide the connecting panels.
 * A success also keeps the controller and extension provider, then replays any purchase queued in
 * processBuyAfterInit. BuyProduct starts a purchase and raises blocking panels, which
 * ProcessPurchase or OnPurchaseFailed lower once the store reports back.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
public class ManagerInapp : MonoBehaviour, IStoreListener
{
    public GameObject errorWindow;
    public GameObject connectingWindow;
    public GameObject blockInProgress;
	public GameObject connectingWPanelRocola;
    public GameObject blockPanelRocola;
    /// <summary>
    /// Product id to buy as soon as initialization succeeds; OnInitialized clears it afterwards, so
    /// the queued purchase is attempted only once.
    /// </summary>
    public string processBuyAfterInit;

    /// <summary>
    /// Both stay null until OnInitialized stores them, and IsInitialized requires both to be set.
    /// </summary>
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;

    void Start()
    {
		connectingWPanelRocola.SetActive(true);
		GameManager._instance.Translate(connectingWPanelRocola.GetComponentInChildren<Text>(), 0);

        connectingWindow.SetActive(true);
        GameManager._instance.Translate(connectingWindow.GetComponentInChildren<Text>(), 0);

        // Initialization is requested only while no controller has been received;
        // InitializePurchasing repeats this guard through IsInitialized, so repeated calls do
        // nothing once ready.
        if (m_StoreController == null)
        {
            Debug.Log("StartManager");
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        // Every id compared in ProcessPurchase must be registered here, or WithID will not find it
        // and BuyProductID only logs the failure.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct("com.discoparty.purchase100", ProductType.Consumable);
        builder.AddProduct("com.discoparty.purchase250", ProductType.Consumable);
        builder.AddProduct("com.discoparty.purchase500", ProductType.Consumable);
        builder.AddProduct("com.discoparty.purchase1000", ProductType.Consumable);
        builder.AddProduct("com.discoparty.unlockallchapters", ProductType.NonConsumable);

        // The call returns at once; the result arrives later through this object's IStoreListener
        // callbacks.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;

    }
	/// <summary>
	/// Public entry point for buttons; if the store is not ready or the product is unavailable, the
	/// request is only logged.
	/// </summary>
	public void BuyProduct(string id){

		BuyProductID(id);
	}
    private void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Debug.Log(productId);
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // These panels block further input while the purchase is pending; only
                    // ProcessPurchase or OnPurchaseFailed hide them.
                    blockInProgress.SetActive(true);
                    blockPanelRocola.SetActive(true);
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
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
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Cuando se ha inicializado el IAP
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        connectingWindow.SetActive(false);
		connectingWPanelRocola.SetActive(false);
        Debug.Log("OnInitialized: PASS");
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // For example, an id set before the store finished connecting is bought here right after
        // initialization.
        if (processBuyAfterInit != string.Empty)
        {
            BuyProductID(processBuyAfterInit);
        }

        processBuyAfterInit = string.Empty;
    }

    // Si falla la inicalizacion del IAP
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        connectingWindow.SetActive(false);
		connectingWPanelRocola.SetActive(false);
        errorWindow.SetActive(true);

        GameManager._instance.Translate(errorWindow.GetComponentInChildren<Text>(), 0);
        // The translated text is replaced with a space followed by the failure reason, so the
        // window shows that reason.
        errorWindow.GetComponentInChildren<Text>().text = " " + error;
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Each id is compared separately. A coin pack plays the HUD purchase sound and passes its size
    /// to HUD.particleCoins and GameManager.PurchaseCoins; for example, the 250 pack calls both
    /// with 250.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        blockInProgress.SetActive(false);
        blockPanelRocola.SetActive(false);
        if (args.purchasedProduct.definition.id == "com.discoparty.purchase100")
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameObject.Find("HUD").GetComponent<HUD>().PlayBuyCoinSound();
            GameObject.Find("HUD").GetComponent<HUD>().particleCoins(100);
            GameManager._instance.PurchaseCoins(100);
        }

        if (args.purchasedProduct.definition.id == "com.discoparty.purchase250")
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameObject.Find("HUD").GetComponent<HUD>().PlayBuyCoinSound();
            GameObject.Find("HUD").GetComponent<HUD>().particleCoins(250);
            GameManager._instance.PurchaseCoins(250);
        }

        if (args.purchasedProduct.definition.id == "com.discoparty.purchase500")
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameObject.Find("HUD").GetComponent<HUD>().PlayBuyCoinSound();
            GameObject.Find("HUD").GetComponent<HUD>().particleCoins(500);
            GameManager._instance.PurchaseCoins(500);
        }

        if (args.purchasedProduct.definition.id == "com.discoparty.purchase1000")
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameObject.Find("HUD").GetComponent<HUD>().PlayBuyCoinSound();
            GameObject.Find("HUD").GetComponent<HUD>().particleCoins(1000);
            GameManager._instance.PurchaseCoins(1000);
        }

        // The unlock is saved through SaveProgressManager and also set on GameManager.inapChapters
        // for the running session.
        if (args.purchasedProduct.definition.id == "com.discoparty.unlockallchapters")
        {
            SaveProgressManager._instance.SaveString("InappChapters", "unlocked", false);
            GameManager._instance.inapChapters = true;
        }

        // Complete is returned for every id, including ones matched by no branch above, telling
        // the store the transaction is finished.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only lowers the blocking panels and logs the reason; the player sees no message.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        blockInProgress.SetActive(false);
        blockPanelRocola.SetActive(false);
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
