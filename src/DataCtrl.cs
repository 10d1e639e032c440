/*
 * Holds the player's saved progress and the game's data tables in one lazily created singleton.
 * The private constructor, run on the first Instance access, reads every saved value from
 * PlayerPrefs; InitData must then run before anything touches a table, since GetDps, the upgrades,
 * stage lookups and unlock lists all index those lists. Each setter changes the field and writes
 * it straight back through PlayerPrefs with an immediate Save. Car and scene ownership live in
 * comma-separated 0/1 strings, and the unlock lists and progress bars compare counters such as
 * dailyReward or bestScore with each row's parm1 target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Player data and game tables. The saved player data is read from PlayerPrefs when the singleton
/// is first used; the tables and texts are loaded by InitData.
/// </summary>
public class DataCtrl {
    //本地存檔
    public int coinsAmount;             //金幣
    public int starsAmount;             //星星
    public int bestScore;               //關卡模式最高分
    public int bestScoreEndless;        //無盡模式最高分
    public int brokenBalls;             //擊碎球數
    public int currentStage;            //目前關卡
    public int currentScene;            //目前場次
    public int currentMode;             //目前模式 (GameMode)
    public int selectedTank;            //選擇的汽車
    public int fireSpeedLv;             //射速等級
    public int firePowerLv;             //攻擊力等級
    public int coinsUpgradeLv;          //金幣獎勵等級
    public int offlineCoinsLv;          //離線獎勵等級
    public int dailyReward;             //已簽到天數
    public int continuousLoginDays;     //連續登入天數
    public int videoAdsAmount;          //看廣告復活次數
    public int doubleAdsAmount;         //看廣告雙倍次數
    public int sountOff;                //關閉音效
    public int noAds;                   //去廣告
    public int restored;                //已恢復購買
    public string loginTime;            //登入時間 yyyy-MM-dd HH:mm:ss
    public string lastLoginTime;        //上次登入日期
    public string lastSignInTime;       //上次簽到日期
    public string registerDate;         //註冊日期
    private List<int> carStates;        //汽車狀態 0:未解鎖 1:已擁有
    private List<int> sceneStates;      //場次狀態 0:未解鎖 1:已擁有

    //執行期資料
    public string timeNow = string.Empty;   //網路時間
    public string dateNow = string.Empty;   //網路日期 (時間為 00:00:00)
    public DateTime loginTimeLocal;
    public DateTime startGameTimeLocal;
    public bool isGotTime;
    public bool isGotOfflineCoins;
    public bool localAdsVisable = true;
    public Vector3 baseGravity = new Vector3(0, -1.5f, 0);
    public IAPType iapType = IAPType.NONE;
    public int ioMode;                  //1:對戰模式
    public int playerRank;
    public int continuousFailTimes;
    public float dynamicRate = 1f;
    public int stageSceneId;
    public int currLevelSceneId;
    public int currentEndlessStage;
    public int endlessRandSpecialLevel;
    public float endlessStartTime;
    public float endlessAliveTimeCount;
    public float bestEndlessTime;
    // Far in the past, so the "within N seconds of" checks are false until the event happens.
    public float endlessReviveTime = -1000f;
    public float endlessLevelClearTime = -1000f;
    public float endlessLevelClearTimeCount;

    //資料表
    public CommonData commonData;
    public LocalizationData localizationData;
    public List<StageList> stageLists;
    public List<EndlessStage> endlessStages;
    public List<EndlessProp> endlessProps;
    public List<BounceBall> bounceBalls;
    public List<BonusBalls> bonusBalls;
    public List<FireSpeed> fireSpeeds;
    public List<FirePower> firePowers;
    public List<CoinsUpgrade> coinsUpgrades;
    public List<OfflineCoins> offlineCoins;
    public List<CarsList> carLists;
    public List<SceneList> sceneLists;
    public List<SignAward> signAwards;
    public List<LocalAdsList> localAdsLists;
    public List<ChestReward> chestRewards;
    public List<BossConfig> bossConfigs;
    public List<BossSkills> bossSkills;
    public List<RobotName> robotNames;

    /// <summary>
    /// Every missing key reads as 0 or an empty string, so a fresh install starts at stage 0 with
    /// no coins and sound on; the tables stay null until InitData.
    /// </summary>
    private DataCtrl() {
        coinsAmount = ReadInt(DataObject.COINSAMOUNT);
        starsAmount = ReadInt(DataObject.STARSAMOUNT);
        bestScore = ReadInt(DataObject.BESTSCORE);
        bestScoreEndless = ReadInt(DataObject.BESTSCOREENDLESS);
        brokenBalls = ReadInt(DataObject.BROKENBALLS);
        currentStage = ReadInt(DataObject.CURRENTSTAGE);
        currentScene = ReadInt(DataObject.CURRENTSCENE);
        currentMode = ReadInt(DataObject.CURRENTMODE);
        selectedTank = ReadInt(DataObject.SELECTEDTANK);
        fireSpeedLv = ReadInt(DataObject.FIRESPEEDLV);
        firePowerLv = ReadInt(DataObject.FIREPOWERLV);
        coinsUpgradeLv = ReadInt(DataObject.COINSUPGRADELV);
        offlineCoinsLv = ReadInt(DataObject.OFFLINECOINSLV);
        dailyReward = ReadInt(DataObject.DAILYREWARD);
        // The first launch is the first day of the streak.
        continuousLoginDays = PlayerPrefs.GetInt(DataObject.CONTINUOUSLOGINDAYS.ToString(), 1);
        videoAdsAmount = ReadInt(DataObject.VIDEOADSAMOUNT);
        doubleAdsAmount = ReadInt(DataObject.DOUBLEADSAMOUNT);
        sountOff = ReadInt(DataObject.SOUNDOFF);
        noAds = ReadInt(DataObject.NOADS);
        restored = ReadInt(DataObject.RESTORED);
        loginTime = ReadString(DataObject.LOGINTIME);
        lastLoginTime = ReadString(DataObject.LASTLOGINTIME);
        lastSignInTime = ReadString(DataObject.LASTSIGNINTIME);
        registerDate = ReadString(DataObject.REGISTERDATE);
        carStates = ReadStates(DataObject.CARSTATES);
        sceneStates = ReadStates(DataObject.SCENESTATES);
    }

    public static DataCtrl Instance {
        get {
            if (sInstance == null) {
                // Created on the first access, which is when the saved values are read.
                sInstance = new DataCtrl();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Each path is a TextAsset under Resources; if one is missing, Resources.Load returns null and
    /// reading its text throws.
    /// </summary>
    public void InitData() {
        commonData = Load<CommonData>("Data/commonData");
        stageLists = Load<List<StageList>>("Data/stageLists");
        endlessStages = Load<List<EndlessStage>>("Data/endlessStages");
        endlessProps = Load<List<EndlessProp>>("Data/endlessProps");
        bounceBalls = Load<List<BounceBall>>("Data/bounceBalls");
        bonusBalls = Load<List<BonusBalls>>("Data/bonusBalls");
        fireSpeeds = Load<List<FireSpeed>>("Data/fireSpeeds");
        firePowers = Load<List<FirePower>>("Data/firePowers");
        coinsUpgrades = Load<List<CoinsUpgrade>>("Data/coinsUpgrades");
        offlineCoins = Load<List<OfflineCoins>>("Data/offlineCoins");
        carLists = Load<List<CarsList>>("Data/carLists");
        sceneLists = Load<List<SceneList>>("Data/sceneLists");
        signAwards = Load<List<SignAward>>("Data/signAwards");
        localAdsLists = Load<List<LocalAdsList>>("Data/localAdsLists");
        chestRewards = Load<List<ChestReward>>("Data/chestRewards");
        bossConfigs = Load<List<BossConfig>>("Data/bossConfigs");
        bossSkills = Load<List<BossSkills>>("Data/bossSkills");
        robotNames = Load<List<RobotName>>("Data/robotNames");
        // Texts come from the English file only; the unlock-type strings below index its arrays by
        // type.
        localizationData = Load<LocalizationData>("Localization/en");

        // stageSceneId and currLevelSceneId both begin at the saved current scene, which the
        // constructor has already read.
        currLevelSceneId = stageSceneId = currentScene;
    }

    public void WriteUserLocalIntData(DataObject key, int value) {
        PlayerPrefs.SetInt(key.ToString(), value);
        // Saving on every write puts the value on disk at once rather than at quit.
        PlayerPrefs.Save();
    }

    public void WriteUserLocalStringData(DataObject key, string value) {
        PlayerPrefs.SetString(key.ToString(), value);
        PlayerPrefs.Save();
    }

    public int GetCarState(int id) {
        // Ids past the saved list read as 0, locked, because the list only grows as far as the
        // highest unlocked id.
        return id < carStates.Count ? carStates[id] : 0;
    }

    public void SetCarUnlocked(int id) {
        SetUnlocked(carStates, id, DataObject.CARSTATES);
    }

    public int GetSceneState(int id) {
        return id < sceneStates.Count ? sceneStates[id] : 0;
    }

    public void SetSceneUnlocked(int id) {
        SetUnlocked(sceneStates, id, DataObject.SCENESTATES);
    }

    public void SetNoAds(int v) {
        // Field and saved value change together, so the next launch reads the same flag.
        noAds = v;
        WriteUserLocalIntData(DataObject.NOADS, noAds);
    }

    public void SetRestored(int v) {
        restored = v;
        WriteUserLocalIntData(DataObject.RESTORED, restored);
    }

    //升級 type -> 0:射速 1:攻擊力 2:金幣比例 3:離線獎勵
    public void SetUpgradeLv(int type) {
        // Each level stops at its table's last row: with 10 fireSpeeds rows, level 9 stays 9. Any
        // other type changes nothing.
        if (type == 0) {
            fireSpeedLv = Mathf.Min(fireSpeedLv + 1, fireSpeeds.Count - 1);
            WriteUserLocalIntData(DataObject.FIRESPEEDLV, fireSpeedLv);
        } else if (type == 1) {
            firePowerLv = Mathf.Min(firePowerLv + 1, firePowers.Count - 1);
            WriteUserLocalIntData(DataObject.FIREPOWERLV, firePowerLv);
        } else if (type == 2) {
            coinsUpgradeLv = Mathf.Min(coinsUpgradeLv + 1, coinsUpgrades.Count - 1);
            WriteUserLocalIntData(DataObject.COINSUPGRADELV, coinsUpgradeLv);
        } else if (type == 3) {
            offlineCoinsLv = Mathf.Min(offlineCoinsLv + 1, offlineCoins.Count - 1);
            WriteUserLocalIntData(DataObject.OFFLINECOINSLV, offlineCoinsLv);
        }
    }

    public int GetCurrFireSpeed() {
        // Base rate plus the level's bonus: initFireSpeed 5 and speed 3 give 8.
        return commonData.initFireSpeed + fireSpeeds[fireSpeedLv].speed;
    }

    public float GetDps() {
        // Shots times power per shot, e.g. 8 × 2 = 16; boss life, boss ball counts and sign-in
        // coins all scale with this.
        return GetCurrFireSpeed() * firePowers[firePowerLv].power;
    }

    public int GetNextStage() {
        // Clamped to the last row, so finishing the final stage points at that stage again.
        return Mathf.Min(currentStage + 1, stageLists.Count - 1);
    }

    public int GetNextEndlessStage() {
        return Mathf.Min(currentEndlessStage + 1, endlessStages.Count - 1);
    }

    /// <summary>
    /// The stage's kill target in small-ball units (a large ball counts 4, a middle one 2).
    /// </summary>
    public int GetStageTotalEnemy() {
        if (currentMode == (int)GameMode.CLASSIC) {
            // Classic mode reads parm1 of the stage row; any other mode reads the endless row.
            return stageLists[currentStage].parm1;
        }
        return endlessStages[currentEndlessStage].enemyTotal;
    }

    /// <summary>
    /// Coins for a sign-in day that has no row in signAwards.
    /// </summary>
    public int GetSignInCoins() {
        // dailyReward days times Dps, rounded up: Dps 16 and 3 days give 48, and Dps 2.5 with 3
        // days gives 8.
        return Mathf.CeilToInt(GetDps() * dailyReward);
    }

    /// <summary>
    /// Still-locked scenes of the unlock type whose target parm1 the value has reached. They are
    /// unlocked when the drop popup shows them.
    /// </summary>
    public List<DropData> GetSceneUnlockList(int type, int value) {
        // Returns an empty list when nothing new qualifies; nothing is marked unlocked here.
        List<DropData> list = new List<DropData>();
        for (int i = 0; i < sceneLists.Count; i++) {
            // parm1 is compared with the value passed in, not a stored counter, and ownership is
            // looked up by the row's id field.
            if (sceneLists[i].type == type && sceneLists[i].parm1 <= value && GetSceneState(sceneLists[i].id) == 0) {
                DropData data;
                data.dropType = DropType.SKIN;
                data.id = sceneLists[i].id;
                data.num = 1;
                list.Add(data);
            }
        }
        return list;
    }

    public ProgressData GetSceneUnLockProgress(int id) {
        // Here id picks the row by list position; the scene's type chooses which counter fills the
        // bar.
        return GetProgress(GetSceneCounter(sceneLists[id].type), sceneLists[id].parm1);
    }

    public string GetSceneUnlockedTypeString(int type) {
        // type indexes the array directly, so it must lie within sceneUnlockTypes.
        return localizationData.sceneUnlockTypes[type];
    }

    /// <summary>
    /// Still-locked cars of the unlock type whose counter has reached parm1. They are unlocked
    /// when the drop popup shows them.
    /// </summary>
    public List<DropData> GetCarUnlockList(int type) {
        // As with scenes, the list only reports; SetCarUnlocked does the saving.
        List<DropData> list = new List<DropData>();
        for (int i = 0; i < carLists.Count; i++) {
            // Type 5 and other types without a counter give 0, so such a car appears only if its
            // parm1 is 0 or less.
            if (carLists[i].type == type && GetCarCounter(type) >= carLists[i].parm1 && GetCarState(carLists[i].id) == 0) {
                DropData data;
                data.dropType = DropType.CAR;
                data.id = carLists[i].id;
                data.num = 1;
                list.Add(data);
            }
        }
        return list;
    }

    public ProgressData GetCarUnLockProgress(int id) {
        return GetProgress(GetCarCounter(carLists[id].type), carLists[id].parm1);
    }

    public string GetCarUnlockedTypeString(int type) {
        // type indexes the array directly, so it must lie within carUnlockTypes.
        return localizationData.carUnlockTypes[type];
    }

    //場次解鎖類型 -> 1:簽到天數 2:單場分數 3:擊碎球數
    private int GetSceneCounter(int type) {
        if (type == 1) {
            // Unlock type 1 counts days signed in, the same counter the sign-in coins use.
            return dailyReward;
        } else if (type == 2) {
            return bestScore;
        } else if (type == 3) {
            return brokenBalls;
        }
        return 0;
    }

    //汽車解鎖類型 -> 1:簽到天數 2:連續登入天數 3:看廣告復活次數 4:看廣告雙倍次數 5:商店購買
    private int GetCarCounter(int type) {
        if (type == 1) {
            return dailyReward;
        } else if (type == 2) {
            // Type 2 reads continuousLoginDays, which starts at 1, so a car needing 1 day
            // qualifies on first launch.
            return continuousLoginDays;
        } else if (type == 3) {
            return videoAdsAmount;
        } else if (type == 4) {
            return doubleAdsAmount;
        }
        return 0;
    }

    private ProgressData GetProgress(int current, int total) {
        ProgressData p;
        // current is capped at total so the bar never passes full: 7 of 5 gives 5/5 = 1. A total
        // of 0 makes 0f/0, which is NaN.
        p.current = Mathf.Min(current, total);
        p.total = total;
        p.progress = p.current * 1f / p.total;
        return p;
    }

    public int ReadInt(DataObject key) {
        // A key never written reads as 0.
        return PlayerPrefs.GetInt(key.ToString(), 0);
    }

    private string ReadString(DataObject key) {
        return PlayerPrefs.GetString(key.ToString(), string.Empty);
    }

    // Saved as comma-separated 0/1 per id; nothing saved yet means only id 0 is owned.
    private List<int> ReadStates(DataObject key) {
        List<int> states = new List<int>();
        // Each comma piece goes through int.Parse, which throws FormatException on anything that
        // is not a whole number.
        foreach (string s in PlayerPrefs.GetString(key.ToString(), "1").Split(',')) {
            states.Add(int.Parse(s));
        }
        return states;
    }

    private void SetUnlocked(List<int> states, int id, DataObject key) {
        // Pads with 0 up to id, then marks it: states [1] and id 3 become [1,0,0,1], saved as
        // "1,0,0,1". Unlocking an owned id just saves the same string.
        while (states.Count <= id) {
            states.Add(0);
        }
        states[id] = 1;
        WriteUserLocalStringData(key, string.Join(",", states));
    }

    private T Load<T>(string path) {
        // Reads the JSON text into T by Newtonsoft's default rules.
        return JsonConvert.DeserializeObject<T>(Resources.Load<TextAsset>(path).text);
    }

    // The singleton instance:
    private static DataCtrl sInstance = null;
}
