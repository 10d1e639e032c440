/*
 * Shows a localized feedback popup that opens on demand; its button sends the player to an
 * external page and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Feedback : MonoBehaviour {

    public Text feedbackText;
    public Text feedbackMsg;

	// Use this for initialization
	void Start () {
        feedbackText.text = DataCtrl.Instance.localizationData.feedback;
        feedbackMsg.text = DataCtrl.Instance.localizationData.feedbackTips;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnBtnFeedback() {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Close runs right after OpenURL, so the popup is already hidden when the player comes back.
    /// </summary>
    public void BtnGotoFb() {
        Application.OpenURL("https://m.facebook.com/examplegamestudio");
        Close();
    }

    public void Close() {
		gameObject.SetActive (false);
    }

}
