using UnityEngine;

/// <summary>
/// A dropped prop: falls and lands; the car's touch applies it once.
/// </summary>
public class Prop : MonoBehaviour
{
    private int propId;
    private bool used;

    public void Init(int id, Vector3 pos)
    {
        propId = id;
        used = false;
        transform.position = pos;
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0.5f, 0);
    }

    public void DoProp()
    {
        if (used)
        {
            return;
        }
        used = true;
        GameObject.Find("PropPool").GetComponent<PropObject>().ApplyProp(propId);
        gameObject.SetActive(false);
    }
}
