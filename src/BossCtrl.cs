using UnityEngine;

/// <summary>
/// Runs a boss stage on the BossObject: the boss and its satellites, its attacks every cd seconds (boss
/// balls, and for an area skill a falling BossBullet aimed at the car), and the timed ice, mad and
/// double states its balls give.
/// </summary>
public class BossCtrl : MonoBehaviour
{
    public GameObject boss;
    public GameObject[] satellites;
    public GameObject bossBullet;

    private int bossId;
    private BossConfig config;
    private float nextAttack;
    private int attacks;
    // End times of the ice, mad and double states; a state is on while its end is ahead.
    private float iceEnd = -1, madEnd = -1, doubleEnd = -1;

    public void Init()
    {
        bossId = DataCtrl.Instance.stageLists[DataCtrl.Instance.currentStage].parm1;
        config = DataCtrl.Instance.bossConfigs[bossId - 1];
        attacks = 0;
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetBossMode(BossModeStatue.READY);
        float life = DataCtrl.Instance.GetDps() * config.param1;
        boss.SetActive(true);
        boss.GetComponent<Boss>().Init(life);
        for (int i = 0; i < satellites.Length; i++)
        {
            satellites[i].SetActive(i < config.param2);
            satellites[i].GetComponent<Satellite>().Init(life, i * 360f / satellites.Length);
        }
        bossBullet.SetActive(false);
    }

    public void StartBossing()
    {
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetBossMode(BossModeStatue.BOSSGAMGING);
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.BOSSING);
        nextAttack = Time.time + config.cd;
    }

    public int GetBossId()
    {
        return bossId;
    }

    public bool IsIce()
    {
        return Time.time < iceEnd;
    }

    public bool IsMad()
    {
        return Time.time < madEnd;
    }

    public bool IsDouble()
    {
        return Time.time < doubleEnd;
    }

    public void Ice()
    {
        iceEnd = Time.time + DataCtrl.Instance.bonusBalls[1].time;
        BuffObj().CreateBuff(BuffType.ICE);
    }

    public void Mad()
    {
        madEnd = Time.time + DataCtrl.Instance.bonusBalls[2].time;
        BuffObj().CreateBuff(BuffType.MAD);
    }

    public void Double()
    {
        doubleEnd = Time.time + DataCtrl.Instance.bonusBalls[3].time;
        BuffObj().CreateBuff(BuffType.DOUBLE);
    }

    BuffObject BuffObj()
    {
        return GameObject.Find("Canvas/StartObject/BuffObject").GetComponent<BuffObject>();
    }

    void Update()
    {
        UpdateState(BuffType.ICE, ref iceEnd, DataCtrl.Instance.bonusBalls[1].time);
        UpdateState(BuffType.MAD, ref madEnd, DataCtrl.Instance.bonusBalls[2].time);
        UpdateState(BuffType.DOUBLE, ref doubleEnd, DataCtrl.Instance.bonusBalls[3].time);

        if (bossBullet.activeSelf)
        {
            // The area skill's row gives the hazard's falling speed.
            bossBullet.transform.position -= new Vector3(0, DataCtrl.Instance.bossSkills[1].param1 * Time.deltaTime, 0);
            if (bossBullet.transform.position.y < UtilsCtrl.Instance.screenEdge.downBorder)
            {
                bossBullet.SetActive(false);
            }
        }

        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.BOSSING || IsIce() || !boss.activeSelf)
        {
            return;
        }
        if (Time.time >= nextAttack)
        {
            nextAttack = Time.time + config.cd;
            attacks++;
            // An area-skill boss drops a bullet on the car at every second attack.
            if (config.skillType == 1 && attacks % 2 == 0)
            {
                Vector3 car = GameObject.Find("Character").GetComponent<Emitter>().GetSelectedTank().transform.position;
                bossBullet.transform.position = new Vector3(car.x, boss.transform.position.y, car.z);
                bossBullet.SetActive(true);
            }
            else
            {
                ThrowBall();
            }
        }
    }

    /// <summary>
    /// Counts a state down on its buff icon and ends it once its time is up.
    /// </summary>
    void UpdateState(BuffType type, ref float end, float duration)
    {
        if (end < 0)
        {
            return;
        }
        BuffObj().UpdateBuff(type, 1 - (end - Time.time) / duration);
        if (Time.time >= end)
        {
            EndState(type, ref end);
        }
    }

    void EndState(BuffType type, ref float end)
    {
        end = -1;
        BuffObj().UpdateBuff(type, 1);
        if (type == BuffType.ICE)
        {
            EnemysPool.Instance.releaseIce();
        }
        else if (type == BuffType.MAD && !GameObject.Find("Character").GetComponent<Emitter>().IsMadStatus())
        {
            ParticlePool.Instance.ReleaseMad();
        }
    }

    /// <summary>
    /// A small boss ball: its kind (0 boom, 1 ice, 2 mad, 3 double) picked at random, its number from the
    /// kind's range times Dps.
    /// </summary>
    void ThrowBall()
    {
        EnemyData data = new EnemyData();
        data.isBossEnemy = true;
        data.enemyId = Random.Range(0, 4);
        BonusBalls ball = DataCtrl.Instance.bonusBalls[data.enemyId];
        data.num = Mathf.Max(1, Mathf.CeilToInt(DataCtrl.Instance.GetDps() * Random.Range(ball.lowRate, ball.highRate) * DynamicCtrl.Instance.GetBossEnemyNumRate()));
        data.initPos = boss.transform.position;
        data.hSpeed = new Vector3(Random.Range(-0.3f, 0.3f), 0.5f, 0);
        data.rSpeed = new Vector3(0, 0, 1);
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().Spawn(data);
    }

    /// <summary>
    /// After a revive: the hazard goes and every running state ends.
    /// </summary>
    public void ReleaseAllSkills()
    {
        bossBullet.SetActive(false);
        if (iceEnd >= 0) EndState(BuffType.ICE, ref iceEnd);
        if (madEnd >= 0) EndState(BuffType.MAD, ref madEnd);
        if (doubleEnd >= 0) EndState(BuffType.DOUBLE, ref doubleEnd);
    }

    public void OnBossBroken()
    {
        boss.SetActive(false);
        foreach (GameObject satellite in satellites)
        {
            satellite.SetActive(false);
        }
        ReleaseAllSkills();
        EnemysPool.Instance.clear();
        GameObject.Find("Canvas").GetComponent<UICtrl>().GotoNextStage();
    }
}
