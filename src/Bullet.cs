/*
 * Moves a pooled shot straight up at speed units per second and hides it just above the screen
 * top, which frees it for its pool. On trigger it reads the collider's tag, passes the current
 * hurt to that object's Enemy, Boss or Satellite script, then deactivates itself; any other tag is
 * ignored and the shot flies on.
 */
using UnityEngine;

/// <summary>
/// A shot: flies up from the muzzle and hurts the first ball, boss or satellite it touches.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float speed = 3f;
    // Tank 12's mad bullets hit harder by its parm3.
    public bool isMad;
    private Vector3 baseScale;
    private bool hasBaseScale;

    public void Init(float x, Vector3 muzzle, float size)
    {
        if (!hasBaseScale)
        {
            hasBaseScale = true;
            // The prefab scale is captured once, so size multiplies the original scale and not the
            // last shot's.
            baseScale = transform.localScale;
        }
        transform.position = new Vector3(x, muzzle.y, muzzle.z);
        transform.localScale = baseScale * size;
    }

    float GetHurt()
    {
        // Hurt comes from the power row at the current level; for a mad shot with power 10 and
        // parm3 2 it is 20.
        float hurt = DataCtrl.Instance.firePowers[DataCtrl.Instance.firePowerLv].power;
        if (isMad)
        {
            hurt *= DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm3;
        }
        return hurt;
    }

    void Update()
    {
        transform.position += new Vector3(0, speed * Time.deltaTime, 0);
        if (transform.position.y > UtilsCtrl.Instance.screenEdge.topBorder + 0.1f)
        {
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy" || other.tag == "ElecEnemy")
        {
            other.gameObject.GetComponent<Enemy>().EnemyHurt(GetHurt(), transform.position);
        }
        else if (other.tag == "Boss")
        {
            other.gameObject.GetComponent<Boss>().EnemyBossHurt(GetHurt(), transform.position);
        }
        else if (other.tag == "Satellite")
        {
            other.gameObject.GetComponent<Satellite>().EnemyBossHurt(GetHurt(), transform.position);
        }
        else
        {
            return;
        }
        gameObject.SetActive(false);
    }
}
