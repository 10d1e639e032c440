/*
 * Shows how long the player has been away and the coins that time is worth, once the current time
 * has been fetched from the web. GetTimeFormNet starts a request coroutine, and SplitTime stores
 * the reply in DataCtrl and seeds the counter. Update then adds frame time and redraws the panel
 * every frame, and OnBtnGet pays out and moves the saved login time forward.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class Offline : MonoBehaviour {
    public GameObject offline;
    public Text offlineTime;
    public Text offlineCoins;
    public Text getText;

    /// <summary>
    /// Seconds being paid for. It starts from element 3 of GetOfflineTimeCount and grows by frame
    /// time while isGotTime is set.
    /// </summary>
    private float timeCount;
    private int coins;
    /// <summary>
    /// Time.time when the latest request started. OnBtnGet adds the seconds since then to the
    /// fetched time.
    /// </summary>
    private float startWWWTime;

    private bool isGotTime;

    // Use this for initialization
    private void Start ()
    {
        getText.text = DataCtrl.Instance.localizationData.connecting;
    }

    public void GetTimeFormNet ()
    {
        // Once a time is stored, further calls do nothing.
        if (!isGotTime)
        {
            startWWWTime = Time.time;
            StartCoroutine(GetTime());
        }
    }

    IEnumerator GetTime ()
    {
        WWW www = new WWW(SdkCtrl.timeURL);

        while (!www.isDone)
        {
            yield return www;
        }

        SplitTime(www.error, www.text);
        www.Dispose();
    }

    private void SplitTime (string error, string dateTime)
    {
        // A request error, an empty reply, or a reply of only whitespace counts as a failure.
        if (string.IsNullOrEmpty(error) && dateTime != string.Empty && dateTime.Trim() != string.Empty)
        {
            isGotTime = true;
            getText.text = DataCtrl.Instance.localizationData.clickCollect;
            DataCtrl.Instance.timeNow = dateTime;
            timeCount = UtilsCtrl.Instance.GetOfflineTimeCount()[3];
        }
        else
        {
            // A failure starts a new request at once and takes startWWWTime again, repeating until
            // a usable reply arrives.
            GetTimeFormNet();
        }
    }

    private void ShowStatus ()
    {
        int a = Mathf.FloorToInt(timeCount);
        offlineTime.text = UtilsCtrl.Instance.FormatTime(a);
        // Floor of the seconds times the base rate times the bonus for the current level; for
        // example, 125.7 seconds with base 0.5 and bonus 2 gives 125 × 0.5 × 2 = 125 coins.
        coins = Mathf.FloorToInt(a * float.Parse(DataCtrl.Instance.commonData.offlineCoinsBase, CultureInfo.InvariantCulture) * DataCtrl.Instance.offlineCoins[DataCtrl.Instance.offlineCoinsLv].bonus);
        offlineCoins.text = "+" + coins;
    }

    public void OnBtnGet ()
    {
        if (coins > 0 && isGotTime)
        {
            GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoinsAndRefreshUpgrade(coins);
            AudioCtrl.Instance.PlaySfx(AudioType.COINPICK);
            ParticlePool.Instance.SetCoinsExtra(false);
            GameObject goonEnemyObj = ParticlePool.Instance.GetPooledObject(Vector3.zero, 2, -1);
            goonEnemyObj.SetActive(true);

            // The counter restarts from zero and the login time moves to the fetched time plus the
            // time counted since the fetch, so the same span cannot be paid twice.
            timeCount = 0;

            // For example, a fetched time of 10:00:00 and 30 seconds since the request started
            // saves 10:00:30.
            DataCtrl.Instance.loginTime = System.Convert.ToDateTime(DataCtrl.Instance.timeNow).AddSeconds(Time.time - startWWWTime).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            DataCtrl.Instance.WriteUserLocalStringData(DataObject.LOGINTIME, DataCtrl.Instance.loginTime);
        }
    }
    
    private void Update ()
    {
        if (isGotTime)
        {
            ShowStatus();
            timeCount += Time.deltaTime;
        }
    }
}
