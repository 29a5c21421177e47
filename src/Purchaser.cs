/*
 * Handles in-app purchase of the single non-consumable noads product through Unity IAP. Awake sets
 * current and loads ShopData, then Start begins initialisation. OnInitialized stores the
 * controller and extensions statically, marks noads owned when a receipt exists, saves and
 * refreshes the shop menu. BuyNoAds goes through BuyProduct, which either starts a store purchase
 * or settles at once for an owned, unavailable or uninitialised product. A started purchase ends
 * in ProcessPurchase or OnPurchaseFailed, which hide the loading screen and clear _purchasing.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
	public static string product_noads = "noads";
	
	/// <summary>
	/// Static and null until OnInitialized; IsInitialized needs both fields set.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	
	public static  Purchaser current;
	
	/// <summary>
	/// True only from BuyProduct until the purchase outcome, so OnPurchaseFailed shows a dialog
	/// only for purchases started here.
	/// </summary>
	bool _purchasing;

    public static IStoreController store
    {
        get
        {
            return m_StoreController;
        }
    } 
	
	// ------------------------------------------
    public static void InitializePurchasing() 
	{
        if (IsInitialized())
		{
            return;
        }
		
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(product_noads, ProductType.NonConsumable);
		
        // Initialisation is asynchronous and reports to current through OnInitialized or
        // OnInitializeFailed, so Awake must have set current first.
        UnityPurchasing.Initialize(current, builder);
    }
	
	// ------------------------------------------
	public static bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	
	// ------------------------------------------
	void Awake()
	{
		current = this;
		
		ShopData.Load();
	}
	
	// ------------------------------------------
	void Start()
	{
		if (!IsInitialized())
		{
			InitializePurchasing();
		}
	}
	
	// ------------------------------------------
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("Purchaser Initialized > PASS");
		
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
		
		Product product_noads_ = m_StoreController.products.WithID(product_noads);
		// A receipt on the noads product marks it owned on each successful initialisation.
		if (product_noads_ != null && product_noads_.hasReceipt)
		{
			ShopData.current.product_noads = 1;
		}
		
		ShopData.Save();
		Menu_Shop.current.UpdateButtons();
		Menu_Shop.current.UpdatePrices();
	}
	
	// ------------------------------------------
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
	
	// ------------------------------------------
	public void BuyNoAds() 
	{
        BuyProduct(product_noads);
    }
	
	// ------------------------------------------	
	void StartPurchasing()
	{
		_purchasing = true;
	}
	
	// ------------------------------------------
	void EndPurchasing()
	{
		_purchasing = false;
	}
	
	// ------------------------------------------
    void BuyProduct(string productId)
	{
		StartPurchasing();
		Loading.Show("Loading..", 1f);
		
		// A fresh InitializePurchasing call finishes later, so the second check passes only when
		// the store was already ready; otherwise the connection failure message is shown.
		if (!IsInitialized())
		{
			InitializePurchasing();
		}
		
		if (IsInitialized())
		{
			Product p = m_StoreController.products.WithID(productId);
			
			// Purchasable products go to the store and loading stays up until ProcessPurchase or
			// OnPurchaseFailed; an unavailable noads product with a receipt is restored locally
			// instead.
			if (p != null && p.availableToPurchase)
			{
				m_StoreController.InitiatePurchase(p);
			}
			else
			if (p != null && p.hasReceipt && productId == product_noads)
			{
				ShopData.current.product_noads = 1;
				ShopData.Save();
				
				Loading.Hide();
				Menu_Shop.current.UpdateButtons();
				Menu_Shop.current.UpdatePrices();
				
				EndPurchasing();
			}
			else
			{
				Loading.Hide();
				Dialog.Show("FAIL. Not purchasing product, either is not found or is not available for purchase");
				EndPurchasing();
			}
		}
		else
		{
			Loading.Hide();
			Dialog.Show("FAIL! Check internet connection and After try again!");
			EndPurchasing();
		}
    }
	
	// ------------------------------------------
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Loading.Hide();
		
		// Only an exact ordinal match with the noads id grants the unlock.
		if (String.Equals(args.purchasedProduct.definition.id, product_noads, StringComparison.Ordinal))
		{
			ShopData.current.product_noads = 1;
			ShopData.Save();
			Menu_Shop.current.UpdateButtons();
			Menu_Shop.current.UpdatePrices();
			Dialog.Show("Purchase Completed");
		}
		else
		{
			Dialog.Show("Purchase Failed > Unrecognized product");
		}
		
		EndPurchasing();
        // Complete marks the purchase as handled for Unity IAP, for unrecognised products too.
        return PurchaseProcessingResult.Complete;
	}
	
	// ------------------------------------------
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Loading.Hide();
		
		if (_purchasing)
		{
			Dialog.Show("Purchase Failed > " + failureReason);
		}
		
		EndPurchasing();
    }
}
