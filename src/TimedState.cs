using UnityEngine;

/// <summary>
/// A timed ice, mad or double state of a boss ball or an endless prop: on while its end is ahead and
/// counted down on its buff icon. When it ends, ice lets the balls go and mad drops its particle unless
/// the car's own mad mode still runs.
/// </summary>
public class TimedState
{
    private readonly BuffType type;
    private float end = -1, duration;

    public TimedState(BuffType type)
    {
        this.type = type;
    }

    public bool IsOn()
    {
        return Time.time < end;
    }

    public void Begin(float time)
    {
        duration = time;
        end = Time.time + time;
        Icons().CreateBuff(type);
    }

    /// <summary>
    /// Counts the state down on its icon and ends it once its time is up.
    /// </summary>
    public void Update()
    {
        if (end < 0)
        {
            return;
        }
        Icons().UpdateBuff(type, 1 - (end - Time.time) / duration);
        if (Time.time >= end)
        {
            End();
        }
    }

    public void End()
    {
        if (end < 0)
        {
            return;
        }
        end = -1;
        Icons().UpdateBuff(type, 1);
        if (type == BuffType.ICE)
        {
            EnemysPool.Instance.releaseIce();
        }
        else if (type == BuffType.MAD && !GameObject.Find("Character").GetComponent<Emitter>().IsMadStatus())
        {
            ParticlePool.Instance.ReleaseMad();
        }
    }

    static BuffObject Icons()
    {
        return GameObject.Find("Canvas/StartObject/BuffObject").GetComponent<BuffObject>();
    }
}
