using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shared helpers of the game scene: screen edges, per-run flags, formatting, sign-in and offline time
/// rules, chest and match-star rules, touch routing and the drop popup.
/// </summary>
public class UtilsCtrl : MonoBehaviour
{
    private static UtilsCtrl sInstance;

    public static UtilsCtrl Instance
    {
        get { return sInstance; }
    }

    public ScreenEdge screenEdge;
    public int reviveTimes = 1;
    public bool islevelUp = false;
    public bool isChestOpend = false;
    // Endless size mix of the current stage: chances of a small, middle and large ball.
    public float[] enemySizeRates = { 1f, 0f, 0f };

    void Awake()
    {
        sInstance = this;
        // The camera is turned about y, so the left screen edge is the largest world x.
        Camera cam = Camera.main;
        float dis = Mathf.Abs(cam.transform.position.z);
        Vector3 leftDown = cam.ScreenToWorldPoint(new Vector3(0, 0, dis));
        Vector3 rightTop = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, dis));
        screenEdge.leftBorder = leftDown.x;
        screenEdge.rightBorder = rightTop.x;
        screenEdge.downBorder = leftDown.y;
        screenEdge.topBorder = rightTop.y;
        screenEdge.width = Mathf.Abs(leftDown.x - rightTop.x);
        screenEdge.height = rightTop.y - leftDown.y;
        screenEdge.gamePosZ = leftDown.z;
    }

    public bool CanShowInstAds(int type)
    {
        return DataCtrl.Instance.noAds == 0;
    }

    /// <summary>
    /// Signing in needs the server time, and the server's date must be a later day than the last sign-in.
    /// </summary>
    public bool CanSignIn()
    {
        if (!DataCtrl.Instance.isGotTime || DataCtrl.Instance.lastSignInTime.Length < 10)
        {
            return false;
        }
        return DateTime.Parse(DataCtrl.Instance.dateNow.Substring(0, 10)) > DateTime.Parse(DataCtrl.Instance.lastSignInTime.Substring(0, 10));
    }

    /// <summary>
    /// 1234 shows as 1.2K and 2500000 as 2.5M.
    /// </summary>
    public string FormatNum(int num)
    {
        if (num >= 1000000)
        {
            return (Mathf.FloorToInt(num / 100000f) / 10f).ToString("0.#") + "M";
        }
        if (num >= 1000)
        {
            return (Mathf.FloorToInt(num / 100f) / 10f).ToString("0.#") + "K";
        }
        return num.ToString();
    }

    public string FormatTime(int seconds)
    {
        return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public string FormatTimeWithMillisecond(float seconds)
    {
        int whole = Mathf.FloorToInt(seconds);
        return string.Format("{0:00}:{1:00}.{2:00}", whole / 60, whole % 60, Mathf.FloorToInt((seconds - whole) * 100));
    }

    /// <summary>
    /// The angle in degrees of the line from one point to the other.
    /// </summary>
    public float GetAngle(Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// A weighted pick from the chest table; its "none" row and a chest already opened in this run give -1.
    /// </summary>
    public int GetChest()
    {
        if (isChestOpend)
        {
            return -1;
        }
        float total = 0;
        foreach (ChestReward reward in DataCtrl.Instance.chestRewards)
        {
            total += reward.rate;
        }
        float pick = UnityEngine.Random.Range(0f, total);
        foreach (ChestReward reward in DataCtrl.Instance.chestRewards)
        {
            if (pick < reward.rate)
            {
                return reward.rewardId;
            }
            pick -= reward.rate;
        }
        return -1;
    }

    public string GetLocalizeData(string template, params object[] args)
    {
        return string.Format(template, args);
    }

    /// <summary>
    /// Rank 1 earns 3 stars, rank 2 earns 2 and rank 3 earns 1; the total is saved.
    /// </summary>
    public string GetMatchStars(int rank)
    {
        int stars = rank >= 1 && rank <= 3 ? 4 - rank : 0;
        DataCtrl.Instance.starsAmount += stars;
        DataCtrl.Instance.WriteUserLocalIntData(DataObject.STARSAMOUNT, DataCtrl.Instance.starsAmount);
        return "+" + stars;
    }

    /// <summary>
    /// Hours, minutes, seconds and total seconds from loginTime to timeNow; 0 when either is unknown.
    /// </summary>
    public List<int> GetOfflineTimeCount()
    {
        int total = 0;
        DateTime login, now;
        if (DateTime.TryParse(DataCtrl.Instance.loginTime, out login) && DateTime.TryParse(DataCtrl.Instance.timeNow, out now))
        {
            total = Math.Max(0, (int)(now - login).TotalSeconds);
        }
        return new List<int> { total / 3600, total / 60 % 60, total % 60, total };
    }

    public void InitEnemySize()
    {
        EndlessStage stage = DataCtrl.Instance.endlessStages[DataCtrl.Instance.currentEndlessStage];
        enemySizeRates = new float[] { stage.smallRate, stage.middleRate, stage.largeRate };
    }

    /// <summary>
    /// GAME when no UI is under the pointer, else the panel holding the UI object that is.
    /// </summary>
    public TouchedType IsPointerOverUIObject()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        if (results.Count == 0)
        {
            return TouchedType.GAME;
        }
        for (Transform t = results[0].gameObject.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<CarList>() != null) return TouchedType.CARPANEL;
            if (t.GetComponent<SkinAnimEvent>() != null) return TouchedType.SKINPANEL;
            if (t.GetComponent<DailyReward>() != null) return TouchedType.DAILYPANEL;
            if (t.GetComponent<CommonDrop>() != null) return TouchedType.DROPPANEL;
            if (t.GetComponent<Feedback>() != null) return TouchedType.FEEDBACKPANEL;
        }
        return TouchedType.UI;
    }

    public void Restart()
    {
        // A match plays in endless mode; the player's saved mode comes back with the new scene.
        DataCtrl.Instance.currentMode = DataCtrl.Instance.ReadInt(DataObject.CURRENTMODE);
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    public void ShowDrop(List<DropData> list, bool chest = false)
    {
        GameObject.Find("Canvas/CommonDrop").GetComponent<CommonDrop>().ShowDrop(new HashSet<DropData>(list), chest);
    }

    public void Vibrate()
    {
        Handheld.Vibrate();
    }
}
