/*
 * Fills the game over screen when it starts: rank and stars in match mode, the score and best
 * score, and the coins earned in the run. On start it may also show an interstitial ad, logs a
 * level failure, posts the leaderboard, saves, and shows any scene unlock drops. The double coins
 * and double score buttons set doubleType and start a reward ad. Update applies the chosen bonus
 * once the ad reports a granted reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Over : MonoBehaviour {

    public GameObject matchObj;
    public Text rankText;
    public Text rank;
    public Text stars;
    public Text gameCoins;
    public GameObject doubleCoins;
    public Text best;
    public Text score;
    public Text bestText;
    public Text scoreText;
    public Text restartText;
    public Text doubleText;
    public GameObject doubleScores;
    public Text highestText;

    /// <summary>
    /// Which bonus the pending ad pays: 0 for coins, 1 for score. It stays -1 until a button is
    /// pressed, and then a granted reward only clears the flags.
    /// </summary>
    private int doubleType = -1;
    private int currCoins;

    // Use this for initialization
    void Start () {
		if (DataCtrl.Instance.ioMode == 1)
		{
			rankText.text = DataCtrl.Instance.localizationData.yourRank;
			rank.text = DataCtrl.Instance.playerRank + string.Empty;
			stars.text = UtilsCtrl.Instance.GetMatchStars(DataCtrl.Instance.playerRank);
            GameObject.Find("Canvas").GetComponent<UICtrl>().ShowGameStars();
            matchObj.SetActive(true);
		}
        restartText.text = DataCtrl.Instance.localizationData.tapContinue;
        doubleText.text = DataCtrl.Instance.localizationData.doubleCoins;
        scoreText.text = DataCtrl.Instance.localizationData.score;
        bestText.text = DataCtrl.Instance.localizationData.highestScore;
        // Level mode (0) shows bestScore; every other mode shows bestScoreEndless.
        best.text = (DataCtrl.Instance.currentMode == 0 ? DataCtrl.Instance.bestScore : DataCtrl.Instance.bestScoreEndless) + string.Empty;
        score.text = GameObject.Find("Canvas").GetComponent<UICtrl>().GetScoreCount().ToString();
        AudioCtrl.Instance.PlaySfx(AudioType.UICOUNT);

		if (UtilsCtrl.Instance.CanShowInstAds(0)) 
		{
			SdkCtrl.Instance.ShowAds(SdkCtrl.ad_int);
		}

        if (DataCtrl.Instance.currentMode == 0)
        {
            DynamicCtrl.Instance.AddContinuousFailTimes();
            // The stage is logged counting from one, so currentStage 0 is sent as 1.
            GACtrl.Instance.LogStageProgressionEventFail(DataCtrl.Instance.currentStage + 1);
        }

        GameObject.Find("Canvas").GetComponent<UICtrl>().PostLeaderboard();
        GameObject.Find("Canvas").GetComponent<UICtrl>().SaveData();

        // Doubling the score is offered only in mode 1, and only when a reward ad is ready.
        if (DataCtrl.Instance.currentMode == 1 && SdkCtrl.Instance.IsRewardAdsReady() && GameObject.Find("Canvas").GetComponent<UICtrl>().IsCanDoubleScore())
        {
            doubleScores.SetActive(true);
            highestText.text = DataCtrl.Instance.localizationData.score + " X2";
        }
        else
        {
            doubleScores.SetActive(false);
        }

        currCoins = GameObject.Find("Canvas").GetComponent<UICtrl>().GetCurrCoins();
        gameCoins.text = "+" + currCoins;

        // The double coins offer is hidden when nothing was earned or no reward ad is ready.
        if (currCoins == 0 || !SdkCtrl.Instance.IsRewardAdsReady())
        {
            doubleCoins.SetActive(false);
        }
        else
        {
           doubleCoins.SetActive(true);
        }
        DataCtrl.Instance.WriteUserLocalIntData(DataObject.BROKENBALLS, DataCtrl.Instance.brokenBalls);
        // Scene unlocks are checked against the run's score and the saved broken ball count, and
        // both lists are shown together.
        List<DropData> result1 = DataCtrl.Instance.GetSceneUnlockList(2, GameObject.Find("Canvas").GetComponent<UICtrl>().GetScoreCount());
        List<DropData> result2 = DataCtrl.Instance.GetSceneUnlockList(3, DataCtrl.Instance.brokenBalls);
        result1.AddRange(result2);
        if (result1.Count > 0) UtilsCtrl.Instance.ShowDrop(result1, false);
    }

    public void Restart ()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        UtilsCtrl.Instance.Restart();
    }

    // Update is called once per frame
    void Update () {

        if (SdkCtrl.isRewarAdClosed && SdkCtrl.isRewardAdGiven == 1)
        {
            SdkCtrl.Instance.ResetRewardState();
            if (doubleType == 0)
            {
                GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.IDEL);
                // The run's coins go to AddCoins and are also added to the saved coin total.
                // currCoins is then read back from UICtrl for the label.
                GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoins(currCoins, true);
                DataCtrl.Instance.coinsAmount = DataCtrl.Instance.coinsAmount + currCoins;
                DataCtrl.Instance.WriteUserLocalIntData(DataObject.COINSAMOUNT, DataCtrl.Instance.coinsAmount);
                currCoins = GameObject.Find("Canvas").GetComponent<UICtrl>().GetCurrCoins();
                gameCoins.text = "+" + currCoins;
                doubleCoins.SetActive(false);
            }
            else if (doubleType == 1)
            {
                GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.IDEL);
                GameObject.Find("Canvas").GetComponent<UICtrl>().DoubleScore();
                // After DoubleScore, both labels show bestScoreEndless.
                score.text = DataCtrl.Instance.bestScoreEndless + string.Empty;
                best.text = DataCtrl.Instance.bestScoreEndless + string.Empty;
                doubleScores.SetActive(false);
            }
        }
    }

    public void DoubleCoins ()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        doubleType = 0;
        SdkCtrl.Instance.ShowAds(SdkCtrl.ad_overCoinsDouble);
    }

    public void DoubleScore ()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        doubleType = 1;
        SdkCtrl.Instance.ShowAds(SdkCtrl.ad_overScoreDouble);
    }

}
