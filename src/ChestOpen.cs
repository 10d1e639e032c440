/*
 * Grants a chest's reward after a rewarded ad: GetReward asks SdkCtrl to show the chest ad, and
 * Update checks every frame for the ad to be closed with the reward flag at 1. It then resets the
 * reward state, marks the chest as opened, shows one drop chosen by the id set in Init, and hides
 * parentNode.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestOpen : MonoBehaviour {
    public GameObject parentNode;
    private int chestId;
	// Use this for initialization
	void Start () {
	}
    public void Init(int id) {
        chestId = id;
    }
	// Update is called once per frame
	void Update () {
        // The reward state is reset first so the same flags cannot pay out again on the next
        // frame.
        if (SdkCtrl.isRewarAdClosed && SdkCtrl.isRewardAdGiven ==1) {
            SdkCtrl.Instance.ResetRewardState ();
            UtilsCtrl.Instance.isChestOpend=true;
            List<DropData> dropDatas = new List<DropData>();

            DropData tmpDropData;
            // Ids 0 to 3 each give one level of the matching upgrade; an id above 4 gives nothing
            // but still hides the panel.
            if(chestId == 0) {
                tmpDropData.dropType = DropType.SPEEDLV;
                tmpDropData.id = 0;
                tmpDropData.num = 1;
                dropDatas.Add(tmpDropData);
                UtilsCtrl.Instance.ShowDrop(dropDatas , true);
            }else if (chestId == 1) {
                tmpDropData.dropType = DropType.POWERLV;
                tmpDropData.id = 1;
                tmpDropData.num = 1;
                dropDatas.Add(tmpDropData);
                UtilsCtrl.Instance.ShowDrop(dropDatas , true);
            }else if (chestId == 2) {
                tmpDropData.dropType = DropType.COINSLV;
                tmpDropData.id = 2;
                tmpDropData.num = 1;
                dropDatas.Add(tmpDropData);
                UtilsCtrl.Instance.ShowDrop(dropDatas , true);
            }else if (chestId == 3) {
                tmpDropData.dropType = DropType.OFFLINELV;
                tmpDropData.id = 3;
                tmpDropData.num = 1;
                dropDatas.Add(tmpDropData);
                
                UtilsCtrl.Instance.ShowDrop(dropDatas , true);
            }else if (chestId == 4) {
                tmpDropData.dropType = DropType.COIN;
                tmpDropData.id = 0;
                // Coins are dps times dailyReward plus half the product of the two levels, rounded
                // up with a floor of 1000: dps 50, dailyReward 10 and levels 2 and 3 give 500 + 3
                // = 503, which is raised to 1000.
                tmpDropData.num = Mathf.CeilToInt(DataCtrl.Instance.GetDps() * DataCtrl.Instance.dailyReward + DataCtrl.Instance.coinsUpgradeLv * DataCtrl.Instance.offlineCoinsLv * 0.5f);
                if(tmpDropData.num<1000) {
                    tmpDropData.num = 1000;
                }               
                dropDatas.Add(tmpDropData);
                UtilsCtrl.Instance.ShowDrop(dropDatas , true);
            }
            parentNode.SetActive(false);
        }
	}

    public void GetReward() {
        SdkCtrl.Instance.ShowAds(SdkCtrl.ad_chest);
    }
}
