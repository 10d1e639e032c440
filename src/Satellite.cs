/*
 * Orbits a boss and absorbs hits: Init sets its life from the boss's and its start angle, Update
 * turns it only during an unfrozen boss fight, and EnemyBossHurt credits damage to the run and
 * hides it at zero life.
 */
using UnityEngine;

/// <summary>
/// A satellite circling the boss; bullets break it, and it kills the car it touches (its tag is
/// Satellite).
/// </summary>
public class Satellite : MonoBehaviour
{
    public Transform boss;
    public float radius = 0.3f;
    public float speed = 90f;
    // Its life as a part of the boss's.
    public float lifeRate = 0.2f;
    private float angle;
    private float life;

    public void Init(float bossLife, float startAngle)
    {
        // With lifeRate 0.2, a boss of 500 life gives 100.
        life = bossLife * lifeRate;
        angle = startAngle;
        Follow();
    }

    void Update()
    {
        if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.BOSSING
            && !GameObject.Find("BossObject").GetComponent<BossCtrl>().IsIce())
        {
            // At 90 degrees a second, one circle takes 4 seconds.
            angle += speed * Time.deltaTime;
        }
        // Positioning also runs while frozen, so it stays with a moving boss.
        Follow();
    }

    void Follow()
    {
        // Angle 0 puts it radius to the boss's right; 90 puts it above.
        transform.position = boss.position + new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0) * radius;
    }

    public void EnemyBossHurt(float hurt, Vector3 otherPos)
    {
        if (life <= 0 || GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.BOSSING)
        {
            return;
        }
        life -= hurt;
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetEnemyNumKilled(hurt);
        GameObject.Find("Canvas").GetComponent<UICtrl>().AddScore(hurt);
        ParticlePool.Instance.GetPooledObject(otherPos, 1, 0).SetActive(true);
        if (life <= 0)
        {
            AudioCtrl.Instance.PlaySfx(AudioType.BOOMM);
            ParticlePool.Instance.GetPooledObject(transform.position, 4, 0).SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
