/*
 * Offers to continue after losing, with a countdown bar, in return for watching a reward ad. Until
 * the player taps revive, Update runs the countdown and calls NoThanks at zero. After the tap,
 * Update waits for the ad to close and either restores play or sends the panel to game over, in
 * both cases through OverPanel.Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class Revive : MonoBehaviour {

    public Image progress;
    public Text noThanks;
    public Text reviveText;
    public Text continueText;
    public Text reviveTime;

    float timeCount;
    bool isRevive;
    float timeTotal;
    // Use this for initialization
    void Start () {
        AudioCtrl.Instance.PlaySfx(AudioType.UICOUNTDOWN);

        // The countdown length is read from commonData as seconds.
        timeTotal = float.Parse(DataCtrl.Instance.commonData.reviveTime);
        timeCount = timeTotal;
        progress.fillAmount = 1;
        reviveTime.text = timeCount + string.Empty;
        continueText.text = DataCtrl.Instance.localizationData.continues;
        reviveText.text = DataCtrl.Instance.localizationData.revive;
        noThanks.text = DataCtrl.Instance.localizationData.nothanks;
    }

    void SetProgress (float fill)
    {
        progress.fillAmount = fill;
        // The label rounds up, so 4.3 seconds left shows 5.
        reviveTime.text = Mathf.CeilToInt(timeCount) + string.Empty;
    }
	
	// Update is called once per frame
	void Update () {
        if (!isRevive)
        {
            // Unscaled time keeps the countdown running whatever Time.timeScale is.
            timeCount = timeCount - Time.unscaledDeltaTime;
            // The bar loses delta / total each frame. With 5 seconds total and a 0.02 second frame
            // it drops 0.004 per frame and reaches 0 after 5 seconds.
            SetProgress(progress.fillAmount- Time.unscaledDeltaTime / timeTotal);
            if (timeCount <= 0)
            {
                NoThanks();
            }
        }else if (SdkCtrl.isRewarAdClosed && SdkCtrl.isRewardAdGiven == 1)
        {
            SdkCtrl.Instance.ResetRewardState();
            if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.BOSSGAMGING)
            {
                AudioCtrl.Instance.ResumeBgm(AudioType.BGMBOSS);
            }
            else
            {
                AudioCtrl.Instance.ResumeBgm(AudioType.BGMNORMAL);
            }
            // Show(NONE) hides the panel and sets the status for the current boss phase before the
            // pools are cleared.
            GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>().Show(OverType.NONE);
            // 清理子弹、敌人、特效、震动
            BulletsPool.Instance.clear();
            EnemysPool.Instance.clear();
            ParticlePool.Instance.clear();
            ShakeCtrl.Instance.clear();
            // Level mode releases the boss skills and, outside a boss fight, calls
            // AddEnemyKilledAmount(true). Endless mode instead hides the boss buff, refreshes
            // lives with 2 and records the revive time.
            if (DataCtrl.Instance.currentMode == 0)
            {
                GameObject.Find("BossObject").GetComponent<BossCtrl>().ReleaseAllSkills();
                if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() != BossModeStatue.BOSSGAMGING)
                {
                    GameObject.Find("Canvas").GetComponent<UICtrl>().AddEnemyKilledAmount(true);
                }
            }
            else if (DataCtrl.Instance.currentMode == 1)
            {
                GameObject.Find("Canvas/StartObject/BuffObject").GetComponent<BuffObject>().HideBossBuff();
                GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshEndlessLife(2);
                DataCtrl.Instance.endlessReviveTime = Time.time;
            }
            
        }else if (SdkCtrl.isRewarAdClosed && SdkCtrl.isRewardAdGiven != 1)
        {
            // An ad that closes without a granted reward ends the game.
            SdkCtrl.Instance.ResetRewardState();
            GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>().Show(OverType.OVER);
        }
    }

    public void Reveie ()
    {
        // Setting this skips the countdown branch, so time no longer runs out while the ad plays.
        isRevive = true;

        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        AudioCtrl.Instance.StopSfx(AudioType.UICOUNTDOWN);
        SdkCtrl.Instance.ShowAds(SdkCtrl.ad_reward);

    }

    public void NoThanks ()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        AudioCtrl.Instance.StopSfx(AudioType.UICOUNTDOWN);
        CoinsPool.Instance.clear();
        GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>().Show(OverType.OVER);
    }
}
