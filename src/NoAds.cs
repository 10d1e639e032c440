/*
 * Runs the purchase popup. Buy and Restore start an IapCtrl request with a callback. The callbacks
 * set the noAds flag and queue reward entries through UtilsCtrl.ShowDrop before closing the popup.
 * The buy section shows only while noAds is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoAds : MonoBehaviour {

	public Text title;
    public Text restoreText;
    public Text price;
    public GameObject buyObj;
    public GameObject restoredObj;

    // Use this for initialization
    void Start () {
        title.text = DataCtrl.Instance.localizationData.gift;
        restoreText.text = DataCtrl.Instance.localizationData.restored;
	}

    public void OnBtnNoAds() {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        gameObject.SetActive(true);
        if(DataCtrl.Instance.noAds == 0) {
            buyObj.SetActive(true);
        } else {
            buyObj.SetActive(false);
        }
        restoredObj.SetActive(false);
    }

	public void Buy(int id) {
        DataCtrl.Instance.iapType = IAPType.NONE;
		IapCtrl.Instance.BuyProductID (id, IapCallBack);
	}

	/// <summary>
	/// pId is not read here, so any completed purchase grants the no-ads flag, a coin entry and car
	/// 10.
	/// </summary>
	void IapCallBack(int pId) {
		DataCtrl.Instance.SetNoAds (1);
		DropData data;
		List<DropData> dropList = new List<DropData>();
		data.dropType = DropType.COIN;
		data.id = 0;
		// Coins are ceil(dps × dailyReward + coinsUpgradeLv × offlineCoinsLv × 0.5), with a
		// minimum of 5000. For example, dps 20, count 10 and levels 4 and 3 give 206, which is
		// raised to 5000.
		data.num = Mathf.CeilToInt(DataCtrl.Instance.GetDps()*DataCtrl.Instance.dailyReward+DataCtrl.Instance.coinsUpgradeLv*DataCtrl.Instance.offlineCoinsLv*0.5f);
		if (data.num < 5000) {
			data.num = 5000;
		}
		dropList.Add (data);
		data.dropType = DropType.CAR;
		data.id = 10;					
		data.num = 1;
		dropList.Add (data);
		if (dropList.Count > 0) {
			UtilsCtrl.Instance.ShowDrop (dropList);
		}
        Close();

	}

	public void Restore() {
        DataCtrl.Instance.iapType = IAPType.NONE;
        IapCtrl.Instance.RestorePurchases(IapCallBackRestore);
    }

    /// <summary>
    /// An id of 10 or more restores that car if it is not yet owned. Id 1 restores no-ads, granting
    /// coins only if noAds was still 0 and car 10 only if it is not owned. Any other id grants
    /// nothing, but the popup still closes.
    /// </summary>
    void IapCallBackRestore(int pId) {
        if (pId >= 10) {
            List<DropData> dropList = new List<DropData>();
            if (DataCtrl.Instance.GetCarState(pId) == 0) {
                DropData data;
                data.dropType = DropType.CAR;
                data.id = pId;
                data.num = 1;
                dropList.Add(data);
            }
            if (dropList.Count > 0) {
                UtilsCtrl.Instance.ShowDrop(dropList);
            }
        } else if (pId == 1) {
            List<DropData> dropList = new List<DropData>();
            if (DataCtrl.Instance.noAds == 0)
            {
                DropData data0;
                data0.dropType = DropType.COIN;
                data0.id = 0;
                data0.num = Mathf.CeilToInt(DataCtrl.Instance.GetDps() * DataCtrl.Instance.dailyReward + DataCtrl.Instance.coinsUpgradeLv * DataCtrl.Instance.offlineCoinsLv * 0.5f);
                if (data0.num < 5000)
                {
                    data0.num = 5000;
                }
                dropList.Add(data0);
            }
            if (DataCtrl.Instance.GetCarState(10) == 0) {
                DropData data;
                data.dropType = DropType.CAR;
                data.id = 10;
                data.num = 1;
                dropList.Add(data);
            }
            if (dropList.Count > 0) {
                UtilsCtrl.Instance.ShowDrop(dropList);
            }
            // noAds is set after the coin check, so a second restore of id 1 grants no coins.
            DataCtrl.Instance.SetNoAds(1);
        }
        Close();
    }

    public void Close() {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        gameObject.SetActive(false);
    }

}
