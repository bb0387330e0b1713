using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases of the gem packs through Unity IAP. The products are the store IDs in
/// LevelManager.InAppIDs. A paid purchase with a valid receipt credits the waiting gems before
/// OnPurchaseComplete is raised; any other outcome clears the waiting purchase.
/// </summary>
public class UnityInAppsIntegration : MonoBehaviour, IStoreListener
{
	public static UnityInAppsIntegration Instance;

	/// <summary>
	/// Raised after a purchase with the result of the receipt check.
	/// </summary>
	public event Action<Product, bool> OnPurchaseComplete;

	private IStoreController storeController;
	private IExtensionProvider storeExtensionProvider;

	/// <summary>
	/// The store's products (only once initialised).
	/// </summary>
	public ProductCollection Products
	{
		get { return storeController.products; }
	}

	public void Awake()
	{
		Instance = this;
	}

	public void Start()
	{
		InitializePurchasing();
	}

	public bool IsInitialized()
	{
		return storeController != null && storeExtensionProvider != null;
	}

	/// <summary>
	/// Sets up the store with the gem packs. Does nothing when already initialised.
	/// </summary>
	public void InitializePurchasing()
	{
		if (IsInitialized())
			return;

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (string productId in LevelManager.Instance.InAppIDs)
		{
			builder.AddProduct(productId, ProductType.Consumable);
		}

		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Starts the store purchase of a gem pack. When the store cannot sell it, the waiting purchase
	/// is cleared at once.
	/// </summary>
	public void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = storeController.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log("Purchasing product: " + product.definition.id);
				storeController.InitiatePurchase(product);
			}
			else
			{
				Debug.LogError("BuyProductID: product not found or not available for purchase: " + productId);
				InitScript.Instance.GemPurchaseFailed();
			}
		}
		else
		{
			Debug.LogError("BuyProductID: store not initialized");
			InitScript.Instance.GemPurchaseFailed();
		}
	}

	#region IStoreListener
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("In-app store initialized");
		storeController = controller;
		storeExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogError("In-app store initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Product product = args.purchasedProduct;
		if (validateReceipt(product))
		{
			// Gems first, so listeners of the event see the new balance.
			InitScript.Instance.GemPurchaseSuccessful();
			if (OnPurchaseComplete != null)
			{
				OnPurchaseComplete(product, true);
			}
		}
		else
		{
			Debug.LogError("Invalid receipt for product: " + product.definition.id);
			InitScript.Instance.GemPurchaseFailed();
			if (OnPurchaseComplete != null)
			{
				OnPurchaseComplete(product, false);
			}
		}

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
		InitScript.Instance.GemPurchaseFailed();
	}
	#endregion

	/// <summary>
	/// A receipt is valid when there is one and it is for one of the game's gem packs.
	/// </summary>
	private bool validateReceipt(Product product)
	{
		return !string.IsNullOrEmpty(product.receipt) && Array.IndexOf(LevelManager.Instance.InAppIDs, product.definition.id) >= 0;
	}
}
