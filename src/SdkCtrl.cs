/*
 * Boots the game from its first scene and then stays alive as a shared ad helper. Start sets up
 * Google Mobile Ads rewarded video and, unless noAds is set, an interstitial, then starts sign-in,
 * DataCtrl setup and a server time request. Update loads scene 1 once startup is done or a timeout
 * passes. In the rewarded flow, ShowAds stores the placement id, the Rewarded event sets
 * isRewardAdGiven, and the Closed event runs getReward, which logs the result, bumps the matching
 * counter and requests the next video. Callers read the two static flags and must call
 * ResetRewardState before the next rewarded ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.SocialPlatforms;
using System;

public class SdkCtrl : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one returned by Instance.
    /// </summary>
    private static SdkCtrl sInstance;
    /// <summary>
    /// Guards Start so the SDK handlers are subscribed at most once per instance.
    /// </summary>
    private bool inited = false;

    /// <summary>
    /// Set to 1 by the Rewarded event. Only ResetRewardState sets it back to 0, so a later ad
    /// closed without a reward still counts as rewarded until it is reset.
    /// </summary>
    public static int isRewardAdGiven = 0;
    /// <summary>
    /// Set to true on every close of a rewarded ad, whether or not a reward was earned.
    /// </summary>
    public static bool isRewarAdClosed = false;

    //admob api
    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;
    /// <summary>
    /// Placement of the rewarded ad most recently requested through ShowAds. getReward compares it
    /// with the ad_* strings.
    /// </summary>
    private string rewardPlaceId = string.Empty;

    public static SdkCtrl Instance {
        get 
        {
            return sInstance;
        }
    }

	public static string timeURL = "http://203.0.113.10/time.cgi";

    /// <summary>
    /// ShowAds sends only ad_int to the interstitial. Any other string, these placements included,
    /// goes down the rewarded video path.
    /// </summary>
    public static string ad_int = "interstitial";
    public static string ad_reward = "revive";
    public static string ad_offlineDouble = "offlineDouble";
    public static string ad_dropDouble = "dropDouble";
    public static string ad_chest = "chestOpen";
    public static string ad_overCoinsDouble = "overCoinsDouble";
    public static string ad_overScoreDouble = "overScoreDouble";

    private static string admobAppIdAndroid = "ADMOB_APP_ID_ANDROID";
    private static string admobAppIdIos = "ADMOB_APP_ID_IOS";

    private static string adUnitIdIntAndroid = "ADMOB_INTERSTITIAL_UNIT_ID_ANDROID";
    private static string adUnitIdRewardAndroid = "ADMOB_REWARD_UNIT_ID_ANDROID";

    private static string adUnitIdIntIos = "ADMOB_INTERSTITIAL_UNIT_ID_IOS";
    private static string adUnitIdRewardIos = "ADMOB_REWARD_UNIT_ID_IOS";

    private float startTime;
    /// <summary>
    /// Stays 0 unless a time request was started, so Update's five-second fallback then counts from
    /// app start.
    /// </summary>
    private float startWWWTime;
    /// <summary>
    /// Counts finished startup steps: one at the end of Start's setup and one when SplitTime runs.
    /// Update waits for 2.
    /// </summary>
    private int isReady = 0;
    /// <summary>
    /// Holds the time scale saved on pause, so resuming restores the speed the game had.
    /// </summary>
    private float timeScaleBeforePause = 1;
    private bool isSceneLoaded = false;

    public Text welcome;
    public GameObject transitionEf;

    void Awake() {
        sInstance = this;
    }
	// Use this for initialization
	void Start () {
        startTime = Time.time;
        isReady = 0;
        isSceneLoaded = false;
        if(!inited)
        {
            string appId = admobAppIdAndroid;

            // Initialize the Google Mobile Ads SDK.
            MobileAds.Initialize(appId);
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;
            this.rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            RequestRewardBasedVideo();

            // With noAds at 1 no interstitial is created, and ShowAds returns before it would
            // touch one.
            if (DataCtrl.Instance.noAds == 0)
            {
                RequestInterstitial();
            }

            ELVOFENGameManager.Instance.Authenticate();
            
            DataCtrl.Instance.InitData();
            // Runs after InitData. SplitTime then reads and rewrites the date and streak fields
            // kept on DataCtrl.
            GetTimeFormNet();
            
            welcome.text = DataCtrl.Instance.localizationData.welcome;

            // Keeps this object, its ad handlers and the singleton alive after scene 1 loads.
            DontDestroyOnLoad(this.gameObject);
            isReady++;
        }
        inited = true;
    }

    /// <summary>
    /// Each call replaces the interstitial with a fresh object and starts loading it.
    /// </summary>
    private void RequestInterstitial()
    {
        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitIdIntAndroid);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the ad request.
        this.interstitial.LoadAd(request);
    }

    private void RequestRewardBasedVideo()
    {
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adUnitIdRewardAndroid);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args){
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args){
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args){
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args){
        print("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// getReward reads isRewardAdGiven as left by the Rewarded handler. A new video is then
    /// requested so a later ShowAds can find one loaded.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args){
        print("HandleRewardBasedVideoClosed event received");
        getReward();
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Amount and type are only printed. What the player receives is decided by the placement
    /// stored in rewardPlaceId.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args){
        isRewardAdGiven = 1;
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args){
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    /// <summary>
    /// For example, placement "revive" with a reward raises videoAdsAmount by 1 and saves it.
    /// "dropDouble" raises doubleAdsAmount. "chestOpen" is logged as complete but changes no
    /// counter. With no reward, the failure is logged whatever the placement.
    /// </summary>
    private void getReward()
    {
        isRewarAdClosed = true;
        if (isRewardAdGiven == 1)
        {
            GACtrl.Instance.LogAdsProgressionEventComplete(rewardPlaceId);
            if (rewardPlaceId == ad_reward)
            {
                DataCtrl.Instance.videoAdsAmount++;
                DataCtrl.Instance.WriteUserLocalIntData(DataObject.VIDEOADSAMOUNT, DataCtrl.Instance.videoAdsAmount);
            }
            else if (rewardPlaceId == ad_dropDouble || rewardPlaceId == ad_offlineDouble
                || rewardPlaceId == ad_overCoinsDouble || rewardPlaceId == ad_overScoreDouble)
            {
                DataCtrl.Instance.doubleAdsAmount++;
                DataCtrl.Instance.WriteUserLocalIntData(DataObject.DOUBLEADSAMOUNT, DataCtrl.Instance.doubleAdsAmount);
            }
        }
        else
        {
            GACtrl.Instance.LogAdsProgressionEventFail(rewardPlaceId);
        }
    }

    /// <summary>
    /// Ads that are not loaded are not shown. A new load is requested instead, and no close event
    /// follows, so isRewarAdClosed stays as it was.
    /// </summary>
    public void ShowAds(string adsId){
        if (DataCtrl.Instance.noAds == 1 && adsId == ad_int)
        {
            return;
        }
        
        if (adsId == ad_int)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                // The next interstitial is requested right after Show, so one is usually ready for
                // the next call.
                RequestInterstitial();
            }
            else
            {
                RequestInterstitial();
            }
        }
        else
        {
            // Stored before the load check, so it is overwritten even when no ad is shown.
            rewardPlaceId = adsId;
            if (rewardBasedVideo.IsLoaded())
            {
                GACtrl.Instance.LogAdsProgressionEventStart(rewardPlaceId);
                rewardBasedVideo.Show();
            }
            else
            {
                RequestRewardBasedVideo();
            }
        }



    }
        
    /// <summary>
    /// Starts a load when no video is ready and then reports the current state. A caller polling
    /// this sees true once a load has finished.
    /// </summary>
    public bool IsRewardAdsReady()
    {

        if (!rewardBasedVideo.IsLoaded())
        {
            RequestRewardBasedVideo();
        }
        return rewardBasedVideo.IsLoaded();
    }

    public void ResetRewardState()
    {
        SdkCtrl.isRewarAdClosed = false;
        SdkCtrl.isRewardAdGiven = 0;
    }

    /// <summary>
    /// Freezes time when the game is hidden and sets it to 1 when shown, so any earlier pause is
    /// not kept.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;

        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    // Update is called once per frame
    void Update () {
        // Loads scene 1 once, when both startup steps are done and more than 1 second has passed,
        // or when more than 5 seconds have passed since the time request. Example: if the time
        // arrives at 0.4 s, the scene loads just after 1 s. If it never arrives, the scene loads
        // at about 5 s.
        if (!isSceneLoaded) {
            // The timer can work to jump to the next scene
            if((Time.time - startTime > 1 && isReady == 2)
                || (Time.time - startWWWTime > 5))
            {
                isReady = 0;
                isSceneLoaded = true;
                UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            }
        }

    }

    private void GotoGameScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    /// <summary>
    /// The local login time is always refreshed. The network request runs only while isGotTime is
    /// false.
    /// </summary>
    public void GetTimeFormNet()
    {
        DataCtrl.Instance.loginTimeLocal = DateTime.Now;
        if (!DataCtrl.Instance.isGotTime)
        {
            startWWWTime = Time.time;

            StartCoroutine(GetTime());
        }
    }

    /// <summary>
    /// Waits for the request to finish, then passes its error and body to SplitTime and releases
    /// the request.
    /// </summary>
    IEnumerator GetTime()
    {
        WWW www = new WWW(timeURL);
        while(!www.isDone)
        {
            yield return www;
        }

        SplitTime(www.error, www.text);
        www.Dispose();
    }

    private void SplitTime(string error ,string dateTime)
    {
        // Any request error or a body that is blank or no date leaves isGotTime false, so no dates
        // or streak values change on this run.
        if(!string.IsNullOrEmpty(error) || dateTime == string.Empty
                || dateTime.Trim() == string.Empty || !DateTime.TryParse(dateTime, out _))
        {
            DataCtrl.Instance.isGotTime = false;
        }
        else
        {
            DataCtrl.Instance.timeNow = dateTime;
            // loginTime is only filled when it is still shorter than two characters, that is, on
            // the first successful fetch.
            if (DataCtrl.Instance.loginTime.Length < 2)
            {
                DataCtrl.Instance.loginTime = dateTime;
            }

            DataCtrl.Instance.WriteUserLocalStringData(DataObject.LOGINTIME, dateTime);

            // The first ten characters are taken as the date part, so dateNow is that day at
            // 00:00:00.
            string time = dateTime.Substring(0, 10);
            DataCtrl.Instance.dateNow = time + " 00:00:00";

            // On first run the register, sign-in and last-login dates all become today, so the day
            // difference below is 0.
            if (DataCtrl.Instance.registerDate.Length<2)
            {
                DataCtrl.Instance.registerDate = DataCtrl.Instance.dateNow;
                DataCtrl.Instance.WriteUserLocalStringData(DataObject.REGISTERDATE, DataCtrl.Instance.registerDate);
                DataCtrl.Instance.lastSignInTime = DataCtrl.Instance.dateNow;
                DataCtrl.Instance.WriteUserLocalStringData(DataObject.LASTSIGNINTIME, DataCtrl.Instance.lastSignInTime);
                DataCtrl.Instance.lastLoginTime = DataCtrl.Instance.dateNow;
                DataCtrl.Instance.WriteUserLocalStringData(DataObject.LASTLOGINTIME, DataCtrl.Instance.lastLoginTime);
            }
            // Whole days between today's midnight and the last login's midnight. 0 leaves the
            // streak alone, 1 adds a day, and any other value, including negative ones, resets the
            // streak to 1. Each case except 0 also saves today as the last login.
            TimeSpan time1 = Convert.ToDateTime(DataCtrl.Instance.dateNow) - Convert.ToDateTime(DataCtrl.Instance.lastLoginTime);
            int dayTimes = time1.Days;
            if (dayTimes == 0)
            {
            }
            else if (dayTimes == 1)
            {
                 DataCtrl.Instance.continuousLoginDays += 1;
                DataCtrl.Instance.WriteUserLocalIntData(DataObject.CONTINUOUSLOGINDAYS, DataCtrl.Instance.continuousLoginDays);
                DataCtrl.Instance.lastLoginTime = DataCtrl.Instance.dateNow;
                DataCtrl.Instance.WriteUserLocalStringData(DataObject.LASTLOGINTIME, DataCtrl.Instance.lastLoginTime);
            }
            else
            {
                DataCtrl.Instance.continuousLoginDays = 1;
                DataCtrl.Instance.WriteUserLocalIntData(DataObject.CONTINUOUSLOGINDAYS, DataCtrl.Instance.continuousLoginDays);
                DataCtrl.Instance.lastLoginTime = DataCtrl.Instance.dateNow;
                DataCtrl.Instance.WriteUserLocalStringData(DataObject.LASTLOGINTIME, DataCtrl.Instance.lastLoginTime);
            }

             DataCtrl.Instance.isGotTime = true;
        }
        // Counted whether or not the fetch succeeded, so a failed fetch still lets Update move on
        // after 1 second.
        isReady++;
    }

    /// <summary>
    /// Time is frozen while the app is backgrounded and restored on resume to the speed it had, so a
    /// paused game stays paused.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            // Pause the game - we will need to hide
            timeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0;

        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = timeScaleBeforePause;
        }
            
    }
}
