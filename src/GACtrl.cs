/*
 * Wraps the GameAnalytics SDK so game code can log sales, stage progress, ad views, modes, unlocks
 * and upgrades by calling one method each. A single instance registers itself in Awake, and Start
 * initializes the SDK. Each method builds fixed event names, adding prefixes such as "Stage_" or
 * "car_" to numeric ids.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class GACtrl: MonoBehaviour {
	private static GACtrl sInstance = null;

	public static GACtrl Instance {
		get {
			return sInstance;
		}
	}

	void Awake() {
		// The last instance to wake replaces any earlier one, and Instance stays null until some
		// instance has woken.
		sInstance = this;
	}

	void Start () {
		GameAnalytics.Initialize ();
		
	}

	/// <summary>
	/// The currency is always "USD", and the amount is passed through unchanged. IapCtrl passes
	/// cents, for example 399 for 3.99. The receipt argument is not sent.
	/// </summary>
	public void LogBusinessEvent(int amount, string itemType, string itemId, string cartType, string receipt){
		GameAnalytics.NewBusinessEvent ("USD", amount, itemType, itemId, cartType);
	}
	public void LogStageProgressionEventStart(int stage){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "Level_Progress", "Stage_" + stage);
	}
	public void LogStageProgressionEventComplete(int stage, int score){
		// The score is attached only to the completion event, not to the start or fail events.
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, "Level_Progress", "Stage_" + stage, score);
	}
	public void LogStageProgressionEventFail(int stage){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Fail, "Level_Progress", "Stage_" + stage);
	}
	public void LogAdsProgressionEventStart(string adsType){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "VideoAds", adsType);
	}
	public void LogAdsProgressionEventComplete(string adsType){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, "VideoAds", adsType);
	}
	public void LogAdsProgressionEventFail(string adsType){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Fail, "VideoAds", adsType);
	}
	public void LogModeProgressionEventStart(string mode){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "ModePlayed", mode);
	}
	public void LogCarProgressionEventStart(int carId){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "CarUnlocked", "car_" + carId);
	}
	public void LogSceneProgressionEventStart(int sceneId){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "SceneUnlocked", "scene_" + sceneId);
	}
	public void LogCarUsedProgressionEventStart(int carId){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "CarUsed", "car_" + carId);
	}
	public void LogSceneUsedProgressionEventStart(int sceneId){
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "SceneUsed", "scene_" + sceneId);
	}
	public void LogUpgradeDesignEventStart(string upgradeType, int level){
		// The value is logged as a design event whose id is "UpgradeLevel:" followed by the
		// upgrade type, such as "UpgradeLevel:Speed" with value 3.
		GameAnalytics.NewDesignEvent ("UpgradeLevel:" + upgradeType, level);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
