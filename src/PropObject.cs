using UnityEngine;

/// <summary>
/// Endless-mode props, on the PropPool object: drops the prop a prop ball gives and applies it once
/// the car touches it (0 ice, 1 bomb, 2 mad, 3 life, 4 double, 5 shield), with timed ones counted
/// down on their buff icons.
/// </summary>
public class PropObject : MonoBehaviour
{
    // End times of the ice, mad and double props; a prop is on while its end is ahead.
    private float iceEnd = -1, madEnd = -1, doubleEnd = -1;

    /// <summary>
    /// Picks a prop by the endless prop rates (the special rates inside the special-level window).
    /// </summary>
    public void CreateProp(Vector3 pos)
    {
        bool special = Time.time - DataCtrl.Instance.endlessLevelClearTime <= DataCtrl.Instance.endlessLevelClearTimeCount;
        float total = 0;
        foreach (EndlessProp prop in DataCtrl.Instance.endlessProps)
        {
            total += special ? prop.rateSpecial : prop.rate;
        }
        float pick = Random.Range(0f, total);
        int propId = 0;
        for (; propId < DataCtrl.Instance.endlessProps.Count - 1; propId++)
        {
            EndlessProp prop = DataCtrl.Instance.endlessProps[propId];
            pick -= special ? prop.rateSpecial : prop.rate;
            if (pick < 0)
            {
                break;
            }
        }
        GameObject obj = PropPool.Instance.GetPooledObject(propId);
        obj.GetComponent<Prop>().Init(propId, pos);
        obj.SetActive(true);
    }

    public void ApplyProp(int propId)
    {
        EndlessProp prop = DataCtrl.Instance.endlessProps[propId];
        AudioCtrl.Instance.PlaySfx(AudioType.COINPICK1);
        switch (propId)
        {
            case 0:
                iceEnd = Time.time + prop.parm1;
                EnemysPool.Instance.ice();
                ParticlePool.Instance.Ice();
                BuffObj().CreateBuff(BuffType.ICE);
                break;
            case 1:
                ParticlePool.Instance.Boom();
                EnemysPool.Instance.boomClear();
                break;
            case 2:
                madEnd = Time.time + prop.parm1;
                ParticlePool.Instance.Mad();
                BuffObj().CreateBuff(BuffType.MAD);
                break;
            case 3:
                GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshEndlessLife((int)prop.parm1);
                break;
            case 4:
                doubleEnd = Time.time + prop.parm1;
                ParticlePool.Instance.Double();
                BuffObj().CreateBuff(BuffType.DOUBLE);
                break;
            case 5:
                GameObject.Find("Character").GetComponent<Emitter>().SetSafeStatus(true, true);
                break;
        }
    }

    public bool IsMad()
    {
        return Time.time < madEnd;
    }

    public bool IsDouble()
    {
        return Time.time < doubleEnd;
    }

    BuffObject BuffObj()
    {
        return GameObject.Find("Canvas/StartObject/BuffObject").GetComponent<BuffObject>();
    }

    void Update()
    {
        UpdateProp(BuffType.ICE, ref iceEnd, DataCtrl.Instance.endlessProps[0].parm1);
        UpdateProp(BuffType.MAD, ref madEnd, DataCtrl.Instance.endlessProps[2].parm1);
        UpdateProp(BuffType.DOUBLE, ref doubleEnd, DataCtrl.Instance.endlessProps[4].parm1);
    }

    void UpdateProp(BuffType type, ref float end, float duration)
    {
        if (end < 0)
        {
            return;
        }
        BuffObj().UpdateBuff(type, 1 - (end - Time.time) / duration);
        if (Time.time < end)
        {
            return;
        }
        end = -1;
        if (type == BuffType.ICE)
        {
            EnemysPool.Instance.releaseIce();
        }
        else if (type == BuffType.MAD && !GameObject.Find("Character").GetComponent<Emitter>().IsMadStatus())
        {
            ParticlePool.Instance.ReleaseMad();
        }
    }
}
