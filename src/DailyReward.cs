/*
 * Runs the daily sign-in popup. ShowRewardList draws ten reward slots starting at the current
 * dailyReward count. OnBtnDailyReward builds the day's reward entries, hands them to
 * UtilsCtrl.ShowDrop, then saves the sign-in time and the incremented count. The collect button is
 * enabled only while UtilsCtrl.CanSignIn allows it, and the popup opens only once
 * DataCtrl.isGotTime is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour {

	public Text collectText;
	public Text dailyDays;
	public Text loginsDays;
	public GameObject signed;
	public Text dailyText;
	public Button btnSign;
	/// <summary>
	/// Needs at least ten slots. In each slot, child 0 is the icon and child 3 is the day label.
	/// </summary>
	public GameObject[] dailyRewards;
	/// <summary>
	/// Needs at least eleven sprites: index 0 is the default and indexes 1 to 10 belong to specific
	/// days.
	/// </summary>
	public Sprite[] spriteRewards;

	// Use this for initialization
	void Start () {
		dailyText.text = DataCtrl.Instance.localizationData.dailyReward;
	}

	void ShowRewardList() {
		dailyDays.text = UtilsCtrl.Instance.GetLocalizeData(DataCtrl.Instance.localizationData.signDays, DataCtrl.Instance.dailyReward);
		loginsDays.text = UtilsCtrl.Instance.GetLocalizeData(DataCtrl.Instance.localizationData.continuousSignDays, DataCtrl.Instance.continuousLoginDays);
		if (UtilsCtrl.Instance.CanSignIn ()) {
			signed.SetActive (true);
			btnSign.interactable = true;
			collectText.text = DataCtrl.Instance.localizationData.collect;
		} else {
			signed.SetActive (false);
			btnSign.interactable = false;
			collectText.text = DataCtrl.Instance.localizationData.collected;
		}
		// Slot i shows day dailyReward + i, and its label is one-based, so with dailyReward 3 the
		// labels run from 4 to 13.
		for(int i=0;i<10;i++) {
			dailyRewards [i].transform.GetChild (0).GetComponent<Image> ().sprite = GetRewardSprite(DataCtrl.Instance.dailyReward + i);
			dailyRewards [i].transform.GetChild (3).GetComponent<Text> ().text = (DataCtrl.Instance.dailyReward + 1 + i).ToString ();
		}
	}

	/// <summary>
	/// Days 0 to 4 map to sprites 1 to 5, and days 6, 9, 13, 20 and 29 map to sprites 6 to 10.
	/// Every other day, day 5 included, gets sprite 0.
	/// </summary>
	Sprite GetRewardSprite(int dailyReward) {
		Sprite sp = spriteRewards [0];
		if (dailyReward == 0) {
			sp = spriteRewards [1];
		} else if (dailyReward == 1) {
			sp = spriteRewards [2];
		} else if (dailyReward == 2) {
			sp = spriteRewards [3];
		} else if (dailyReward == 3) {
			sp = spriteRewards [4];
		} else if (dailyReward == 4) {
			sp = spriteRewards [5];
		} else if (dailyReward == 6) {
			sp = spriteRewards [6];
		} else if (dailyReward == 9) {
			sp = spriteRewards [7];
		} else if (dailyReward == 13) {
			sp = spriteRewards [8];
		} else if (dailyReward == 20) {
			sp = spriteRewards [9];
		} else if (dailyReward == 29) {
			sp = spriteRewards [10];
		}
		return sp;
	}

	public void OnBtnDailys() {
		// Until isGotTime is set the popup stays closed.
		if (!DataCtrl.Instance.isGotTime) {
			return;
		}
		gameObject.SetActive (true);
		ShowRewardList ();
	}

	public void OnBtnDailyReward() {
		AudioCtrl.Instance.PlaySfx (AudioType.UISELECT);
		int type = 1;
		int id = 0;
		// The reward uses the count from before the increment below. Days 0 to 6 come from
		// signAwards, days 9, 13, 20 and 29 give skins 8 to 11, and all other days give
		// GetSignInCoins coins.
		if (DataCtrl.Instance.dailyReward < 7) {
			type = DataCtrl.Instance.signAwards [DataCtrl.Instance.dailyReward].type;
			id = DataCtrl.Instance.signAwards [DataCtrl.Instance.dailyReward].award;
		} else if (DataCtrl.Instance.dailyReward == 9) {
			type = 2;
			id = 8;
		} else if (DataCtrl.Instance.dailyReward == 13) {
			type = 2;
			id = 9;
		} else if (DataCtrl.Instance.dailyReward == 20) {
			type = 2;
			id = 10;
		} else if (DataCtrl.Instance.dailyReward == 29) {
			type = 2;
			id = 11;
		} else {
			type = 1;
			id = DataCtrl.Instance.GetSignInCoins ();
		}
		// data is used after field assignment without new, so DropData is a struct and each Add
		// stores a copy; reusing data for later entries is therefore fine. A type other than 1, 2
		// or 3 adds no entry for the day.
		DropData data;
		System.Collections.Generic.List<DropData> dropList = new System.Collections.Generic.List<DropData>();
		if (type == 1) {
			data.dropType = DropType.COIN;
			data.id = 0;
			data.num = id;
			dropList.Add (data);
		} else if (type == 2) {
			data.dropType = DropType.SKIN;
			data.id = id;					
			data.num = 1;
			dropList.Add (data);
		} else if (type == 3) {
			data.dropType = DropType.CAR;
			data.id = id;					
			data.num = 1;
			dropList.Add (data);
		}

		// Catch-up checks add any of skins 8 to 11 that are still locked once the count is past
		// the day that grants them. For example, at count 15 with scenes 8 and 9 locked, two skin
		// entries follow the day's coins.
		if (DataCtrl.Instance.dailyReward >= 10 && DataCtrl.Instance.GetSceneState(8) == 0) {
			data.dropType = DropType.SKIN;
			data.id = 8;					
			data.num = 1;
			dropList.Add (data);
		}
		if (DataCtrl.Instance.dailyReward >= 14 && DataCtrl.Instance.GetSceneState(9) == 0) {
			data.dropType = DropType.SKIN;
			data.id = 9;					
			data.num = 1;
			dropList.Add (data);
		}
		if (DataCtrl.Instance.dailyReward >= 21 && DataCtrl.Instance.GetSceneState(10) == 0) {
			data.dropType = DropType.SKIN;
			data.id = 10;					
			data.num = 1;
			dropList.Add (data);
		}
		if (DataCtrl.Instance.dailyReward >= 30 && DataCtrl.Instance.GetSceneState(11) == 0) {
			data.dropType = DropType.SKIN;
			data.id = 11;					
			data.num = 1;
			dropList.Add (data);
		}

		// The time and count are saved after the entries are handed over, and ShowRewardList then
		// redraws with the new count.
		UtilsCtrl.Instance.ShowDrop (dropList);
		DataCtrl.Instance.lastSignInTime = DataCtrl.Instance.dateNow;
		DataCtrl.Instance.WriteUserLocalStringData (DataObject.LASTSIGNINTIME, DataCtrl.Instance.lastSignInTime);
		DataCtrl.Instance.dailyReward ++;
		DataCtrl.Instance.WriteUserLocalIntData (DataObject.DAILYREWARD, DataCtrl.Instance.dailyReward);
		ShowRewardList ();
	}

	public void OnBtnClose() {
		AudioCtrl.Instance.PlaySfx (AudioType.UISELECT);
		gameObject.SetActive (false);
	}
}
