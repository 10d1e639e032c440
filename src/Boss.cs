/*
 * Keeps the boss's life and position: Init restores the home spot and full life and pushes both to
 * the life bar, Update sways it sideways only while the status is BOSSING and BossCtrl's ice is
 * off, and EnemyBossHurt turns each hit into lost life, score, sound and a particle. When life
 * reaches zero it hands over to BossCtrl.OnBossBroken.
 */
using UnityEngine;

/// <summary>
/// The boss: sways at the top while the fight runs; bullets and charges take its life.
/// </summary>
public class Boss : MonoBehaviour
{
    public float swayWidth = 0.25f;
    private float life, totalLife;
    private float swayTime;
    private Vector3 homePos;
    private bool hasHome;

    public void Init(float total)
    {
        // The first Init records the scene position as home, so later Inits snap back there even
        // if the boss was mid-sway.
        if (!hasHome)
        {
            hasHome = true;
            homePos = transform.position;
        }
        transform.position = homePos;
        totalLife = life = total;
        swayTime = 0;
        GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshLife(life, totalLife);
    }

    void Update()
    {
        BossCtrl ctrl = GameObject.Find("BossObject").GetComponent<BossCtrl>();
        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.BOSSING || ctrl.IsIce())
        {
            return;
        }
        swayTime += Time.deltaTime;
        // The offset is sin(swayTime) times swayWidth: at swayTime 1.57 with width 0.25 the boss
        // sits about 0.25 right of home, swinging between -0.25 and 0.25.
        transform.position = homePos + new Vector3(Mathf.Sin(swayTime) * swayWidth, 0, 0);
    }

    /// <summary>
    /// Only a running fight hurts the boss: more while mad, and its score counts twice while double.
    /// </summary>
    public void EnemyBossHurt(float hurt, Vector3 otherPos)
    {
        BossCtrl ctrl = GameObject.Find("BossObject").GetComponent<BossCtrl>();
        // A life already at zero ends the call, so hits after the break add no score and do not
        // call OnBossBroken a second time.
        if (life <= 0 || GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.BOSSING)
        {
            return;
        }
        if (ctrl.IsMad())
        {
            hurt *= DataCtrl.Instance.bonusBalls[2].param1;
        }
        life -= hurt;
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetEnemyNumKilled(hurt);
        GameObject.Find("Canvas").GetComponent<UICtrl>().AddScore(ctrl.IsDouble() ? hurt * 2 : hurt);
        AudioCtrl.Instance.PlaySfx(AudioType.IMPACKSTONE);
        ParticlePool.Instance.GetPooledObject(otherPos, 1, 2).SetActive(true);
        if (life <= 0)
        {
            life = 0;
            GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshLife(life, totalLife);
            AudioCtrl.Instance.PlaySfx(AudioType.BOOMXL);
            ShakeCtrl.Instance.Shake(ShakeType.CAMERA, new Vector3(-0.2f, 0.2f, 0), 10);
            ParticlePool.Instance.GetPooledObject(transform.position, 4, 2).SetActive(true);
            ctrl.OnBossBroken();
            return;
        }
        GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshLife(life, totalLife);
    }
}
