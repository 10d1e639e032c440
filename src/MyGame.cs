using UnityEngine;

/// <summary>
/// Runs a play session on the ScriptsMgr object: game status and boss mode, touch input, and the balls
/// and coins of each stage.
/// </summary>
public class MyGame : MonoBehaviour
{
    public GameObject startObj;
    // Balls that open a stage, and the ball diameters of sizes 0 to 2.
    public int openEnemies = 2;
    public float[] enemySizes = { 0.12f, 0.18f, 0.24f };

    private GameStatus status = GameStatus.IDEL;
    private BossModeStatue bossMode = BossModeStatue.UNREADY;
    private float enemyInterval;
    private float nextEnemyTime;
    private float enemyNumKilled;
    private int enemyKilled;
    private int enemySide = 1;

    void Awake()
    {
        // A session starts in normal time, also when the pause menu restarts it.
        Time.timeScale = 1f;
    }

    public GameStatus GetStatus()
    {
        return status;
    }

    public void setStatus(GameStatus gameStatus)
    {
        // Play starts when the start screen's animation moves from READY to GAMING.
        if (gameStatus == GameStatus.GAMING && status == GameStatus.READY)
        {
            GameObject.Find("Character").GetComponent<Emitter>().SetBullets();
            if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
            {
                // Each endless run begins at the first endless stage.
                DataCtrl.Instance.currentEndlessStage = 0;
                SetEnemyInterval();
                UtilsCtrl.Instance.InitEnemySize();
                nextEnemyTime = Time.time;
            }
        }
        status = gameStatus;
    }

    public BossModeStatue GetBossMode()
    {
        return bossMode;
    }

    public void SetBossMode(BossModeStatue mode)
    {
        bossMode = mode;
    }

    public bool IsCanbeClickUI()
    {
        return status == GameStatus.IDEL;
    }

    public void SetEnemyInterval()
    {
        enemyInterval = DataCtrl.Instance.endlessStages[DataCtrl.Instance.currentEndlessStage].enemyInterval;
    }

    /// <summary>
    /// A finger on the game area starts a run from the idle start screen.
    /// </summary>
    public void StartGame()
    {
        if (status != GameStatus.IDEL)
        {
            return;
        }
        status = GameStatus.ANIMATION;
        startObj.GetComponent<StartAminEvent>().AnimOut();
    }

    void Update()
    {
        bool playing = status == GameStatus.GAMING || status == GameStatus.BOSSREADY || status == GameStatus.BOSSCOMMING || status == GameStatus.BOSSING;
        Emitter emitter = GameObject.Find("Character").GetComponent<Emitter>();
        if (Input.GetMouseButton(0) && UtilsCtrl.Instance.IsPointerOverUIObject() == TouchedType.GAME)
        {
            if (status == GameStatus.IDEL)
            {
                StartGame();
            }
            else if (playing)
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Mathf.Abs(Camera.main.transform.position.z)));
                emitter.Move(true, pos.x);
            }
        }
        if (Input.GetMouseButtonUp(0) || !playing)
        {
            emitter.Move(false, 0);
        }

        if (status != GameStatus.GAMING)
        {
            return;
        }
        if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
        {
            if (Time.time >= nextEnemyTime)
            {
                nextEnemyTime = Time.time + enemyInterval;
                createEnemy(0, Vector3.zero);
            }
        }
        else if (bossMode == BossModeStatue.UNREADY && EnemysPool.Instance.ActiveCount() == 0
            && !GameObject.Find("Canvas").GetComponent<UICtrl>().IsReachLvAmount())
        {
            // An empty field in a stage that still has balls to come: at a stage's start, or after
            // a revive cleared it.
            for (int i = 0; i < openEnemies; i++)
            {
                createEnemy(0, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Spawns one ball of the current stage drifting in from a side, unless the stage total is reached.
    /// </summary>
    public void createEnemy(int type, Vector3 pos)
    {
        UICtrl ui = GameObject.Find("Canvas").GetComponent<UICtrl>();
        if (ui.IsReachLvAmount())
        {
            return;
        }
        EnemyData data = new EnemyData();
        float num;
        if (DataCtrl.Instance.currentMode == (int)GameMode.ENDLESS)
        {
            EndlessStage stage = DataCtrl.Instance.endlessStages[DataCtrl.Instance.currentEndlessStage];
            data.size = PickSize(UtilsCtrl.Instance.enemySizeRates);
            num = DataCtrl.Instance.GetDps() * stage.dpsRate;
            data.isBounce = Random.Range(0f, 1f) < stage.bounceBallRate;
            data.isPropEnemy = Random.Range(0f, 1f) < DynamicCtrl.Instance.GetEndlessPropRate();
        }
        else
        {
            StageList stage = DataCtrl.Instance.stageLists[DataCtrl.Instance.currentStage];
            data.size = Random.Range(0, Mathf.Min(stage.degree + 2, 3));
            float hardRate = DynamicCtrl.Instance.GetHardRate();
            num = DataCtrl.Instance.GetDps() * (1 + 0.5f * stage.degree) * (1 + hardRate) * DataCtrl.Instance.dynamicRate * DynamicCtrl.Instance.GetNomalEnemyNumRate();
        }
        data.num = Mathf.Max(1, Mathf.CeilToInt(num * (data.size + 1) * Random.Range(0.8f, 1.2f)));
        if (data.isBounce)
        {
            data.bounceTimes = DataCtrl.Instance.bounceBalls[data.size].times;
        }
        data.isElecEnemy = !data.isPropEnemy && Random.Range(0f, 1f) < DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm6;

        // Balls come in turn from either side, just inside the edge near the top.
        ScreenEdge edge = UtilsCtrl.Instance.screenEdge;
        enemySide = -enemySide;
        float radius = enemySizes[data.size] / 2;
        float x = enemySide > 0 ? edge.leftBorder - radius : edge.rightBorder + radius;
        data.initPos = new Vector3(x, edge.topBorder - 0.2f - radius, edge.gamePosZ);
        data.hSpeed = new Vector3(-enemySide * Random.Range(0.25f, 0.4f), 0, 0);
        data.rSpeed = new Vector3(0, 0, Random.Range(-2f, 2f));
        data.moveDis = Random.Range(0.15f, 0.4f);
        Spawn(data);
        ui.setEnemySmallAmount(data.size);
    }

    public GameObject Spawn(EnemyData data)
    {
        GameObject obj = EnemysPool.Instance.GetPooledObject();
        obj.SetActive(true);
        obj.GetComponent<EnemyObject>().Init(data, enemySizes[data.size]);
        return obj;
    }

    static int PickSize(float[] rates)
    {
        float pick = Random.Range(0f, rates[0] + rates[1] + rates[2]);
        if (pick < rates[0]) return 0;
        return pick < rates[0] + rates[1] ? 1 : 2;
    }

    /// <summary>
    /// A broken ball becomes two balls one size smaller, moving apart, which share its number.
    /// </summary>
    public void splitEnemy(Vector3 pos, float num, int size, bool isBossEnemy, bool isBounce)
    {
        for (int i = -1; i <= 1; i += 2)
        {
            EnemyData data = new EnemyData();
            data.size = size - 1;
            data.num = Mathf.CeilToInt(num / 2);
            data.isBossEnemy = isBossEnemy;
            data.isBounce = isBounce;
            if (isBounce)
            {
                data.bounceTimes = DataCtrl.Instance.bounceBalls[data.size].times;
            }
            data.initPos = pos + new Vector3(i * enemySizes[data.size] / 2, 0, 0);
            data.hSpeed = new Vector3(i * 0.3f, 1.2f, 0);
            data.rSpeed = new Vector3(0, 0, i * 2f);
            Spawn(data);
        }
    }

    /// <summary>
    /// Coins worth the ball's number times the coins bonus fall where it broke; an extra drop is worth
    /// twice as much in more coins. A prop ball also drops a prop.
    /// </summary>
    public void createCoins(float num, Vector3 pos, bool extra, bool isPropEnemy)
    {
        int value = Mathf.CeilToInt(num * DataCtrl.Instance.coinsUpgrades[DataCtrl.Instance.coinsUpgradeLv].bonus * (extra ? 2 : 1));
        int count = extra ? 5 : 3;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = CoinsPool.Instance.GetPooledObject();
            CoinData data;
            data.coin = value / count + (i < value % count ? 1 : 0);
            data.initPos = pos;
            data.hSpeed = new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(0.5f, 1f), 0);
            data.rSpeed = Vector3.zero;
            obj.GetComponent<Coin>().Init(data);
            obj.SetActive(true);
        }
        if (isPropEnemy)
        {
            GameObject.Find("PropPool").GetComponent<PropObject>().CreateProp(pos);
        }
    }

    /// <summary>
    /// Damage dealt and balls broken in this run, which the match ranking uses.
    /// </summary>
    public void SetEnemyNumKilled(float hurt)
    {
        enemyNumKilled += hurt;
    }

    public void SetEnemyKilled(bool isBoss, int size)
    {
        enemyKilled++;
    }

    public float GetEnemyNumKilled()
    {
        return enemyNumKilled;
    }

    public int GetEnemyKilled()
    {
        return enemyKilled;
    }
}
