/*
 * Offers the coins earned while away, either plain or doubled after a reward ad, and then moves on
 * to car unlock drops or the daily reward. ShowOfflineCoins prices the time and decides whether
 * the panel opens. BtnGetOfflineCoins pays out directly or starts the ad, and Update pays double
 * once the ad reports a granted reward. Every path ends in ShowCarAward, which also starts the
 * Offline panel's time fetch.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class OfflineReward : MonoBehaviour {

    public Text offlineCoin;
    public Text offlineText;
    public Text collectText;
    public Text doubleText;
    public Text offlineTimeText;
    public Text tipsText;
    public GameObject daily;


    private int coins;

    // Use this for initialization
    private void Start ()
    {
        offlineText.text = DataCtrl.Instance.localizationData.offlineReward;
        collectText.text = DataCtrl.Instance.localizationData.collect;
        doubleText.text = DataCtrl.Instance.localizationData.doubleCoins;
        tipsText.text = DataCtrl.Instance.localizationData.offlineTips;
    }

    public void ShowOfflineCoins (List<int> offlineTime)
    {
        // The last list element is the count that gets paid; elements 0 to 2 only fill the
        // localized time text. Rounding up means any positive count with a positive rate gives at
        // least one coin.
        int a = offlineTime[offlineTime.Count - 1];
        coins = Mathf.CeilToInt(a * float.Parse(DataCtrl.Instance.commonData.offlineCoinsBase, CultureInfo.InvariantCulture) * DataCtrl.Instance.offlineCoins[DataCtrl.Instance.offlineCoinsLv].bonus);

        if (a > 0 && coins > 0 && !DataCtrl.Instance.isGotOfflineCoins)
        {
            offlineCoin.text = "X " + coins;
            offlineTimeText.text = UtilsCtrl.Instance.GetLocalizeData(DataCtrl.Instance.localizationData.offlineTime, offlineTime[0], offlineTime[1], offlineTime[2]);
            gameObject.SetActive(true);
            // The flag is set when the panel opens rather than on collection, so the offer appears
            // only while the flag is clear.
            DataCtrl.Instance.isGotOfflineCoins = true;
        }
        else
        {
            gameObject.SetActive(false);
            ShowCarAward();
        }
    }

    public void BtnGetOfflineCoins (bool isDouble)
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        if (isDouble)
        {
            // The ad only starts here; the doubled grant happens in Update when the ad reports
            // back.
            SdkCtrl.Instance.ShowAds(SdkCtrl.ad_offlineDouble);
        }
        else
        {
            // The login time becomes the fetched time, so the paid span starts over from now.
            DataCtrl.Instance.loginTime = DataCtrl.Instance.timeNow;
            DataCtrl.Instance.WriteUserLocalStringData(DataObject.LOGINTIME, DataCtrl.Instance.loginTime);
            GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoinsAndRefreshUpgrade(coins);
            AudioCtrl.Instance.PlaySfx(AudioType.COINPICK);
            ParticlePool.Instance.SetCoinsExtra(false);
            GameObject goonEnemyObj = ParticlePool.Instance.GetPooledObject(Vector3.zero, 2, -1);
            goonEnemyObj.SetActive(true);
            gameObject.SetActive(false);
            ShowCarAward();
        }
    }

    void Update ()
    {
        if (SdkCtrl.isRewarAdClosed && SdkCtrl.isRewardAdGiven == 1)
        {
            // The shared reward flags are reset before granting, as Over and Revive poll the same
            // flags in their own Update.
            SdkCtrl.Instance.ResetRewardState();
            DataCtrl.Instance.loginTime = DataCtrl.Instance.timeNow;
            DataCtrl.Instance.WriteUserLocalStringData(DataObject.LOGINTIME, DataCtrl.Instance.loginTime);
            GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoinsAndRefreshUpgrade(coins * 2);
            AudioCtrl.Instance.PlaySfx(AudioType.COINPICK);
            ParticlePool.Instance.SetCoinsExtra(true);
            GameObject goonEnemyObj = ParticlePool.Instance.GetPooledObject(Vector3.zero, 2, -1);
            goonEnemyObj.SetActive(true);
            gameObject.SetActive(false);
            ShowCarAward();
        }
    }
    private void ShowCarAward()
    {
        GameObject.Find("Canvas/StartObject/Offline").GetComponent<Offline>().GetTimeFormNet();
        List<DropData> result;
        // The three unlock lists are merged into result1, which the AddRange calls change in
        // place.
        List<DropData>result1 = DataCtrl.Instance.GetCarUnlockList(2);
        List<DropData> result2 = DataCtrl.Instance.GetCarUnlockList(3);
        List<DropData> result3 = DataCtrl.Instance.GetCarUnlockList(4);
        result1.AddRange(result2);
        result1.AddRange(result3);
        result = result1;
        if (result.Count > 0)
        {
            UtilsCtrl.Instance.ShowDrop(result, false);
        }
        else if (UtilsCtrl.Instance.CanSignIn())
        {
            // The daily reward opens only when there is no car drop to show.
            daily.GetComponent<DailyReward>().OnBtnDailys();
        }
    }
}
