using UnityEngine;

public class LocalAds : MonoBehaviour {

    public GameObject[] adList;
    int adsId;

	// Use this for initialization
	void Start () {
        if (!DataCtrl.Instance.localAdsVisable) {
            gameObject.SetActive(false);
        } else {
            gameObject.SetActive(true);
			adsId = Mathf.CeilToInt(Random.Range(0, adList.Length));
            ShowLocalAds();
        }
    }

	void ShowLocalAds() {
		for (int i = 0; i < adList.Length; i++) {
			if (i == adsId) {
				adList [i].SetActive (true);
			} else {
				adList [i].SetActive (false);
			}
		}
	}

    public void OpenAds() {
        string url = DataCtrl.Instance.localAdsLists[adsId].appstore;
#if UNITY_ANDROID
		url = DataCtrl.Instance.localAdsLists [adsId].gp;
#endif
        Application.OpenURL(url);
    }

    public void CloseAds() {
        DataCtrl.Instance.localAdsVisable = false;
        gameObject.SetActive(false);
    }
}
