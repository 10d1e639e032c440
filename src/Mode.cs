/*
 * Sets up the mode area of the menu. Start enables the endless and match buttons once currentStage
 * + 1 reaches their configured levels; otherwise it shows the unlock text. OnBtnMode switches
 * currentMode between 0 and 1, saves it and notifies UICtrl. ShowMode keeps the label and the
 * button sprite in line with currentMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mode : MonoBehaviour {

    public Button btnEndless;
	public Button btnMatch;
    public Text endlessOpenText;
	public Text matchOpenText;
    public Text modeText;
	public Text modeMatchText;
    public Sprite[] modeSprite;

    public GameObject IOGameObj;

	public Transform gameStars;

	// Use this for initialization
	void Start () {
		modeMatchText.text = DataCtrl.Instance.localizationData.modeMatch;
        // For example, with currentStage 4 and endlessModeOpenLV 5, 4 + 1 = 5 reaches the level
        // and enables the button.
        if (DataCtrl.Instance.currentStage+1 >= DataCtrl.Instance.commonData.endlessModeOpenLV) {
            btnEndless.interactable = true;
            endlessOpenText.gameObject.SetActive(false);
        } else {
            btnEndless.interactable = false;
            endlessOpenText.gameObject.SetActive(true);
            endlessOpenText.text = UtilsCtrl.Instance.GetLocalizeData(DataCtrl.Instance.localizationData.endlessOpen, DataCtrl.Instance.currentStage + 1, DataCtrl.Instance.commonData.endlessModeOpenLV);
        }
		if (DataCtrl.Instance.currentStage+1 >= DataCtrl.Instance.commonData.matchModeOpenLV) {
			btnMatch.interactable = true;
			matchOpenText.gameObject.SetActive(false);
			// The star count is shown only while match mode is unlocked.
			gameStars.gameObject.SetActive (true);
			gameStars.GetChild (0).GetComponent<Text> ().text = DataCtrl.Instance.starsAmount.ToString ();
		} else {
			btnMatch.interactable = false;
			matchOpenText.gameObject.SetActive(true);
			matchOpenText.text = UtilsCtrl.Instance.GetLocalizeData(DataCtrl.Instance.localizationData.endlessOpen, DataCtrl.Instance.currentStage+1, DataCtrl.Instance.commonData.matchModeOpenLV);
			gameStars.gameObject.SetActive (false);
		}
        ShowMode();
	}

    public void OnBtnMode() {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        // Values other than 0 and 1 are left unchanged, but they are still saved and redrawn.
        if (DataCtrl.Instance.currentMode == 0) {
            DataCtrl.Instance.currentMode = 1;
        } else if (DataCtrl.Instance.currentMode == 1) {
            DataCtrl.Instance.currentMode = 0;
        }
        DataCtrl.Instance.WriteUserLocalIntData(DataObject.CURRENTMODE, DataCtrl.Instance.currentMode);
        ShowMode();
        GameObject.Find("Canvas").GetComponent<UICtrl>().ChangeMode();
    }

    void ShowMode() {
        if (DataCtrl.Instance.currentMode == 0) {
            modeText.text = DataCtrl.Instance.localizationData.modeEndless;
        } else if (DataCtrl.Instance.currentMode == 1) {
            modeText.text = DataCtrl.Instance.localizationData.modeLevel;
        }
        // modeSprite is indexed by currentMode, so it needs entries 0 and 1.
        btnEndless.gameObject.GetComponent<Image>().sprite = modeSprite[DataCtrl.Instance.currentMode];
    }

	void Update() {
	}

    public void OnBtnIOGame() {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        IOGameObj.SetActive(true);
    }
}
