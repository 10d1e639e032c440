/*
 * Adjusts difficulty and spawn numbers from the player's run of consecutive failures and the
 * current stage, with all state kept on DataCtrl.Instance. A single instance registers itself in
 * Awake and is reached through the static Instance. Callers bump or clear the failure counter
 * after each result; GetHardRate then reads it to lower the stage's hard rate and, as a side
 * effect, to set DataCtrl's dynamicRate. The enemy-count and endless prop-rate methods return
 * multipliers. EndlessRandSpecialLevel must run before CheckEndlessLevelClear, because the check
 * compares against the level it picks.
 */
using UnityEngine;

public class DynamicCtrl : MonoBehaviour {
    private static DynamicCtrl dynamicInstance = null;
    
    public static DynamicCtrl Instance
    {
        get {
            return dynamicInstance;
        }
    }

    void Awake ()
    {
        // The last instance to wake replaces any earlier one, and Instance stays null until some
        // instance has woken.
        dynamicInstance = this;
    }

    public void AddContinuousFailTimes(){
        DataCtrl.Instance.continuousFailTimes += 1;
    }

    public void ResetContinuousFailTimes(){
        DataCtrl.Instance.continuousFailTimes = 0;
    }

    /// <summary>
    /// Starts from the current stage's configured hardRate and cuts it once the failure count
    /// passes each band's thresholds. As an example, stage 25 with 4 failures falls in the 20–39
    /// band, so the rate becomes 0.02 and dynamicRate becomes 0.9.
    /// </summary>
    public float GetHardRate(){
        float rate = DataCtrl.Instance.stageLists[DataCtrl.Instance.currentStage].hardRate;

        // dynamicRate is reset on every call, so it goes back to 1.0 whenever the failure count is
        // below the band's thresholds.
        DataCtrl.Instance.dynamicRate = 1.0f;

        if (DataCtrl.Instance.currentStage >= 0 && DataCtrl.Instance.currentStage <= 19)
        {
            if(DataCtrl.Instance.continuousFailTimes >= 2){
                rate = 0.0f;
            }
            if(DataCtrl.Instance.continuousFailTimes >= 4){
                DataCtrl.Instance.dynamicRate = 0.8f;
            }
        }
        else if (DataCtrl.Instance.currentStage >= 20 && DataCtrl.Instance.currentStage <= 39)
        {
            if (DataCtrl.Instance.continuousFailTimes >= 5)
            {
                rate = 0.0f;
            }
            else if(DataCtrl.Instance.continuousFailTimes >= 3){
                rate = 0.02f;
            }
            if (DataCtrl.Instance.continuousFailTimes >= 6)
            {
                DataCtrl.Instance.dynamicRate = 0.8f;
            }
            else if (DataCtrl.Instance.continuousFailTimes >= 4)
            {
                DataCtrl.Instance.dynamicRate = 0.9f;
            }
        }
        else if (DataCtrl.Instance.currentStage >= 40 && DataCtrl.Instance.currentStage <= 59)
        {
            if (DataCtrl.Instance.continuousFailTimes >= 4)
            {
                rate = 0.02f;
            }
            if (DataCtrl.Instance.continuousFailTimes >= 7)
            {
                DataCtrl.Instance.dynamicRate = 0.8f;
            }
            else if (DataCtrl.Instance.continuousFailTimes >= 5)
            {
                DataCtrl.Instance.dynamicRate = 0.9f;
            }
        }
        else if (DataCtrl.Instance.currentStage >= 60 && DataCtrl.Instance.currentStage <= 99)
        {
            if (DataCtrl.Instance.continuousFailTimes >= 5)
            {
                rate = 0.02f;
            }
            if (DataCtrl.Instance.continuousFailTimes >= 8)
            {
                DataCtrl.Instance.dynamicRate = 0.8f;
            }
            else if (DataCtrl.Instance.continuousFailTimes >= 6)
            {
                DataCtrl.Instance.dynamicRate = 0.9f;
            }
        }
        else if (DataCtrl.Instance.currentStage >= 100 && DataCtrl.Instance.currentStage <= 199)
        {
            if (DataCtrl.Instance.continuousFailTimes >= 7)
            {
                rate = 0.02f;
            }
            if (DataCtrl.Instance.continuousFailTimes >= 10)
            {
                DataCtrl.Instance.dynamicRate = 0.8f;
            }
            else if (DataCtrl.Instance.continuousFailTimes >= 8)
            {
                DataCtrl.Instance.dynamicRate = 0.9f;
            }
        }
        else if (DataCtrl.Instance.currentStage >= 200)
        {
            if (DataCtrl.Instance.continuousFailTimes >= 10)
            {
                rate = 0.02f;
            }
            if (DataCtrl.Instance.continuousFailTimes >= 15)
            {
                DataCtrl.Instance.dynamicRate = 0.8f;
            }
            else if (DataCtrl.Instance.continuousFailTimes >= 12)
            {
                DataCtrl.Instance.dynamicRate = 0.9f;
            }
        }
        return rate;
    }

    /// <summary>
    /// Returns 0.75 only from stage 40 onward, on stages where stage % 5 is 1 (50% chance) or 3
    /// (30% chance); otherwise 1. For example, stage 41 gives 41 % 5 = 1, so each call has a 50%
    /// chance. Random.Range(0, 100) returns 0–99.
    /// </summary>
    public float GetNomalEnemyNumRate(){
        float rand = 1.0f;
        if (DataCtrl.Instance.currentStage >= 40)
        {
            if ((DataCtrl.Instance.currentStage % 5 == 1 && Random.Range(0, 100) < 50) ||
                (DataCtrl.Instance.currentStage % 5 == 3 && Random.Range(0, 100) < 30))
            {
                rand = 0.75f;
            }
        }
        return rand;
    }

    public float GetBossEnemyNumRate()
    {
        float rand = 1.0f;
        // Looks up the scene object by name on every call, so an object named "BossObject" with a
        // BossCtrl component must exist. Boss ids other than the three listed return 1.
        int bossId = GameObject.Find("BossObject").GetComponent<BossCtrl>().GetBossId();
        if (bossId == 5)
        {
            rand = 0.65f;
        }
        else if (bossId == 2)
        {
            rand = 0.75f;
        }
        else if (bossId == 6)
        {
            rand = 0.8f;
        }
        return rand;
    }

    /// <summary>
    /// The base prop rate of the current endless stage is tripled within 10 seconds of a revive, or
    /// within the random window set by CheckEndlessLevelClear after a special level is cleared.
    /// </summary>
    public float GetEndlessPropRate(){
        float rate = DataCtrl.Instance.endlessStages[DataCtrl.Instance.currentEndlessStage].propRate;
        if(Time.time - DataCtrl.Instance.endlessReviveTime <= 10 ||
           Time.time - DataCtrl.Instance.endlessLevelClearTime <= DataCtrl.Instance.endlessLevelClearTimeCount){
            rate *= 3;
        }
        return rate;
    }

    public void CheckEndlessLevelClear(){
        // This matches only when the 1-based number of the current endless stage equals the level
        // picked by EndlessRandSpecialLevel.
        if(DataCtrl.Instance.currentEndlessStage + 1 == DataCtrl.Instance.endlessRandSpecialLevel){
            DataCtrl.Instance.endlessLevelClearTime = Time.time;
            // The float overload of Random.Range can return any value from 8 to 15, ends included.
            DataCtrl.Instance.endlessLevelClearTimeCount = Random.Range(8.0f, 15.0f);
        }
    }

    public void EndlessRandSpecialLevel(){
        // The int overload excludes the upper bound, so the level is 8 to 14.
        DataCtrl.Instance.endlessRandSpecialLevel = Random.Range(8, 15);
    }
}
