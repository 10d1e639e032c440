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
    private TimedState ice = new TimedState(BuffType.ICE), mad = new TimedState(BuffType.MAD), doubled = new TimedState(BuffType.DOUBLE);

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
        return ice.IsOn();
    }

    public bool IsMad()
    {
        return mad.IsOn();
    }

    public bool IsDouble()
    {
        return doubled.IsOn();
    }

    public void Ice()
    {
        ice.Begin(DataCtrl.Instance.bonusBalls[1].time);
    }

    public void Mad()
    {
        mad.Begin(DataCtrl.Instance.bonusBalls[2].time);
    }

    public void Double()
    {
        doubled.Begin(DataCtrl.Instance.bonusBalls[3].time);
    }

    void Update()
    {
        ice.Update();
        mad.Update();
        doubled.Update();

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
        ice.End();
        mad.End();
        doubled.End();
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
