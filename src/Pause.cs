/*
 * Pause menu. OnBtnPause pauses the music, fills in the scores, shows the menu and freezes time
 * with Time.timeScale 0, and OnBtnResume reverses each step. OnBtnRestart may show an interstitial
 * ad before restarting.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour {

    public Text best;
    public Text score;
    public Text bestText;
    public Text scoreText;
    public Text resumeText;
    public Text homeText;

    // Use this for initialization
    void Start () {
        bestText.text = DataCtrl.Instance.localizationData.highestScore;
        scoreText.text = DataCtrl.Instance.localizationData.score;
        resumeText.text = DataCtrl.Instance.localizationData.continues;
        homeText.text = DataCtrl.Instance.localizationData.home;

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void OnBtnPause()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        // Boss fights play a separate track, so the matching one is paused here and resumed later.
        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.BOSSGAMGING)
        {
            AudioCtrl.Instance.PauseBgm(AudioType.BGMBOSS);
        }
        else
        {
            AudioCtrl.Instance.PauseBgm(AudioType.BGMNORMAL);
        }
        // The scores are filled on each pause, as they change during the run.
        best.text = (DataCtrl.Instance.currentMode == 0 ? DataCtrl.Instance.bestScore : DataCtrl.Instance.bestScoreEndless) + string.Empty;
        score.text = GameObject.Find("Canvas").GetComponent<UICtrl>().GetScoreCount().ToString();
        gameObject.SetActive(true);
        // With timeScale at 0, Time.deltaTime is 0 and scaled movement stops until resume sets it
        // back to 1.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// 继续
    /// </summary>
    public void OnBtnResume()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        gameObject.SetActive(false);
        Time.timeScale = 1f;
        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.BOSSGAMGING)
        {
            AudioCtrl.Instance.ResumeBgm(AudioType.BGMBOSS);
        }
        else
        {
            AudioCtrl.Instance.ResumeBgm(AudioType.BGMNORMAL);
        }
    }

    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void OnBtnRestart ()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
		// This passes 1 to CanShowInstAds, where the game over screen passes 0.
		if (UtilsCtrl.Instance.CanShowInstAds(1)) 
		{
			SdkCtrl.Instance.ShowAds ( SdkCtrl.ad_int );
		}

        UtilsCtrl.Instance.Restart();
    }
}
