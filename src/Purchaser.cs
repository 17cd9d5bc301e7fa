using PlayFab.ClientModels;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store listener: puts the PlayFab catalog's products into the store, starts the membership
/// purchase and hands each purchase to PlayFab for validation before it counts.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance;

    public delegate void OnMembershipPurchaseEvent();
    public static event OnMembershipPurchaseEvent OnMembershipPurchase;

    public bool isPurchasingProduct;

    // The catalog item id of the membership.
    [SerializeField] private string membershipProductId = "playbucks_membership";

    private IStoreController storeController;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    // Called once the catalog has arrived (PlayfabApiCalls.PlayFabGetCatalogItems).
    public void Initialize()
    {
        if (storeController != null)
            return;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (CatalogItem item in PlayfabDataStore.catalogItems)
        {
            builder.AddProduct(item.ItemId, item.ItemId == membershipProductId ? ProductType.Subscription : ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    // The membership button.
    public void BuyMembership()
    {
        if (storeController == null || isPurchasingProduct)
            return;

        Product product = storeController.products.WithID(membershipProductId);

        if (product != null && product.availableToPurchase)
        {
            isPurchasingProduct = true;
            storeController.InitiatePurchase(product);
        }
    }

    // Called by PlayfabApiCalls once PlayFab has validated the purchase.
    public void PurchaseSuccessful(string productId)
    {
        isPurchasingProduct = false;

        if (productId == membershipProductId)
        {
            PlayfabDataStore.hasMembership = true;
            OnMembershipPurchase?.Invoke();
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("PURCHASER: STORE INITIALIZED");
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("PURCHASER: STORE INITIALIZE FAILED: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("PURCHASER: VALIDATING PURCHASE OF " + args.purchasedProduct.definition.id);
        PlayfabApiCalls.instance.PlayFabValidateGooglePlayPurchase(args, GooglePurchase.FromReceipt(args.purchasedProduct.receipt));
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("PURCHASER: PURCHASE OF " + product.definition.id + " FAILED: " + failureReason);
        isPurchasingProduct = false;
    }

    /// <summary>
    /// A Google Play purchase read from Unity IAP's receipt: its Payload holds Google's purchase json
    /// and signature.
    /// </summary>
    public class GooglePurchase
    {
        public GooglePayloadData PayloadData;

        public static GooglePurchase FromReceipt(string receipt)
        {
            JSONNode payload = JSON.Parse(JSON.Parse(receipt)["Payload"].Value);

            GooglePurchase purchase = new GooglePurchase();
            purchase.PayloadData = new GooglePayloadData();
            purchase.PayloadData.json = payload["json"].Value;
            purchase.PayloadData.signature = payload["signature"].Value;
            return purchase;
        }
    }

    public class GooglePayloadData
    {
        public string json;
        public string signature;
    }
}
