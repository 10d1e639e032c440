using UnityEngine;


/// <summary>
/// 音效類型
/// </summary>
public enum AudioType
{
    BGMNORMAL,      //一般背景音樂
    BGMBOSS,        //BOSS背景音樂
    UISELECT,       //UI選擇
    UICOUNTDOWN,    //UI倒數
    UICOUNT,        //UI計數
    SHOOT,          //射擊
    COINPICK,       //拾取金幣
    WARNING,        //警告
    IMPACKSTONE,    //撞擊石頭
    IMPACKAIR,      //撞擊空氣
    HITS,           //擊中(小)
    HITM,           //擊中(中)
    HITL,           //擊中(大)
    BOOMS,          //爆炸(小)
    BOOMM,          //爆炸(中)
    BOOML,          //爆炸(大)
    BOOMXL,         //爆炸(特大)
    UIUPGRADE,      //UI升級
    COINPICK1,      //拾取金幣1
    COINPICK2,      //拾取金幣2
}
/// <summary>
/// 螢幕邊界
/// </summary>
public struct ScreenEdge
{
    public float leftBorder;    //左螢幕坐標
    public float rightBorder;   //右螢幕坐標
    public float topBorder;     //上螢幕坐標
    public float downBorder;    //下螢幕坐標
    public float width;         //寬度
    public float height;        //高度
    public float gamePosZ;      //遊戲畫面Z軸
}
/// <summary>
/// 排行榜數據
/// </summary>
public struct PlayerData
{
    public int playerId;        //名稱ID
    public string playerName;   //玩家名稱
    public float dps;           //輸出傷害
    public int lifeTime;        //存活時間(秒)
    public int score;           //分數
    public bool isMe;           //是否玩家本人
}

/// <summary>
/// 簽到獎勵
/// </summary>
public struct SignAward
{
    public int id;              //階段ID
    public int type;            //獎勵類型
    public int award;           //獎勵值
}
/// <summary>
/// 機器人名稱
/// </summary>
public struct RobotName
{
    public int id;              //名稱ID
    public string name;         //名稱
}
/// <summary>
/// 寶箱獎勵
/// </summary>
public struct ChestReward
{
    public int rewardId;        //獎勵ID
    public int type;            //類型 0:無 1:金幣 2:皮膚 3:道具 4:汽車
    /// <summary>
    /// This is the selection weight for this reward within the chest table.
    /// </summary>
    public float rate;          //機會
}
/// <summary>
/// 場次表
/// </summary>
public struct SceneList
{
    public int id;              //場次
    public int type;            //類型
    public int parm1;           //參數
    public string desc;         //描述
}
/// <summary>
/// 關卡表
/// </summary>
public struct StageList
{
    public int stageId;         //關卡ID
    public int type;            //類型(0:普通關卡 1:BOSS關卡 2:寶箱關卡 3:獎勵關卡)
    public int parm1;           //參數1
    public int parm2;           //參數2(0:正常 1:鑽石 2:關數 3:... 4:...)
    public int sceneId;         //場次ID
    public int degree;          //劃分難度
    public float hardRate;      //難度係數
}
/// <summary>
/// 璀璨世界列表
/// </summary>
public struct EndlessStage
{
    public int stage;           //階段ID
    public int type;            //類型
    public int number;          //顯示數值
    public float maxNumRate;    //數量上限
    public float dpsRate;       //dps比例
    public float propRate;      //道具比例
    public float smallRate;     //小怪比例
    public float middleRate;    //中怪比例
    public float largeRate;     //大怪比例
    public int enemyTotal;      //怪物數量
    public float enemyInterval; //怪物間隔
    public float bounceBallRate;//彈跳球比例
}
/// <summary>
/// 隨機道具列表
/// </summary>
public struct EndlessProp
{
    public int propId;          //道具ID
    public int type;            //類型
    public float parm1;         //參數1
    public float parm2;         //參數2
    public float rate;          //機率
    public float rateSpecial;   //特殊類型機率
}
/// <summary>
/// 彈跳球資料表
/// </summary>
public struct BounceBall
{
    public int bounceId;        //種類ID
    public int type;            //類型
    public int times;           //彈跳次數(type 2專用)
    public float rate;          //機率(type 2專用)
    public float reward;        //獎勵
    public float lowRate;       //下限
    public float highRate;      //上限
}
/// <summary>
/// 道具資料表
/// </summary>
public struct DropData
{
    public DropType dropType;   //道具類型
    public int id;              //道具ID
    public int num;             //道具數量
}
/// <summary>
/// 金幣掉落特殊表
/// </summary>
public struct BonusBalls
{
    public int ballId;          //特殊球ID
    public int ballType;        //特殊球類型
    public float lowRate;       //下限
    public float highRate;      //上限
    public float time;          //時間
    public float param1;        //參數1
    public float param2;        //參數2
}
/// <summary>
/// 飛行速度表
/// </summary>
public struct FireSpeed
{
    public int level;           //等級
    public int speed;           //速度
    public int cost;            //升級金額
}
/// <summary>
/// 火力強度表
/// </summary>
public struct FirePower
{
    public int level;           //等級
    public float power;         //攻擊比例
    public int cost;            //升級金額
}
/// <summary>
/// 金幣獎勵表
/// </summary>
public struct CoinsUpgrade
{
    public int level;           //等級
    public float bonus;         //金幣比例
    public int cost;            //升級金額
}
/// <summary>
/// 離線獎勵表
/// </summary>
public struct OfflineCoins
{
    public int level;           //等級
    public float bonus;         //離線比例
    public int cost;            //升級金額
}
/// <summary>
/// 汽車表
/// </summary>
public struct CarsList
{
    public int id;              //汽車ID
    public int type;            //汽車類型 0:怪物來襲 1:狂暴本能 2:金幣大盤 3:怒火暴走 4:攻速永久上升(5~12) 5:冰霜之翼(1~23) 6:嗜血魔盾 7:無形護盾 8:守護聖徽 9:內在燃燒 10:鎢合金裝甲 類型6~10將巨坦拆解 使角色可搭配除了巨坦以外的汽車
    public int parm1;           //參數1
    public int skillType;       //汽車技能類型  0:射速 1:暴擊 2:金幣 3:射速&金幣
    public float shape_level;   //外型搭配等級
    public float gold_level;    //金幣等級
    public float parm2;         //參數2
    public float parm3;         //參數3
    public float parm4;         //參數4
    public float parm5;         //參數5
    public float parm6;         //參數6
    public float parm7;         //參數7
    public float parm8;         //參數8
}
/// <summary>
/// Buff類型
/// </summary>
public enum BuffType
{
    ICE,        //冰霜領域
    MAD,        //狂暴本能
    CARMAD,     //怒火暴走
    DOUBLE,     //雙倍攻速
    PLAYERSHIELD,   //玩家護罩
    PROTECT,        //像素保護傘
    MOVE,       //砲塔轉動
    BIG,        //巨大化
    GRAVITY,    //重力
    SEPARATE,   //分裂
    LIMIT,      //UI上限
    SLOW,       //減速
}
/// <summary>
/// BOSS技能表
/// </summary>
public struct BossSkills
{
    public int skillId;         //BOSS技能型
    public int skillType;       //技能類型 0:出現冰球 1:出現區域
    public float time;          //技能時間
    public float lowRate;       //下限
    public float highRate;      //上限
    public float param1;        //參數1
    public float param2;        //參數2
}
/// <summary>
/// BOSS配置表
/// </summary>
public struct BossConfig
{
    public int bossId;          //BOSS ID
    public int skillType;       //技能類型(0:物理技能 1:區域技能)
    public float cd;            //CD
    public float param1;        //參數1
    public float param2;        //參數2
}
/// <summary>
/// 點擊類型
/// </summary>
public enum TouchedType
{
    UI,         //UI面板ID
    SKINPANEL,  //皮膚商城
    DAILYPANEL, //每日任務
    CARPANEL,   //載具商城
    DROPPANEL,  //掉落箱面板
    FEEDBACKPANEL,   //回饋面板
    GAME        //遊戲中
}
/// <summary>
/// 道具類型
/// </summary>
public enum DropType
{
    COIN,       //金幣
    SKIN,       //皮膚
    CAR,        //汽車
    SPEEDLV,    //射速等級
    POWERLV,    //攻擊力
    COINSLV,    //金幣獎勵
    OFFLINELV,  //離線獎勵
}
/// <summary>
/// 敵人數值資料
/// </summary>
public struct EnemyData
{
    public float num;           //血量
    public int size;            //大小
    public float moveDis;       //移動距離
    public Vector3 rSpeed;      //旋轉速度
    public Vector3 hSpeed;      //飛行速度
    public Vector3 initPos;     //初始化位置
    /// <summary>
    /// This flag marks balls spawned by a boss rather than by the stage.
    /// </summary>
    public bool isBossEnemy;    //是否BOSS生成的球
    public int enemyId;         //使用序號
    public bool isBounce;       //是否彈跳
    public int bounceTimes;     //彈跳次數
    public bool isPropEnemy;    //是否生成道具
    public bool isElecEnemy;    //是否活化球
}
/// <summary>
/// 獲得Coin資料
/// </summary>
public struct CoinData
{
    public int coin;        //金幣值
    public Vector3 rSpeed;  //旋轉速度
    public Vector3 hSpeed;  //飛行速度
    public Vector3 initPos; //初始化位置
}
/// <summary>
/// 獲得道具資料
/// </summary>
public struct PropData
{
    public int propId;      //使用序號
    public Vector3 rSpeed;  //旋轉速度
    public Vector3 hSpeed;  //飛行速度
    public Vector3 initPos; //初始化位置
}
/// <summary>
/// 遊戲狀態
/// </summary>
public enum GameStatus
{
    IDEL,      //閒置狀態
    READY,     //遊戲準備狀態
    ANIMATION, //遠距發射進場動畫
    GAMING,    //遊戲中
    BOSSREADY,//BOSS關卡準備
    BOSSCOMMING, //BOSS來襲
    BOSSING,    //BOSS關卡遊戲中
    GAMEPAUSE, //遊戲暫停
    GAMEOVER    //遊戲結束
}

/// <summary>
/// 遊戲物件類型
/// </summary>
public enum EnemyObjType
{
    NORMAL, //一般怪物
    BOSS    //BOSS
}
/// <summary>
/// BOSS關卡狀態
/// </summary>
public enum BossModeStatue
{
    UNREADY,    //關卡未開啟
    READY,      //關卡等待開啟
    BOSSGAMGING//關卡進行中
}

/// <summary>
/// 設定音效狀態
/// </summary>
public enum SettingState
{
    OPENING,    //開啟ing
    OPENED,     //已開啟
    CLOSING,    //關閉ing
    CLOSED,     //關閉
}

/// <summary>
/// 結束遊戲類型
/// </summary>
public enum OverType
{
    NONE,       //尚未結束
    PAUSE,      //暫停
    OVER,       //結束
    CHEST       //寶箱
}

/// <summary>
/// 抖動遊戲物件類型
/// </summary>
public enum ShakeType
{
    CAMERA,     //相機
    BG,         //背景物件
    FRONTPLAT   //遊戲中前景物件
}

/// <summary>
/// FB事件類型
/// </summary>
public enum FBEventType
{
    GUIDE,      //引導
    LEVEL,      //關卡
    ACHEVEMENT, //成就
    PURCHASE,   //購買
}

/// <summary>
/// 進度資料
/// </summary>
public struct ProgressData {
    public float progress;  //進度條進度 (目前/總數)
    public int current;     //目前進度
    public int total;       //總數
}
/// <summary>
/// Maps one internal ad id to its Google Play and App Store identifiers.
/// </summary>
public struct LocalAdsList {
    public int id;          //廣告 ID
    public string gp;       //對應 GP 廣告編號
    public string appstore; //對應 Appstore 廣告編號
}
/// <summary>
/// 內購操作類型
/// </summary>
public enum IAPType {
    /// <summary>
    /// NONE is the default value, meaning no operation is in progress.
    /// </summary>
    NONE,
    PURCHASE,   //購買
    RESTORE     //恢復
}
/// <summary>
/// 遊戲模式 (DataCtrl.currentMode)
/// </summary>
public enum GameMode
{
    CLASSIC,    //關卡模式
    ENDLESS     //無盡模式
}
/// <summary>
/// 關卡區域類型 (StageList.type)
/// </summary>
public enum LevelAreaType
{
    ENEMY_NORMAL,   //普通關卡
    ENEMY_BOSS      //BOSS關卡
}
/// <summary>
/// Saved player values; the PlayerPrefs key is the enum name.
/// </summary>
public enum DataObject
{
    COINSAMOUNT,        //金幣
    STARSAMOUNT,        //星星
    BESTSCORE,          //關卡模式最高分
    BESTSCOREENDLESS,   //無盡模式最高分
    BROKENBALLS,        //擊碎球數
    CURRENTSTAGE,       //目前關卡
    CURRENTSCENE,       //目前場次
    CURRENTMODE,        //目前模式
    SELECTEDTANK,       //選擇的汽車
    FIRESPEEDLV,        //射速等級
    FIREPOWERLV,        //攻擊力等級
    COINSUPGRADELV,     //金幣獎勵等級
    OFFLINECOINSLV,     //離線獎勵等級
    DAILYREWARD,        //已簽到天數
    CONTINUOUSLOGINDAYS,//連續登入天數
    VIDEOADSAMOUNT,     //看廣告復活次數
    DOUBLEADSAMOUNT,    //看廣告雙倍次數
    SOUNDOFF,           //關閉音效
    NOADS,              //去廣告
    RESTORED,           //已恢復購買
    LOGINTIME,          //登入時間
    LASTLOGINTIME,      //上次登入日期
    LASTSIGNINTIME,     //上次簽到日期
    REGISTERDATE,       //註冊日期
    CARSTATES,          //汽車狀態
    SCENESTATES         //場次狀態
}
/// <summary>
/// 通用設定 (Data/commonData)
/// </summary>
public class CommonData
{
    public int fsMax;               //射速上限
    public int initFireSpeed;       //初始射速
    public string emitterMoveSpeed; //汽車每幀移動距離
    public string normalDpsRate;    //普通球數值上限(Dps倍數)
    public string coinsBaojiRate;   //金幣暴擊機率
    public string offlineCoinsBase; //每秒離線金幣
    public string reviveTime;       //復活倒數秒數
    public int bossStageInitCD;     //BOSS關卡初始CD
    public int carAttrTotal;        //汽車屬性上限
    public int endlessModeOpenLV;   //無盡模式開啟關卡
    public int matchModeOpenLV;     //對戰模式開啟關卡
}
/// <summary>
/// 多語系文字 (Localization/en)
/// </summary>
public class LocalizationData
{
    public string welcome;
    public string connecting;
    public string clickCollect;
    public string congratulations;
    public string collect;
    public string collected;
    public string doubleCoins;
    public string dailyReward;
    public string signDays;             //{0} 已簽到天數
    public string continuousSignDays;   //{0} 連續登入天數
    public string offlineReward;
    public string offlineTips;
    public string offlineTime;          //{0} 時 {1} 分 {2} 秒
    public string offline;
    public string speed;
    public string power;
    public string coins;
    public string level;
    public string up;
    public string levelUp;
    public string startShooting;
    public string warning;
    public string score;
    public string highestScore;
    public string living;
    public string tapContinue;
    public string continues;
    public string revive;
    public string nothanks;
    public string home;
    public string yourRank;
    public string modeLevel;
    public string modeEndless;
    public string modeMatch;
    public string endlessOpen;          //{0} 目前關卡 {1} 開啟關卡
    public string gift;
    public string restored;
    public string open;
    public string feedback;
    public string feedbackTips;
    public string survivability;
    public string coinsability;
    public string carDesc8;
    public string carDesc9;
    public string carDesc10;
    public string carDesc11;
    public string carDesc12;
    public string buff_ice;
    public string buff_mad;
    public string buff_double;
    public string buff_playerProtect;
    public string buff_protect;
    public string buff_move;
    public string buff_gravity;
    public string buff_limit;
    public string buff_big;
    public string buff_separate;
    public string buff_slow;
    public string[] sceneUnlockTypes;   //場次解鎖說明,依解鎖類型 {0} = parm1
    public string[] carUnlockTypes;     //汽車解鎖說明,依解鎖類型 {0} = parm1
}
