/*
 * Shows reward entries one at a time in a popup and applies each entry's reward as soon as it
 * appears. ShowDrop puts new entries at the front of dropList and, if nothing was queued, fills
 * the popup from the last entry. CloseDrop and the rewarded-ad path in Update remove that last
 * entry and call ShowDrops for the next one, so dropList is drained from its end. dropData and
 * dropType describe the entry on screen, and both removal paths still read dropType after the
 * entry has left the list. When the list empties the popup hides, and for a chest batch
 * OverPanel.ShowGameOver is called first.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommonDrop : MonoBehaviour {

    public Image dropImage;
    public Text dropCount;
    public GameObject doubleObj;
    public Text dropText;
    public Text collectText;
    public Text doubleText;

    /// <summary>
    /// Panel holding the level, current value and increment; it is shown only for the four upgrade
    /// drop types.
    /// </summary>
    public GameObject upgradeProp;
    public Text lvDescText;
    public Text descText;
    public Text currLvText;
    public Text currValueText;
    public Text addValueText;

    /// <summary>
    /// scenes and cars are indexed directly by the entry id, and upgradeLvs by id for upgrade
    /// entries, so each array must reach the largest id handed in.
    /// </summary>
    public Sprite[] scenes;
    public Sprite[] cars;
    public Sprite gold;
    public Sprite[] upgradeLvs;

    /// <summary>
    /// Pending entries. The last element is the one on screen, and new batches go in at index 0, so
    /// they show after everything already waiting.
    /// </summary>
    List<DropData> dropList = new List<DropData>();
    DropData dropData;
    DropType dropType;

    /// <summary>
    /// Minimum number of seconds between two accepted CloseDrop calls; nextTime holds the earliest
    /// moment the next one is accepted.
    /// </summary>
    float touchInterval = 1f;
    float nextTime;

    /// <summary>
    /// Decides whether emptying the queue opens the game-over panel. Each ShowDrop call overwrites
    /// it, so the flag from the latest batch applies to the whole queue.
    /// </summary>
    bool isChest = false;

    // Use this for initialization
    void Start () {
        dropText.text = DataCtrl.Instance.localizationData.congratulations;
        collectText.text = DataCtrl.Instance.localizationData.collect;
        doubleText.text = DataCtrl.Instance.localizationData.doubleCoins;
        // Starting nextTime at the current time means a CloseDrop in the same frame is still
        // refused, because the check is strictly greater.
        nextTime = Time.time;
    }
	
	/// <summary>
	/// If nothing is queued, list must not be empty, or the read of the last index below uses -1.
	/// </summary>
	public void ShowDrop(HashSet<DropData> list, bool chest = false) {
        bool showing = dropList.Count > 0;
        // Inserting at the front leaves the on-screen entry at the end. When something was already
        // showing, dropData and dropType are therefore set to that same entry again.
        dropList.InsertRange(0, list);
        dropData = dropList [dropList.Count - 1];
        dropType = dropData.dropType;
        isChest = chest;
        // An entry already on screen has been applied; the new ones wait for it to be closed.
        if (showing) {
            return;
        }
        // Each case applies its reward when the entry is shown, not when the popup closes. An
        // entry that fails its guard (num or id not positive) sets no field, and the popup still
        // opens with the previous contents.
        switch (dropType) {
			case DropType.COIN:
				if(dropData.num >0 ){
					dropImage.overrideSprite = gold;
					dropCount.text = "X "+dropData.num;
					doubleObj.SetActive(true);

					upgradeProp.SetActive(false);

					// Coins are credited here already. A later double through Update adds twice
					// num more, so a 100-coin entry that is doubled yields 100 + 200.
					GameObject.Find ("Canvas").GetComponent<UICtrl> ().AddCoinsAndRefreshUpgrade (dropData.num);
				}
				break;
			case DropType.SKIN:
				// The guard skips id 0, so scenes[0] and cars[0] are never displayed.
				if(dropData.id >0 ){
					doubleObj.SetActive(false);

					upgradeProp.SetActive(false);

					dropImage.overrideSprite = scenes [dropData.id];
					dropCount.text = "X "+dropData.num;

                    // Progression logging happens only on this path; entries reached through
                    // ShowDrops unlock without it.
                    GACtrl.Instance.LogSceneProgressionEventStart(dropData.id);

					// The unlock is stored as the entry appears, even if the player never taps
					// close.
					DataCtrl.Instance.SetSceneUnlocked (dropData.id);
				}
				break;
			case DropType.CAR:
				if(dropData.id >0 ){
					doubleObj.SetActive(false);

					upgradeProp.SetActive(false);

					dropImage.overrideSprite = cars [dropData.id];
					dropCount.text = "X "+dropData.num;

                    GACtrl.Instance.LogCarProgressionEventStart(dropData.id);

                    DataCtrl.Instance.SetCarUnlocked (dropData.id);
				}
				break;
			case DropType.SPEEDLV:
				if(dropData.num >0 ){
					doubleObj.SetActive(false);

					upgradeProp.SetActive(true);

					dropImage.overrideSprite = upgradeLvs[dropData.id];
					dropCount.text = "X "+dropData.num;

					// The level and value texts read DataCtrl before SetUpgradeLv runs below.
					lvDescText.text = DataCtrl.Instance.localizationData.level +":";
					currLvText.text = DataCtrl.Instance.fireSpeedLv.ToString();
					descText.text = DataCtrl.Instance.localizationData.speed +":";
					// Only speed adds commonData.initFireSpeed to the table value; the power,
					// coins and offline cases show the table value as is.
					currValueText.text = (DataCtrl.Instance.fireSpeeds [DataCtrl.Instance.fireSpeedLv].speed+DataCtrl.Instance.commonData.initFireSpeed).ToString();

					// At the last level nextLv falls back to the current level, so the increment
					// reads +0. For example, with 5 table entries at level 4, nextLv 5 is clamped
					// to 4.
					int nextLv = DataCtrl.Instance.fireSpeedLv + 1;
					if(nextLv >= DataCtrl.Instance.fireSpeeds.Count){
						nextLv = DataCtrl.Instance.fireSpeedLv;
					}
					// The speed difference uses default number formatting, while the power, coins
					// and offline cases format theirs with one decimal.
					addValueText.text = "+"+ (DataCtrl.Instance.fireSpeeds [nextLv].speed - DataCtrl.Instance.fireSpeeds [DataCtrl.Instance.fireSpeedLv].speed);

					DataCtrl.Instance.SetUpgradeLv (dropData.id);
				}
				break;
			case DropType.POWERLV:
				if(dropData.num >0 ){
					doubleObj.SetActive(false);

					upgradeProp.SetActive(true);

					dropImage.overrideSprite = upgradeLvs[dropData.id];
					dropCount.text = "X "+dropData.num;

					lvDescText.text = DataCtrl.Instance.localizationData.level +":";
					currLvText.text = DataCtrl.Instance.firePowerLv.ToString();
					descText.text = DataCtrl.Instance.localizationData.power +":";
					currValueText.text = DataCtrl.Instance.firePowers [DataCtrl.Instance.firePowerLv].power.ToString();

					int nextLv = DataCtrl.Instance.firePowerLv + 1;
					if(nextLv >= DataCtrl.Instance.firePowers.Count){
						nextLv = DataCtrl.Instance.firePowerLv;
					}
					addValueText.text = "+"+ (DataCtrl.Instance.firePowers [nextLv].power - DataCtrl.Instance.firePowers [DataCtrl.Instance.firePowerLv].power).ToString("0.0");

					DataCtrl.Instance.SetUpgradeLv (dropData.id);
				}
				break;
			case DropType.COINSLV:
				if(dropData.num >0 ){
					doubleObj.SetActive(false);

					upgradeProp.SetActive(true);

					dropImage.overrideSprite = upgradeLvs[dropData.id];
					dropCount.text = "X "+dropData.num;

					lvDescText.text = DataCtrl.Instance.localizationData.level +":";
					currLvText.text = DataCtrl.Instance.coinsUpgradeLv.ToString();
					descText.text = DataCtrl.Instance.localizationData.coins +":";
					currValueText.text = DataCtrl.Instance.coinsUpgrades [DataCtrl.Instance.coinsUpgradeLv].bonus.ToString();

					int nextLv = DataCtrl.Instance.coinsUpgradeLv + 1;
					if(nextLv >= DataCtrl.Instance.coinsUpgrades.Count){
						nextLv = DataCtrl.Instance.coinsUpgradeLv;
					}
					addValueText.text = "+"+ (DataCtrl.Instance.coinsUpgrades [nextLv].bonus - DataCtrl.Instance.coinsUpgrades [DataCtrl.Instance.coinsUpgradeLv].bonus).ToString("0.0");

					DataCtrl.Instance.SetUpgradeLv (dropData.id);
				}
				break;
			case DropType.OFFLINELV:
				if(dropData.num >0 ){
					doubleObj.SetActive(false);

					upgradeProp.SetActive(true);

					dropImage.overrideSprite = upgradeLvs[dropData.id];
					dropCount.text = "X "+dropData.num;

					lvDescText.text = DataCtrl.Instance.localizationData.level +":";
					currLvText.text = DataCtrl.Instance.offlineCoinsLv.ToString();
					descText.text = DataCtrl.Instance.localizationData.offline +":";
					currValueText.text = DataCtrl.Instance.offlineCoins [DataCtrl.Instance.offlineCoinsLv].bonus.ToString();

					int nextLv = DataCtrl.Instance.offlineCoinsLv + 1;
					if(nextLv >= DataCtrl.Instance.offlineCoins.Count){
						nextLv = DataCtrl.Instance.offlineCoinsLv;
					}
					addValueText.text = "+"+ (DataCtrl.Instance.offlineCoins [nextLv].bonus - DataCtrl.Instance.offlineCoins [DataCtrl.Instance.offlineCoinsLv].bonus).ToString("0.0");

					DataCtrl.Instance.SetUpgradeLv (dropData.id);
				}
				break;
			default:
				break;
		}
        // Activation comes after every field is set, so the first visible frame already shows the
        // new entry.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the popup from the last entry of list without changing the list or activating the
    /// object, so it is meant for a popup that is already open. Its cases mirror ShowDrop except
    /// for progression logging, so a change to one switch needs the same change in the other.
    /// </summary>
    void ShowDrops(List<DropData> list) {
        dropData = list[list.Count - 1];
        dropType = dropData.dropType;
        switch (dropType)
        {
            case DropType.COIN:
                if (dropData.num > 0)
                {
                    dropImage.overrideSprite = gold;
                    dropCount.text = "X " + dropData.num;
                    doubleObj.SetActive(true);

                    upgradeProp.SetActive(false);

                    GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoinsAndRefreshUpgrade(dropData.num);
                }
                break;
            case DropType.SKIN:
                if (dropData.id > 0)
                {
                    doubleObj.SetActive(false);

                    upgradeProp.SetActive(false);
                    
                    dropImage.overrideSprite = scenes[dropData.id];
                    dropCount.text = "X " + dropData.num;

                    DataCtrl.Instance.SetSceneUnlocked(dropData.id);
                }
                break;
            case DropType.CAR:
                if (dropData.id > 0)
                {
                    doubleObj.SetActive(false);

                    upgradeProp.SetActive(false);

                    dropImage.overrideSprite = cars[dropData.id];
                    dropCount.text = "X " + dropData.num;

                    DataCtrl.Instance.SetCarUnlocked(dropData.id);
                }
                break;
            case DropType.SPEEDLV:
                if (dropData.num > 0)
                {
                    doubleObj.SetActive(false);

                    upgradeProp.SetActive(true);

                    dropImage.overrideSprite = upgradeLvs[dropData.id];
                    dropCount.text = "X " + dropData.num;

                    lvDescText.text = DataCtrl.Instance.localizationData.level + ":";
                    currLvText.text = DataCtrl.Instance.fireSpeedLv.ToString();
                    descText.text = DataCtrl.Instance.localizationData.speed + ":";
                    currValueText.text = (DataCtrl.Instance.fireSpeeds[DataCtrl.Instance.fireSpeedLv].speed + DataCtrl.Instance.commonData.initFireSpeed).ToString();

                    int nextLv = DataCtrl.Instance.fireSpeedLv + 1;
                    if (nextLv >= DataCtrl.Instance.fireSpeeds.Count)
                    {
                        nextLv = DataCtrl.Instance.fireSpeedLv;
                    }
                    addValueText.text = "+" + (DataCtrl.Instance.fireSpeeds[nextLv].speed - DataCtrl.Instance.fireSpeeds[DataCtrl.Instance.fireSpeedLv].speed);

                    DataCtrl.Instance.SetUpgradeLv(dropData.id);
                }
                break;
            case DropType.POWERLV:
                if (dropData.num > 0)
                {
                    doubleObj.SetActive(false);

                    upgradeProp.SetActive(true);

                    dropImage.overrideSprite = upgradeLvs[dropData.id];
                    dropCount.text = "X " + dropData.num;

                    lvDescText.text = DataCtrl.Instance.localizationData.level + ":";
                    currLvText.text = DataCtrl.Instance.firePowerLv.ToString();
                    descText.text = DataCtrl.Instance.localizationData.power + ":";
                    currValueText.text = DataCtrl.Instance.firePowers[DataCtrl.Instance.firePowerLv].power.ToString();

                    int nextLv = DataCtrl.Instance.firePowerLv + 1;
                    if (nextLv >= DataCtrl.Instance.firePowers.Count)
                    {
                        nextLv = DataCtrl.Instance.firePowerLv;
                    }
                    addValueText.text = "+" + (DataCtrl.Instance.firePowers[nextLv].power - DataCtrl.Instance.firePowers[DataCtrl.Instance.firePowerLv].power).ToString("0.0");

                    DataCtrl.Instance.SetUpgradeLv(dropData.id);
                }
                break;
            case DropType.COINSLV:
                if (dropData.num > 0)
                {
                    doubleObj.SetActive(false);

                    upgradeProp.SetActive(true);

                    dropImage.overrideSprite = upgradeLvs[dropData.id];
                    dropCount.text = "X " + dropData.num;

                    lvDescText.text = DataCtrl.Instance.localizationData.level + ":";
                    currLvText.text = DataCtrl.Instance.coinsUpgradeLv.ToString();
                    descText.text = DataCtrl.Instance.localizationData.coins + ":";
                    currValueText.text = DataCtrl.Instance.coinsUpgrades[DataCtrl.Instance.coinsUpgradeLv].bonus.ToString();

                    int nextLv = DataCtrl.Instance.coinsUpgradeLv + 1;
                    if (nextLv >= DataCtrl.Instance.coinsUpgrades.Count)
                    {
                        nextLv = DataCtrl.Instance.coinsUpgradeLv;
                    }
                    addValueText.text = "+" + (DataCtrl.Instance.coinsUpgrades[nextLv].bonus - DataCtrl.Instance.coinsUpgrades[DataCtrl.Instance.coinsUpgradeLv].bonus).ToString("0.0");

                    DataCtrl.Instance.SetUpgradeLv(dropData.id);
                }
                break;
            case DropType.OFFLINELV:
                if (dropData.num > 0)
                {
                    doubleObj.SetActive(false);

                    upgradeProp.SetActive(true);

                    dropImage.overrideSprite = upgradeLvs[dropData.id];
                    dropCount.text = "X " + dropData.num;

                    lvDescText.text = DataCtrl.Instance.localizationData.level + ":";
                    currLvText.text = DataCtrl.Instance.offlineCoinsLv.ToString();
                    descText.text = DataCtrl.Instance.localizationData.offline + ":";
                    currValueText.text = DataCtrl.Instance.offlineCoins[DataCtrl.Instance.offlineCoinsLv].bonus.ToString();

                    int nextLv = DataCtrl.Instance.offlineCoinsLv + 1;
                    if (nextLv >= DataCtrl.Instance.offlineCoins.Count)
                    {
                        nextLv = DataCtrl.Instance.offlineCoinsLv;
                    }
                    addValueText.text = "+" + (DataCtrl.Instance.offlineCoins[nextLv].bonus - DataCtrl.Instance.offlineCoins[DataCtrl.Instance.offlineCoinsLv].bonus).ToString("0.0");

                    DataCtrl.Instance.SetUpgradeLv(dropData.id);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The gate drops repeated taps. A close at Time.time 10.0 sets nextTime to 11.0, and every
    /// call until after 11.0 returns with nothing done.
    /// </summary>
    public void CloseDrop() {
        if (Time.time > nextTime) {
            nextTime = Time.time + touchInterval;
        } else {
            return;
        }

        // The shown entry leaves the queue first; dropType still holds its type for the sound and
        // particle below.
        dropList.RemoveAt(dropList.Count - 1);

        switch (dropType) {
            case DropType.COIN:
                AudioCtrl.Instance.PlaySfx(AudioType.COINPICK);
                // This path passes false, while the doubled path in Update passes true. The pooled
                // object is placed at the world origin.
                ParticlePool.Instance.SetCoinsExtra(false);
                GameObject coin = ParticlePool.Instance.GetPooledObject(Vector3.zero, 2);
                coin.SetActive(true);
                break;
        }

        // When the last entry is gone, a chest batch opens the game-over panel at this fixed
        // hierarchy path before the popup hides. Otherwise the next entry is shown and its reward
        // applied.
        if (dropList.Count == 0) {
            if (isChest) {
                GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>().ShowGameOver();
            }
            gameObject.SetActive(false);
        }
        else {
            ShowDrops(dropList);
        }
    }

    /// <summary>
    /// Only coin entries can be doubled. This call just requests the ad; the reward arrives through
    /// the flags that Update polls.
    /// </summary>
    public void BtnDoubleCoins() {
        if (dropType == DropType.COIN) {
            SdkCtrl.Instance.ShowAds(SdkCtrl.ad_dropDouble);
        }
    }

    /// <summary>
    /// Polls the ad SDK flags every frame. Resetting the reward state first keeps the same reward
    /// from being counted again on the next frame.
    /// </summary>
    void Update() {
        if (SdkCtrl.isRewarAdClosed && SdkCtrl.isRewardAdGiven == 1 && dropType == DropType.COIN) {
            SdkCtrl.Instance.ResetRewardState();
            // dropData is still the coin entry on screen, so the extra credit is twice its num.
            GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoinsAndRefreshUpgrade(dropData.num * 2);

            AudioCtrl.Instance.PlaySfx(AudioType.COINPICK);
            ParticlePool.Instance.SetCoinsExtra(true);
            GameObject coin = ParticlePool.Instance.GetPooledObject(Vector3.zero, 2);
            coin.SetActive(true);

            // The doubled entry is done: the next queued one shows, or the popup closes after the last.
            dropList.RemoveAt(dropList.Count - 1);
            // This path bypasses CloseDrop, so the touch gate does not apply and nextTime stays
            // unchanged.
            if (dropList.Count > 0) {
                ShowDrops(dropList);
                return;
            }
            if (isChest) {
                GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>().ShowGameOver();
            }
            gameObject.SetActive(false);
        }
    }

}
