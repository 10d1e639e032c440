using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using GameAnalyticsSDK;

public class IapCtrl_Android : MonoBehaviour {
	public GameObject ui;
	public GameObject carList;
	public GameObject noAds;

	public void IapComplete(Product purchasedProduct)
	{
		Debug.Log ("RESTORING ITEM: " + purchasedProduct.definition.id);

		// Unity IAP's validation logic is only included on these platforms.
		#if UNITY_ANDROID || UNITY_IOS || UNITY_STANDALONE_OSX
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try {
			validator.Validate(purchasedProduct.receipt);
		} catch (IAPSecurityException) {
			Debug.Log("Invalid receipt, not unlocking content");
			DataCtrl.Instance.iapType = IAPType.NONE;
			return;
		}
		#endif

		int itemId = 0;
		if (string.Compare (purchasedProduct.definition.id, "com.lanrefen.beatsshooter_1", System.StringComparison.Ordinal) == 0) {
			itemId = 10;
		} else if (string.Compare (purchasedProduct.definition.id, "com.lanrefen.beatsshooter_4", System.StringComparison.Ordinal) == 0) {
			itemId = 11;
		} else if (string.Compare (purchasedProduct.definition.id, "com.lanrefen.beatsshooter_2", System.StringComparison.Ordinal) == 0) {
			itemId = 12;
		} else if (string.Compare (purchasedProduct.definition.id, "com.lanrefen.beatsshooter_3", System.StringComparison.Ordinal) == 0) {
			itemId = 1;
		}

		if (itemId >= 10 && DataCtrl.Instance.GetCarState (itemId) == 0) {
			List<DropData> listData = new List<DropData> ();
			DropData data;
			data.dropType = DropType.CAR;
			data.id = itemId;
			data.num = 1;
			listData.Add (data);

			if (listData.Count > 0) {
				UtilsCtrl.Instance.ShowDrop (listData, false);
			}
			carList.GetComponent<CarList> ().BtnBack ();
		} else if (itemId == 1 && DataCtrl.Instance.noAds == 0){
			itemId = 1;

			DataCtrl.Instance.SetNoAds(1);
			noAds.GetComponent<NoAds> ().Close ();

			List<DropData> listData = new List<DropData> ();
			if (DataCtrl.Instance.GetCarState (10) == 0) {
				DropData dataCar;
				dataCar.dropType = DropType.CAR;
				dataCar.id = 10;
				dataCar.num = 1;
				listData.Add (dataCar);
			}

			DropData dataCoin;
			dataCoin.dropType = DropType.COIN;
			dataCoin.id = 0;
			dataCoin.num = Mathf.CeilToInt (DataCtrl.Instance.GetDps () * DataCtrl.Instance.dailyReward + DataCtrl.Instance.coinsUpgradeLv * DataCtrl.Instance.offlineCoinsLv * 0.5f);
			if (dataCoin.num < 5000) {
				dataCoin.num = 5000;
			}
			listData.Add (dataCoin);
			if (listData.Count > 0) {
				UtilsCtrl.Instance.ShowDrop (listData, false);
			}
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
		if (DataCtrl.Instance.iapType == IAPType.PURCHASE) {
			GACtrl.Instance.LogBusinessEvent (amount, itemType, item, cartType, purchasedProduct.receipt);
			AFCtrl.Instance.LogAFPurchaseEvent(amount / 100f);
		}
		DataCtrl.Instance.iapType = IAPType.NONE;
	}

	public void IapFailed(Product failedProduct, PurchaseFailureReason failureReason)
	{
		Debug.Log ("RESTORE FAILED FOR ITEM: " + failedProduct.definition.id + " BECAUSE: " + failureReason);
		DataCtrl.Instance.iapType = IAPType.NONE;
	}
}
