/*
 * Sets up Unity IAP with four consumable products and starts purchases for them from UI buttons.
 * The store controller and extension provider are static, so once the first OnInitialized has
 * stored them, later instances skip setup. The Buy methods pass a product id to BuyProductID,
 * which starts a purchase only when setup has finished and the store lists the product as
 * available. The outcome arrives later through ProcessPurchase or OnPurchaseFailed, and
 * ProcessPurchase returns Complete, so the store treats each purchase as delivered.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    // Product identifiers for all products capable of being purchased. 
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store.
    private static string kProductIDNoAds = "com.norravo.randomspace.noads";
    private static string kProductIDDonate1 = "com.norravo.randomspace.donate1";
    private static string kProductIDDonate2 = "com.norravo.randomspace.donate2";
    private static string kProductIDDonate3 = "com.norravo.randomspace.donate3";

    //  Test product names for Google Play.
    private static string kProductNameGooglePlayConsumable = "com.unity3d.test.services.purchasing.consumable";
    private static string kProductNameGooglePlayNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Checks only the controller; InitializePurchasing checks both references again before
    /// building.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// The result arrives asynchronously through OnInitialized or OnInitializeFailed on this
    /// listener. The references are set only there, so a call made while an earlier initialization
    /// is pending starts another one.
    /// </summary>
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

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // Define our products.
        // In this case our products have the same identifier across all our platforms
        builder.AddProduct(kProductIDNoAds, ProductType.Consumable);
        builder.AddProduct(kProductIDDonate1, ProductType.Consumable);
        builder.AddProduct(kProductIDDonate2, ProductType.Consumable);
        builder.AddProduct(kProductIDDonate3, ProductType.Consumable);

        // Now we're ready to initialize Unity Purchasing!
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// These public methods serve as UI button targets, and each one only forwards its product id.
    /// </summary>
    public void BuyNoAds()
    {
        BuyProductID(kProductIDNoAds);
    }

    public void BuyDonate1()
    {
        BuyProductID(kProductIDDonate1);
    }
    public void BuyDonate2()
    {
        BuyProductID(kProductIDDonate2);
    }
    public void BuyDonate3()
    {
        BuyProductID(kProductIDDonate3);
    }
    /// <summary>
    /// Returns without buying when setup has not finished, the store doesn't know the id, or the
    /// product is unavailable. Any exception thrown here is caught and ignored, so the caller gets
    /// no result either way.
    /// </summary>
    void BuyProductID(string productId)
    {
        try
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
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Setting both static references makes IsInitialized true for every instance from now on.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        //
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Both references stay null, so BuyProductID keeps returning without buying, and a later Start
    /// on a new instance will try setup again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.
    }
    /// <summary>
    /// Compares the purchased id ordinally against the known ids, and returns Complete for every
    /// id, whether or not it matched one.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The no-ads product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNoAds, StringComparison.Ordinal))
        {
        }
        // Or ... a donation product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDDonate1, StringComparison.Ordinal)
          || String.Equals(args.purchasedProduct.definition.id, kProductIDDonate2, StringComparison.Ordinal)
          || String.Equals(args.purchasedProduct.definition.id, kProductIDDonate3, StringComparison.Ordinal))
        {
        }

        // Return a flag indicating that this product has completely been received.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// No state changes here, so a failed attempt leaves everything as it was before the purchase
    /// started.
    /// </summary>
    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
    }
}
