using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using GameAnalyticsSDK;
using System;

public class IapCtrl : MonoBehaviour, IStoreListener {
	private IStoreController controller;
	private IExtensionProvider extensions;
	private static IapCtrl sInstance = null;
	private const string gameID = "com.lanrefen.beatsshooter_";

	public static IapCtrl Instance {
		get {
			return sInstance;
		}
	}

	void Awake() {
		sInstance = this;
	}

	void Start () {
		InitializePurchasing ();
	}

	public void InitializePurchasing() 
	{
		if (IsInitialized()){
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance ());
		builder.AddProduct (gameID + 1, ProductType.NonConsumable);
		builder.AddProduct (gameID + 2, ProductType.NonConsumable);
		builder.AddProduct (gameID + 3, ProductType.NonConsumable);
		builder.AddProduct (gameID + 4, ProductType.NonConsumable);
		UnityPurchasing.Initialize (this, builder);
	}

	private bool IsInitialized()
	{
		return controller != null && extensions != null;
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log ("IAP: Initialized successfully");
		this.controller = controller;
		this.extensions = extensions;
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	private bool isPurchasing = false;

	private Action<int> callbackPurchase;
	public void BuyProductID (int productId, Action<int> callback)
	{
		if(!ELVOFENGameManager.Instance.Authenticated){
			ELVOFENGameManager.Instance.Authenticate();
			return;
		}

		string productIdString = gameID + productId;
		if (IsInitialized ()) {
			Product product = controller.products.WithID (productIdString);
			if (product != null && product.availableToPurchase && !isPurchasing) {
				PurchaseStart ();
				DataCtrl.Instance.iapType = IAPType.PURCHASE;
				callbackPurchase = callback;
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
				controller.InitiatePurchase (product);
			} else {
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		} else {
			Debug.Log ("BuyProductID FAIL. Not initialized.");
		}

	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		var validPurchase = true;

		// Unity IAP's validation logic is only included on these platforms.
		#if UNITY_ANDROID || UNITY_IOS || UNITY_STANDALONE_OSX
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try {
		var result = validator.Validate(e.purchasedProduct.receipt);
			Debug.Log("result. Contents:" + e.purchasedProduct.definition.id);
			Debug.Log("Receipt is valid. Contents:");
			foreach (IPurchaseReceipt productReceipt in result) {
			}
		} catch (IAPSecurityException) {
			Debug.Log("Invalid receipt, not unlocking content");
			validPurchase = false;
		}
		#endif

		if (validPurchase) {
			int itemId = 0;
			if (String.Compare (e.purchasedProduct.definition.id, gameID + 1, StringComparison.Ordinal) == 0) {
				itemId = 10;
			} else if (String.Compare (e.purchasedProduct.definition.id, gameID + 4, StringComparison.Ordinal) == 0) {
				itemId = 11;
			} else if (String.Compare (e.purchasedProduct.definition.id, gameID + 2, StringComparison.Ordinal) == 0) {
				itemId = 12;
			} else if (String.Compare (e.purchasedProduct.definition.id, gameID + 3, StringComparison.Ordinal) == 0) {
				itemId = 1;
			}

			if (DataCtrl.Instance.iapType == IAPType.PURCHASE) {
				if ((itemId >= 10 && DataCtrl.Instance.GetCarState (itemId) == 0) || (itemId == 1 && DataCtrl.Instance.noAds == 0)) {
					callbackPurchase.Invoke (itemId);
				}

				int amount = 0;
				string itemType = string.Empty;
				string item = string.Empty;
				string cartType = string.Empty;

				switch (itemId) {
				case 1://noads: 3.99
					amount = 399;
					itemType = "NoAdsPack";
					item = "NoAdsAndCar";
					cartType = "GiftPack";
					break;
				case 10://car2: 0.99
					amount = 99;
					itemType = "Car";
					item = "Car10";
					cartType = "CarList";
					break;
				case 11://car5: 1.99
					amount = 199;
					itemType = "Car";
					item = "Car11";
					cartType = "CarList";
					break;
				case 12://car6: 4.99
					amount = 499;
					itemType = "Car";
					item = "Car12";
					cartType = "CarList";
					break;
				}
				GACtrl.Instance.LogBusinessEvent (amount, itemType, item, cartType, e.purchasedProduct.receipt);
				AFCtrl.Instance.LogAFPurchaseEvent(amount / 100f);
				PurchaseReset ();
			} else if (DataCtrl.Instance.iapType == IAPType.RESTORE) {
				DataCtrl.Instance.SetRestored (1);
				callbackRestore(itemId);
			}
		}
		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product p, PurchaseFailureReason r)
	{
		PurchaseReset ();
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", p.definition.storeSpecificId, r));
	}

	private Action<int> callbackRestore;
	public void RestorePurchases (Action<int> callback)
	{
		if(!ELVOFENGameManager.Instance.Authenticated){
			ELVOFENGameManager.Instance.Authenticate();
			return;
		}

		if (!IsInitialized ()) {
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.tvOS) {
			if (!isPurchasing) {
				callbackRestore = callback;
				PurchaseStart ();
				DataCtrl.Instance.iapType = IAPType.RESTORE;
				Debug.Log ("RestorePurchases started ...");
				var apple = extensions.GetExtension<IAppleExtensions>();
				apple.RestoreTransactions(OnTransactionsRestored);
			}
		} else {
			PurchaseReset ();
			Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	void OnTransactionsRestored (bool success)
	{
		PurchaseReset ();
		Debug.Log ("Transactions restored " + success.ToString());
	}

	void PurchaseStart(){
		isPurchasing = true;
		if (callbackLoading != null) callbackLoading (true);
	}

	void PurchaseReset(){
		DataCtrl.Instance.iapType = IAPType.NONE;
		isPurchasing = false;
		if (callbackLoading != null) callbackLoading (false);
	}


	public string GetLocalPrice(int id){
		string priceShow = "--";
		string productIdString = gameID + id;	

		Product p = IsInitialized () ? controller.products.WithID (productIdString) : null;
		if (p != null) {
			priceShow = p.metadata.localizedPriceString;
		}

		return priceShow;
	}

	private Action<bool> callbackLoading;
	public void SetLoadingCallback(Action<bool> callback){
		callbackLoading = callback;
	}
}
