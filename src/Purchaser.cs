using System;

using UnityEngine;

using UnityEngine.Purchasing;

using UnityEngine.Purchasing.Security;

 

public class Purchaser : MonoBehaviour, IStoreListener {

	/// <summary>
	/// These IDs must match the products set up in each store, because ProcessPurchase compares
	/// them ordinally and case matters.
	/// </summary>
	public static string kpSimpleStarter = "starter_1";
	public static string kpProStarter = "starter_2";
	public static string kpExpertStarter = "starter_3";

	public static string kpCoin1 = "coin1";
	public static string kpCoin2 = "coin2";
	public static string kpCoin3 = "coin3";
	public static string kpCoin4 = "coin4";

	public static string kpInsHP = "ins_hp";
	public static string kpInsEN = "ins_en";

    // Product identifiers for all products capable of being purchased: "convenience" general identifiers for use with Purchasing, and their store-specific identifier counterparts 
    // for use with and outside of Unity Purchasing. Define store-specific identifiers also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription =   "com.unity3d.subscription.new"; 

	// Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original"; 

    /// <summary>
    /// These references are static, so they are shared by every Purchaser, and initialization
    /// happens only once per run even if more instances start.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    void Start() {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() 
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Add the products to sell / restore by way of their identifiers.
		builder.AddProduct(kpCoin1, ProductType.Consumable);
		builder.AddProduct(kpCoin2, ProductType.Consumable);
		builder.AddProduct(kpCoin3, ProductType.Consumable);
		builder.AddProduct(kpCoin4, ProductType.Consumable);
		builder.AddProduct(kpInsHP, ProductType.Consumable);
		builder.AddProduct(kpInsEN, ProductType.Consumable);

		// Non-consumable starters can arrive again through RestorePurchases. The Buy helpers only
		// raise levels to fixed floors, so a repeated delivery does not stack levels, but it does
		// refill energy and HP again.
		builder.AddProduct(kpSimpleStarter, ProductType.NonConsumable);
		builder.AddProduct(kpProStarter, ProductType.NonConsumable);
		builder.AddProduct(kpExpertStarter, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// OnInitialized sets both references together. If initialization failed, both stay null and
    /// every Buy call only logs.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

	/// <summary>
	/// Entry points for shop buttons; each only forwards its product ID.
	/// </summary>
	public void BuySimpleStarter()
	{
		BuyProductID (kpSimpleStarter);
	}
	public void BuyProStarter()
	{
		BuyProductID (kpProStarter);
	}
	public void BuyExpertStarter()
	{
		BuyProductID (kpExpertStarter);
	}

	public void BuyGold1()
	{
		BuyProductID (kpCoin1);
	}
	public void BuyGold2()
	{
		BuyProductID (kpCoin2);
	}
	public void BuyGold3()
	{
		BuyProductID (kpCoin3);
	}
	public void BuyGold4()
	{
		BuyProductID (kpCoin4);
	}

	public void BuyInsHP()
	{
		BuyProductID (kpInsHP);
	}
	public void BuyInsEN()
	{
		BuyProductID (kpInsEN);
	}

    /// <summary>
    /// The purchase is asynchronous, and nothing is returned to the caller. The result arrives
    /// later in ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized()) 
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            } 
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// After a failure nothing is retried automatically; InitializePurchasing must be called again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Coin packs pay Coin_Infor entries 0 to 3 in the order coin1 to coin4, so reordering the shop
    /// list changes what each pack pays. For example, buying coin1 adds Coin_Infor[0].Value gold.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // This UserData serves only the coin branches; the starter helpers read their own.
        UserData userData = UserData.ReadData ();
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kpCoin1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The consumable item has been successfully purchased, add the pack's coins to the player's gold.
			DebugManager.Instance.debugText.text = string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id);
			userData.Gold += PageManager.Instance.Shop.Coin_Infor[0].Value;
			PageManager.Instance.OnGoldChange();
			NotificationManager.Instance.ShowMessage("Buy Successed \"" + PageManager.Instance.Shop.Coin_Infor[0].Value + " coin\"");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kpCoin2, StringComparison.Ordinal))
        {	
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// The consumable item has been successfully purchased, add the pack's coins to the player's gold.
			userData.Gold += PageManager.Instance.Shop.Coin_Infor[1].Value;
			PageManager.Instance.OnGoldChange();
			NotificationManager.Instance.ShowMessage("Buy Successed \"" + PageManager.Instance.Shop.Coin_Infor[1].Value + " coin\"");
        }
		else if (String.Equals(args.purchasedProduct.definition.id, kpCoin3, StringComparison.Ordinal))
		{	
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// The consumable item has been successfully purchased, add the pack's coins to the player's gold.
			userData.Gold += PageManager.Instance.Shop.Coin_Infor[2].Value;
			PageManager.Instance.OnGoldChange();
			NotificationManager.Instance.ShowMessage("Buy Successed \"" + PageManager.Instance.Shop.Coin_Infor[2].Value + " coin\"");
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kpCoin4, StringComparison.Ordinal))
		{	
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// The consumable item has been successfully purchased, add the pack's coins to the player's gold.
			userData.Gold += PageManager.Instance.Shop.Coin_Infor[3].Value;
			PageManager.Instance.OnGoldChange();
			NotificationManager.Instance.ShowMessage("Buy Successed \"" + PageManager.Instance.Shop.Coin_Infor[3].Value + " coin\"");
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kpInsEN, StringComparison.Ordinal))
		{	
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kpInsHP, StringComparison.Ordinal))
		{	
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kpSimpleStarter, StringComparison.Ordinal))
		{	
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			BuySimple();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kpProStarter, StringComparison.Ordinal))
		{	
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			BuyPro();
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kpExpertStarter, StringComparison.Ordinal))
		{	
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			BuyExpert();
		} 
        // Or ... an unknown product has been purchased by this user.
        else 
        {
            // Unknown IDs still fall through to Complete below, so the store will not deliver them
            // again.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// This logs the store-specific ID, while ProcessPurchase logs definition.id, so the two logs
    /// may show different strings for the same product.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

	/// <summary>
	/// Each level is raised to a floor and never lowered. Buying Simple after Expert therefore
	/// leaves the levels alone and only refills energy and HP. The floors are base 4, main gun 4,
	/// canon 1, missile 1.
	/// </summary>
	private void BuySimple()
	{			
		UserData userData = UserData.ReadData ();
		if (userData.BaseLevel < 4)
			userData.BaseLevel = 4;
		if (userData.MainGunLevel < 4)
			userData.MainGunLevel = 4;
		if (userData.CanonLevel < 1)
			userData.CanonLevel = 1;
		if (userData.MissileLevel < 1)
			userData.MissileLevel = 1;

		userData.CurrentEnergy = UserData.GetTotalEnergy ();
		userData.CurrentHP = UserData.GetTotalHP ();

		// PageManager may be missing or unsubscribed, so both are checked.
		// NotificationManager.Instance on the next line is used without a check.
		if (PageManager.Instance != null && PageManager.Instance.OnTotalChange != null)
			PageManager.Instance.OnTotalChange ();
		NotificationManager.Instance.ShowMessage("Buy Successed \"Simple pack\"");
	}
	/// <summary>
	/// The floors are base 6, main gun 6, canon 2, missile 2.
	/// </summary>
	private void BuyPro()
	{			
		UserData userData = UserData.ReadData ();
		if (userData.BaseLevel < 6)
			userData.BaseLevel = 6;
		if (userData.MainGunLevel < 6)
			userData.MainGunLevel = 6;
		if (userData.CanonLevel < 2)
			userData.CanonLevel = 2;
		if (userData.MissileLevel < 2)
			userData.MissileLevel = 2;

		userData.CurrentEnergy = UserData.GetTotalEnergy ();
		userData.CurrentHP = UserData.GetTotalHP ();

		if (PageManager.Instance != null && PageManager.Instance.OnTotalChange != null)
			PageManager.Instance.OnTotalChange ();
		NotificationManager.Instance.ShowMessage("Buy Successed \"Pro pack\"");
	}
	/// <summary>
	/// The floors are base 9, main gun 8, canon 3, missile 3.
	/// </summary>
	private void BuyExpert()
	{			
		UserData userData = UserData.ReadData ();
		if (userData.BaseLevel < 9)
			userData.BaseLevel = 9;
		if (userData.MainGunLevel < 8)
			userData.MainGunLevel = 8;
		if (userData.CanonLevel < 3)
			userData.CanonLevel = 3;
		if (userData.MissileLevel < 3)
			userData.MissileLevel = 3;

		userData.CurrentEnergy = UserData.GetTotalEnergy ();
		userData.CurrentHP = UserData.GetTotalHP ();

		if (PageManager.Instance != null && PageManager.Instance.OnTotalChange != null)
			PageManager.Instance.OnTotalChange ();
		NotificationManager.Instance.ShowMessage("Buy Successed \"Expert pack\"");
	}
}
