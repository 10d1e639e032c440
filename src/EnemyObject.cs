using UnityEngine;

/// <summary>
/// The pooled parent of a ball: its Enemy (the numbered ball) and that ball's ElecEnemy charge.
/// </summary>
public class EnemyObject : MonoBehaviour
{
    public Enemy enemy;
    public ElecEnemy elec;

    public void Init(EnemyData data, float diameter)
    {
        enemy.transform.position = data.initPos;
        enemy.transform.localScale = new Vector3(diameter, diameter, diameter);
        enemy.numObj.SetActive(true);
        enemy.gameObject.tag = data.isElecEnemy ? "ElecEnemy" : "Enemy";
        enemy.GetComponent<Rigidbody>().useGravity = false;
        enemy.GetComponent<Rigidbody>().WakeUp();
        enemy.Init(data);
        elec.Init(data.num);
    }

    /// <summary>
    /// A ball still drifting in from the side, before it starts to fall, cannot be hurt.
    /// </summary>
    public bool IsShield()
    {
        return !enemy.GetComponent<Rigidbody>().useGravity;
    }

    public void Remove()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        // The charge is a sibling of the ball, so it keeps its own size, and follows it.
        elec.transform.position = enemy.transform.position;
    }

    public void ShowElec()
    {
        elec.ShowElec();
    }
}
