using UnityEngine;

/// <summary>
/// Endless-mode props, on the PropPool object: drops the prop a prop ball gives and applies it once
/// the car touches it (0 ice, 1 bomb, 2 mad, 3 life, 4 double, 5 shield), with timed ones counted
/// down on their buff icons.
/// </summary>
public class PropObject : MonoBehaviour
{
    private TimedState ice = new TimedState(BuffType.ICE), mad = new TimedState(BuffType.MAD), doubled = new TimedState(BuffType.DOUBLE);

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
                EnemysPool.Instance.ice();
                ParticlePool.Instance.Ice();
                ice.Begin(prop.parm1);
                break;
            case 1:
                ParticlePool.Instance.Boom();
                EnemysPool.Instance.boomClear();
                break;
            case 2:
                ParticlePool.Instance.Mad();
                mad.Begin(prop.parm1);
                break;
            case 3:
                GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshEndlessLife((int)prop.parm1);
                break;
            case 4:
                ParticlePool.Instance.Double();
                doubled.Begin(prop.parm1);
                break;
            case 5:
                GameObject.Find("Character").GetComponent<Emitter>().SetSafeStatus(true, true);
                break;
        }
    }

    public bool IsMad()
    {
        return mad.IsOn();
    }

    public bool IsDouble()
    {
        return doubled.IsOn();
    }

    void Update()
    {
        ice.Update();
        mad.Update();
        doubled.Update();
    }
}
