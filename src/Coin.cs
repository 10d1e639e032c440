using UnityEngine;

/// <summary>
/// A dropped coin: falls, lands on the ground and waits for the car to pick it up.
/// </summary>
public class Coin : MonoBehaviour
{
    private int coins;
    private bool collected;

    public void Init(CoinData data)
    {
        coins = data.coin;
        collected = false;
        transform.position = data.initPos;
        GetComponent<Rigidbody>().velocity = data.hSpeed;
        GetComponent<Rigidbody>().angularVelocity = data.rSpeed;
    }

    public int GetCoins()
    {
        return coins;
    }

    public bool GetCollected()
    {
        return collected;
    }

    public void SetCollected(bool isCollected)
    {
        collected = isCollected;
        // A collected coin flies to the counter by tween, no longer by physics.
        GetComponent<Rigidbody>().isKinematic = isCollected;
    }

    void OnEnable()
    {
        GetComponent<Rigidbody>().isKinematic = false;
    }
}
