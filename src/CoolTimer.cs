/*
 * Cooldown timers keep an absolute trigger time and compare it with a clock the subclass supplies.
 * RealCoolTimer uses real seconds, unaffected by timeScale, and GameCoolTimer uses scaled game
 * time. With coolTime 5 started at 10, RemainingTime reads 3 at 12 and 0 from 15 on.
 */
using UnityEngine;

public abstract class CoolTimer
{
    public float triggerTime { get; private set; }
    public float coolTime { get; protected set; }
    public float RemainingTime { get { return Mathf.Max(0, triggerTime - GetCurrentTime()); } }
    public bool IsCompleted { get { return triggerTime <= GetCurrentTime(); } }

    protected abstract float GetCurrentTime();

    public CoolTimer() { }

    public CoolTimer(float _triggerTime) { Set(_triggerTime); }

    public void StartCoolTime() { Set(GetCurrentTime() + coolTime); }

    public void Set(float trigger)
    {
        triggerTime = trigger;
    }

    public void AddTime(float time)
    {
        triggerTime = triggerTime + time;
    }
}

public class RealCoolTimer : CoolTimer
{
    public RealCoolTimer() { }
    protected override float GetCurrentTime()
    {
        return Time.realtimeSinceStartup;
    }
}

public class GameCoolTimer : CoolTimer
{
    public GameCoolTimer() { }
    protected override float GetCurrentTime()
    {
        return Time.time;
    }
}
