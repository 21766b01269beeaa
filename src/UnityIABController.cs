using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Dorvimex.Game.Entity;

/// <summary>
/// The game's store controller over Unity IAP. DontDestroy adds it with the payment table, and
/// each payment becomes a consumable product whose id is the payment id. A bought product is
/// handed to processPurchaseCallback and stays pending in the store until confirmPendingItem,
/// which the game calls once its server has answered for the receipt. A purchase that the store
/// refuses reaches purchaseFailedCallback; one that cannot start reaches buyProductErrorCallback.
/// </summary>
public class UnityIABController : MonoBehaviour, IStoreListener
{
    public static UnityIABController instance;

    public static Action<PurchaseEventArgs> processPurchaseCallback;
    public static Action<string, string> buyProductErrorCallback;
    public static Action<Product, PurchaseFailureReason> purchaseFailedCallback;

    private IStoreController m_storeController;
    private IExtensionProvider m_storeExtensionProvider;

    private bool isInitialized
    {
        get
        {
            return m_storeController != null && m_storeExtensionProvider != null;
        }
    }

    public void InitializePurchasing(List<PaymentExcelEntity> excels)
    {
        instance = this;
        if (isInitialized)
        {
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (PaymentExcelEntity excel in excels)
        {
            builder.AddProduct(excel.id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProductID(string productId)
    {
        if (!isInitialized)
        {
            if (buyProductErrorCallback != null)
            {
                buyProductErrorCallback(productId, "Store not initialized");
            }
            return;
        }

        Product product = m_storeController.products.WithID(productId);
        if (product == null || !product.availableToPurchase)
        {
            if (buyProductErrorCallback != null)
            {
                buyProductErrorCallback(productId, "Product not found or not available for purchase");
            }
            return;
        }

        m_storeController.InitiatePurchase(product);
    }

    /// <summary>
    /// Ends the store's pending state of a purchase once the game's server has answered for it.
    /// </summary>
    public void confirmPendingItem(string paymentId)
    {
        if (!isInitialized)
        {
            return;
        }

        Product product = m_storeController.products.WithID(paymentId);
        if (product != null)
        {
            m_storeController.ConfirmPendingPurchase(product);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_storeController = controller;
        m_storeExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("UnityIAP initialize failed: " + error.ToString());
    }

    /// <summary>
    /// The purchase stays Pending: it is the game's server that checks the receipt and grants it.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (processPurchaseCallback != null)
        {
            processPurchaseCallback(e);
        }
        return PurchaseProcessingResult.Pending;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (purchaseFailedCallback != null)
        {
            purchaseFailedCallback(product, failureReason);
        }
    }
}
