/*
 * Runs the in-game HUD for the classic and endless modes. It keeps the running score, coin
 * balance, kill progress and endless life in private fields, shows them in texts and fill bars,
 * and writes best scores and coins back to the DataCtrl singleton and local storage. Other scripts
 * report play through AddScore, AddCoins, setEnemySmallAmount and AddEnemyKilledAmount, and kill
 * counting leads through IsReachLvAmount to GotoNextStage, which advances the stage and calls
 * SetLevelInfo to rebuild bars, boss icons and music. Update runs the boss warning countdown that
 * ChangeProgressMode starts and refreshes the endless survival timer. Many calls find scene
 * objects by name, such as "ScriptsMgr" and "BossObject", so those objects must exist.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UICtrl : MonoBehaviour
{
    public GameObject ioGame;
    public GameObject transitionEf, loading;
    public Button btnSkin, pause;
    public Text gameScore, gameBestScore, gameCoins, gameStars;
    public GameObject background;
    public Image lifeBar, stageBar;
    public Text progressText;
    public GameObject warning, offline;
    public GameObject skinObj, stageObj;
    public GameObject bossLeft, bossRight;
    public Text stageNow, stageNext;
    public GameObject nextObj;

    public GameObject endlessLifeObj;
    public Image endlessLifeBar;
    public Text stageEndless, endlessLiving,
                levelUp, startShoot, warningText;

    public Sprite[] bossIcon_sprites;
    /// <summary>
    /// Kept as a float so fractional score amounts add up; every display, best-score check and
    /// leaderboard post rounds it up with Mathf.CeilToInt, so 12.2 shows as 13.
    /// </summary>
    private float scoreCount;
    /// <summary>
    /// coinsCount is the whole balance, copied from DataCtrl in Start; currCoins counts only coins
    /// added through AddCoins with isGaming true; bossInitCd is the boss warning length in seconds
    /// that Update compares against.
    /// </summary>
    private int coinsCount, currCoins, bossInitCd;
    private float timeWarning;

    /// <summary>
    /// enemyKilledAmount fills the classic stage bar; enemySmallAmount is the size-weighted count
    /// built by setEnemySmallAmount and compared with the stage total; the level-up callback resets
    /// both to zero.
    /// </summary>
    private int enemyKilledAmount, enemySmallAmount;
    /// <summary>
    /// In endless mode the first SetLevelInfo only sets the life bar, and later calls re-tune the
    /// enemy interval and size instead.
    /// </summary>
    private bool isFirstGame = true;

    //endless mode
    private int endlessLifeAmount = 2, endlessLifeTotal = 4;

    void Start()
    {
        // GotoNextStage restores the same gravity on every stage change.
        Physics.gravity = DataCtrl.Instance.baseGravity;

        isFirstGame = true;
        ShowPauseBtn(false);

        gameScore.text = Mathf.CeilToInt(scoreCount).ToString();
        coinsCount = DataCtrl.Instance.coinsAmount;
        gameCoins.text = coinsCount.ToString();

        ShowEndlessAliveTime();

        levelUp.text = DataCtrl.Instance.localizationData.levelUp;
        startShoot.text = DataCtrl.Instance.localizationData.startShooting;
        warningText.text = DataCtrl.Instance.localizationData.warning;

        ChangeMode(true);

        // In classic mode GotoNextStage later overwrites this with currLevelSceneId.
        DataCtrl.Instance.stageSceneId = DataCtrl.Instance.currentScene;

        offline.GetComponent<OfflineReward>().ShowOfflineCoins(UtilsCtrl.Instance.GetOfflineTimeCount());
        // An ioMode of 1 selects the match variant of endless mode, which shows the match UI and
        // posts stars instead of survival time.
        DataCtrl.Instance.ioMode = 0;

        loading.SetActive(false);
        // Lets the purchase controller show and hide the loading overlay through ShowLoading.
        IapCtrl.Instance.SetLoadingCallback(ShowLoading);
    }

    /// <summary>
    /// Alive time is Time.time minus endlessStartTime and is stored in DataCtrl so PostLeaderboard
    /// can send it. Update calls this every frame, and the early return at game over freezes the
    /// stored time at its last value.
    /// </summary>
    private void ShowEndlessAliveTime() {
        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.GAMEOVER) {
            return;
        }
        if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS && DataCtrl.Instance.ioMode == 0) {
            endlessLiving.gameObject.SetActive(true);
            DataCtrl.Instance.endlessAliveTimeCount = Time.time - DataCtrl.Instance.endlessStartTime;
            endlessLiving.text = DataCtrl.Instance.localizationData.living + UtilsCtrl.Instance.FormatTimeWithMillisecond(DataCtrl.Instance.endlessAliveTimeCount);
        } else {
            endlessLiving.gameObject.SetActive(false);
        }
    }

    public void ShowGameStars()
    {
        gameStars.text = DataCtrl.Instance.starsAmount.ToString();
    }

    public GameObject GetTransitionEF()
    {
        return this.transitionEf;
    }

    public void ShowLoading(bool isShow)
    {
        loading.SetActive(isShow);
    }

    /// <summary>
    /// Classic shows the skin for the current scene and enables the skin button. Endless uses a
    /// fixed skin index and disables the button. Any other mode value leaves the UI as it is.
    /// </summary>
    public void ChangeMode(bool isInitGame = false) {
        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC)
        {
            skinObj.GetComponent<SkinAnimEvent>().ShowSkin(DataCtrl.Instance.currentScene, isInitGame);
            gameBestScore.text = DataCtrl.Instance.localizationData.highestScore + DataCtrl.Instance.bestScore;
            btnSkin.interactable = true;
        }
        else if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
        {
            skinObj.GetComponent<SkinAnimEvent>().ShowSkin(13, isInitGame);
            gameBestScore.text = DataCtrl.Instance.localizationData.highestScore + DataCtrl.Instance.bestScoreEndless;
            btnSkin.interactable = false;
        }
    }

    /// <summary>
    /// Called at start of play and by GotoNextStage. Classic shows one-based stage numbers and
    /// picks a layout by stage type, while endless only handles the life bar or difficulty and the
    /// match UI.
    /// </summary>
    public void SetLevelInfo()
    {
        ShowPauseBtn(true);
        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC)
        {
            GACtrl.Instance.LogStageProgressionEventStart(DataCtrl.Instance.currentStage+1);
            stageNow.text = (DataCtrl.Instance.currentStage + 1).ToString();
            stageNext.text = (DataCtrl.Instance.GetNextStage() + 1).ToString();

            // Normal stage: stage bar and next-stage marker are shown, and when the next stage is
            // a boss its icon goes on the right, chosen by parm1 - 1, so parm1 here counts bosses
            // from 1.
            if (DataCtrl.Instance.stageLists[DataCtrl.Instance.currentStage].type == (int)LevelAreaType.ENEMY_NORMAL) {
                bossLeft.SetActive(false);
                nextObj.SetActive(true);
                lifeBar.gameObject.SetActive(false);
                stageBar.gameObject.SetActive(true);

                if (DataCtrl.Instance.stageLists[DataCtrl.Instance.GetNextStage()].type == (int)LevelAreaType.ENEMY_BOSS) {
                    bossRight.GetComponent<Image>().sprite = bossIcon_sprites[DataCtrl.Instance.stageLists[DataCtrl.Instance.GetNextStage()].parm1 - 1];
                    bossRight.SetActive(true);
                }
                
                RefreshStage();
                // Normal stages switch back to normal music and the GAMING status.
                ChangeProgressMode(false);
            }
            else if (DataCtrl.Instance.stageLists[DataCtrl.Instance.currentStage].type == (int)LevelAreaType.ENEMY_BOSS) {
                
                // Boss stage: the boss icon sits on the left, and the life bar, fed by
                // RefreshLife, replaces the stage bar.
                bossLeft.GetComponent<Image>().sprite = bossIcon_sprites[DataCtrl.Instance.stageLists[DataCtrl.Instance.currentStage].parm1 - 1];
                bossLeft.SetActive(true);
                nextObj.SetActive(false);
                lifeBar.gameObject.SetActive(true);
                stageBar.gameObject.SetActive(false);
                
                if (DataCtrl.Instance.stageLists[DataCtrl.Instance.GetNextStage()].type == (int)LevelAreaType.ENEMY_NORMAL) {
                    bossRight.SetActive(false);
                }
                // Starts the warning countdown that Update finishes.
                ChangeProgressMode(true);
            }
        }
        else if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS) {
            if (isFirstGame) {
                endlessLifeBar.fillAmount = endlessLifeAmount*1f/endlessLifeTotal;
                isFirstGame = false;
            } else {
                GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetEnemyInterval();
                UtilsCtrl.Instance.InitEnemySize();
            }

            if (DataCtrl.Instance.ioMode == 1) {
                ioGame.GetComponent<IOGame>().ShowMatchUI();
            }
        }
    }
    
    /// <summary>
    /// Unlike AddCoins, this skips the game-over check, does not count toward currCoins, writes the
    /// balance straight to storage and refreshes the upgrade panel found by its path.
    /// </summary>
    public void AddCoinsAndRefreshUpgrade(int coinsAdd) {
        coinsCount += coinsAdd;
        gameCoins.text = coinsCount.ToString();
        DataCtrl.Instance.coinsAmount = coinsCount;
        DataCtrl.Instance.WriteUserLocalIntData(DataObject.COINSAMOUNT, DataCtrl.Instance.coinsAmount);
        GameObject.Find("Canvas/StartObject/UpgradeObject").GetComponent<UpgradeAnimEvent>().ShowUpgradeStatus();
        CoinsAddEffect();
    }

    /// <summary>
    /// Doubles then rounds up, so 12.5 becomes 25. There is no game-over check, and it ends by
    /// posting to the leaderboard and saving, so the doubled best score is stored.
    /// </summary>
    public void DoubleScore() {
        scoreCount *= 2;
        int scoreInt = Mathf.CeilToInt(scoreCount);
        gameScore.text = scoreInt.ToString();

        Sequence sep = DOTween.Sequence();
        sep.Append(gameScore.transform.DOScale(1.1f, 0.02f))
            .Append(gameScore.transform.DOScale(1f, 0.02f))
            .Play();

        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC)
        {
            if (DataCtrl.Instance.bestScore < scoreInt)
            {
                DataCtrl.Instance.bestScore = scoreInt;
                gameBestScore.text = DataCtrl.Instance.localizationData.highestScore+DataCtrl.Instance.bestScore;
            }
        }
        else if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
        {
            if (DataCtrl.Instance.bestScoreEndless < scoreInt)
            {
                DataCtrl.Instance.bestScoreEndless = scoreInt;
                gameBestScore.text = DataCtrl.Instance.localizationData.highestScore+DataCtrl.Instance.bestScoreEndless;
            }
        }

        PostLeaderboard();
        SaveData();
    }
    /// <summary>
    /// Ignored once the game is over. A new best score is kept in memory only, and SaveData writes
    /// it to storage.
    /// </summary>
    public void AddScore(float scoreAdd)
    {
        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.GAMEOVER) {
            return;
        }
        scoreCount += scoreAdd;
        int scoreInt = Mathf.CeilToInt(scoreCount);
        gameScore.text = scoreInt.ToString();

        Sequence sep = DOTween.Sequence();
        sep.Append(gameScore.transform.DOScale(1.1f, 0.02f))
            .Append(gameScore.transform.DOScale(1f, 0.02f))
            .Play();

        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC)
        {
            if (DataCtrl.Instance.bestScore < scoreInt)
            {
                DataCtrl.Instance.bestScore = scoreInt;
                gameBestScore.text = DataCtrl.Instance.localizationData.highestScore+DataCtrl.Instance.bestScore;
            }
        }
        else if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
        {
            if (DataCtrl.Instance.bestScoreEndless < scoreInt)
            {
                DataCtrl.Instance.bestScoreEndless = scoreInt;
                gameBestScore.text = DataCtrl.Instance.localizationData.highestScore+DataCtrl.Instance.bestScoreEndless;
            }
        }
    }

    /// <summary>
    /// Updates the in-memory balance only; DataCtrl and storage get it from SaveData or
    /// AddCoinsAndRefreshUpgrade. With isGaming false the coins join the balance but not currCoins.
    /// </summary>
    public void AddCoins(int coinsAdd, bool isGaming = true)
    {
        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.GAMEOVER) {
            return;
        }
        coinsCount += coinsAdd;
        gameCoins.text = coinsCount.ToString();
        if (isGaming) currCoins += coinsAdd;
        CoinsAddEffect();
    }

    private void CoinsAddEffect() {
        Sequence sep = DOTween.Sequence();
        sep.Append(gameCoins.transform.DOScale(1.1f, 0.1f))
                .Append(gameCoins.transform.DOScale(1f, 0.1f))
                .Play();

        // Each coin gain takes one particle effect from the pool.
        ParticlePool.Instance.Obtain();
    }

    public int GetCurrCoins()
    {
        return currCoins;
    }

    /// <summary>
    /// Only endless mode posts here: the rounded score, then stars in match mode or survival time
    /// otherwise. Classic progress is posted in GotoNextStage.
    /// </summary>
    public void PostLeaderboard()
    {
        if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
        {
            ELVOFENGameManager.Instance.PostEndlessToLeaderboard(Mathf.CeilToInt(scoreCount));
            if (DataCtrl.Instance.ioMode == 1) {
                ELVOFENGameManager.Instance.PostStarToLeaderboard(DataCtrl.Instance.starsAmount);
            } else {
                ELVOFENGameManager.Instance.PostEndlessTimeToLeaderboard(DataCtrl.Instance.endlessAliveTimeCount);
            }
        }
    }

    /// <summary>
    /// True when doubling would beat the stored best: score 30 against best 55 gives 60 &gt; 55,
    /// true; against best 60 it is false.
    /// </summary>
    public bool IsCanDoubleScore()
    {
        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC)
            return (GetScoreCount() * 2) > DataCtrl.Instance.bestScore;
        else if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
            return (GetScoreCount() * 2) > DataCtrl.Instance.bestScoreEndless;
        else
            return false;
    }

    /// <summary>
    /// Copies the balance into DataCtrl and stores the best score of the current mode and the
    /// coins.
    /// </summary>
    public void SaveData()
    {
        DataCtrl.Instance.coinsAmount = coinsCount;
        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC)
        {
            DataCtrl.Instance.WriteUserLocalIntData(DataObject.BESTSCORE, DataCtrl.Instance.bestScore);
        }
        else if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
        {
            DataCtrl.Instance.WriteUserLocalIntData(DataObject.BESTSCOREENDLESS, DataCtrl.Instance.bestScoreEndless);
        }
        DataCtrl.Instance.WriteUserLocalIntData(DataObject.COINSAMOUNT, DataCtrl.Instance.coinsAmount);
    }

    /// <summary>
    /// The boss branch sets status BOSSCOMMING, shows the warning and records its start time and
    /// length before the boss initialises. The normal branch resets the boss mode to UNREADY and
    /// the status to GAMING.
    /// </summary>
    private void ChangeProgressMode(bool isToBossMode)
    {
        if (isToBossMode)
        {
            AudioCtrl.Instance.PlayBgm(AudioType.BGMBOSS);

            GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.BOSSCOMMING);
            
            AudioCtrl.Instance.PlaySfx(AudioType.WARNING);
            warning.gameObject.SetActive(true);
            // Read from common config on each boss stage.
            bossInitCd = DataCtrl.Instance.commonData.bossStageInitCD;
            timeWarning = Time.time;
            GameObject.Find("BossObject").GetComponent<BossCtrl>().Init();
        }
        else
        {
            AudioCtrl.Instance.PlayBgm(AudioType.BGMNORMAL);

            GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetBossMode(BossModeStatue.UNREADY);
            GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.GAMING);
        }
    }

    /// <summary>
    /// Kills are capped at the stage's parm1 so the bar never goes past full: 7 of 20 gives 0.35
    /// and "35%", and 1 of 3 gives "33.33%" after rounding to two decimals.
    /// </summary>
    public void RefreshStage() {
        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC) {
            int amount = enemyKilledAmount;
            if (amount > DataCtrl.Instance.stageLists[DataCtrl.Instance.currentStage].parm1) {
                amount = DataCtrl.Instance.stageLists[DataCtrl.Instance.currentStage].parm1;
            }
            
            stageBar.fillAmount = amount*1f/DataCtrl.Instance.stageLists[DataCtrl.Instance.currentStage].parm1;
            progressText.text = Math.Round(stageBar.fillAmount*100f, 2)+"%";
        }
    }

    /// <summary>
    /// Adds the change, which may be negative, and clamps the result to 0..endlessLifeTotal. Life
    /// starts at 2 of 4, a half bar, and 2 plus -3 gives 0. The clamped value is returned to the
    /// caller.
    /// </summary>
    public int RefreshEndlessLife(int addLife) {
        endlessLifeAmount += addLife;
        if (endlessLifeAmount > endlessLifeTotal) {
            endlessLifeAmount = endlessLifeTotal;
        } else if (endlessLifeAmount <= 0) {
            endlessLifeAmount = 0;
        }
        
        endlessLifeBar.fillAmount = endlessLifeAmount*1f/endlessLifeTotal;

        return endlessLifeAmount;
    }
    
    /// <summary>
    /// progressText is shared with the stage bar; on boss stages it shows the boss life rounded to
    /// a whole number instead of a percentage.
    /// </summary>
    public void RefreshLife(float currLife, float totalLife)
    {
        lifeBar.fillAmount = currLife/totalLife;
        progressText.text = Mathf.RoundToInt(currLife)+"";
    }

    // Update is called once per frame
    void Update()
    {
        // The active warning object is the countdown flag. Hiding it once the time is up makes the
        // boss start only once, after the sound stops and the enemy pool is cleared.
        if (warning.gameObject.activeInHierarchy)
        {
            if (Time.time - timeWarning >= bossInitCd)
            {
                AudioCtrl.Instance.StopSfx(AudioType.WARNING);
                warning.gameObject.SetActive(false);
                EnemysPool.Instance.clear();
                GameObject.Find("BossObject").GetComponent<BossCtrl>().StartBossing();
            }
        }
        
        ShowEndlessAliveTime();
    }

    /// <summary>
    /// Also shows or hides the stage panel in classic mode or the life panel in endless mode.
    /// </summary>
    public void ShowPauseBtn(bool isShow)
    {
        pause.gameObject.SetActive(isShow);
        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC)
            stageObj.SetActive(isShow);
        else if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
            endlessLifeObj.SetActive(isShow);
    }

    public int GetScoreCount() {
        return Mathf.CeilToInt(scoreCount);
    }

    /// <summary>
    /// isClear jumps the kill count up to the weighted count. IsReachLvAmount is checked first and
    /// in endless mode may itself advance the stage, so the order of the conditions matters. In
    /// classic mode the level-up text rises from y -200 to 0 in 0.5 s, holds 1 s, leaves to 300 in
    /// 0.5 s, and only then resets the counters and advances the stage.
    /// </summary>
    public void AddEnemyKilledAmount(bool isClear = false)
    {
        if (isClear)
            enemyKilledAmount = enemySmallAmount;
        else 
            enemyKilledAmount ++;
        RefreshStage();
        if (IsReachLvAmount() && enemyKilledAmount >= enemySmallAmount && DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC)
        {
            if (isFirstGame) {
                isFirstGame = false;
            }

            levelUp.transform.localPosition = new Vector3(levelUp.transform.localPosition.x, -200, levelUp.transform.localPosition.z);
            levelUp.gameObject.SetActive(true);
            Sequence sep = DOTween.Sequence();
            sep.Append(levelUp.transform.DOLocalMoveY(0, 0.5f))
                .Append(levelUp.transform.DOLocalMoveY(0, 1.0f))
                .Append(levelUp.transform.DOLocalMoveY(300, 0.5f))
                .AppendCallback(() => {
                    levelUp.gameObject.SetActive(false);
                    enemyKilledAmount = 0;
                    enemySmallAmount = 0;
                    GotoNextStage();
                })
                .Play();
        }
    }

    /// <summary>
    /// Both modes end in SetLevelInfo, which rebuilds the HUD for the new stage, and the islevelUp
    /// flag is set for UtilsCtrl.
    /// </summary>
    public void GotoNextStage() {
        Physics.gravity = DataCtrl.Instance.baseGravity;
        UtilsCtrl.Instance.islevelUp = true;
        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC) {
            DataCtrl.Instance.stageSceneId = DataCtrl.Instance.currLevelSceneId;

            // Posts the stage before currentStage changes, then stores the next stage so play
            // resumes there.
            ELVOFENGameManager.Instance.PostLevelToLeaderboard(DataCtrl.Instance.currentStage);
            // Runs before currentStage moves on, so currentStage+1 here is the one-based number of
            // the stage just cleared, as its start event logged it.
            GACtrl.Instance.LogStageProgressionEventComplete(DataCtrl.Instance.currentStage+1, Mathf.CeilToInt(scoreCount));

            DataCtrl.Instance.currentStage = DataCtrl.Instance.GetNextStage();
            DataCtrl.Instance.WriteUserLocalIntData(DataObject.CURRENTSTAGE, DataCtrl.Instance.currentStage);

            DynamicCtrl.Instance.ResetContinuousFailTimes();
        } else if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS) {
            // Endless stages advance without being saved, and the endless clear check follows.
            DataCtrl.Instance.currentEndlessStage = DataCtrl.Instance.GetNextEndlessStage();

            DynamicCtrl.Instance.CheckEndlessLevelClear();
        }
        
        SetLevelInfo();
    }

    /// <summary>
    /// Compares the weighted count with the stage total. In classic mode it is only a query; in
    /// endless mode reaching the total also resets the count and calls GotoNextStage, so each call
    /// can change the stage.
    /// </summary>
    public bool IsReachLvAmount()
    {
        bool isReach = enemySmallAmount >= DataCtrl.Instance.GetStageTotalEnemy();

        if (DataCtrl.Instance.currentMode == (int)GameMode.CLASSIC)
            return isReach;
        else if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS && isReach) {
            enemySmallAmount = 0;
            GotoNextStage();
        }
        return isReach;
    }

    /// <summary>
    /// Sizes 2, 1 and 0 weigh 4, 2 and 1, so one size-2 enemy and two size-0 ones add 6. Any other
    /// size adds nothing.
    /// </summary>
    public void setEnemySmallAmount(int enemySize)
    {
        if (enemySize == 2)
            enemySmallAmount += 4;
        else if (enemySize == 1) 
            enemySmallAmount += 2;
        else if (enemySize == 0) 
            enemySmallAmount ++;
    }
}
