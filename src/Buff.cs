/*
 * Holds the data for one status effect. Each Set method writes type and only the fields that type
 * uses, so other fields keep their earlier values.
 */
using UnityEngine;

public class Buff : MonoBehaviour
{
    public enum Type
    {
        buff,       //버프
        debuff,     //디버프
        barrier,    //배리어
        dot_dmg,    //도트뎀
        immune,     //면역
        stun,       //스턴
    }
    public Type type;

    /// <summary>
    /// Names the stat that a buff or debuff changes; barrier, dot, immune and stun leave it unset.
    /// </summary>
    public enum TypeDetail
    {
        max_hp,     
        ad,
        p_def,
        atk_spd,       
        crit_prob,  
        crit_dmg    
    }
    public TypeDetail typeDetail;

    /// <summary>
    /// Says what an immune effect blocks; it starts at dmg, so it is only meaningful after
    /// SetImmune.
    /// </summary>
    public enum ImmuneType
    {
        dmg = 0,
        p_dmg,
        m_dmg,
        heal,
        buff,
        debuff,
        dot_dmg,
        cc,
        push,
        stun,
    }
    public ImmuneType immuneType = ImmuneType.dmg;

    /// <summary>
    /// The amount applied; barrier and dot_dmg use it without valuePercent.
    /// </summary>
    public float value;
    public float valuePercent;
    public float durationTime;
    /// <summary>
    /// Set only by SetDotDmg, along with value and durationTime.
    /// </summary>
    public int dotCount;

    /// <summary>
    /// The effect's name, stored as a string; durationFxObj holds a GameObject field beside it.
    /// </summary>
    public string durationFx;
    public GameObject durationFxObj;

    //타입이랑 버프타입 설정, 정보들 입력
    public void SetBuff(TypeDetail typeDetail, float value, float valuePercent, float durationTime, string durationFx)
    {
        this.type = Type.buff;
        this.typeDetail = typeDetail;
        this.value = value;
        this.valuePercent = valuePercent;
        this.durationTime = durationTime;
        this.durationFx = durationFx;
    }

    /// <summary>
    /// Takes the same arguments as SetBuff; only the Type written differs.
    /// </summary>
    public void SetDebuff(TypeDetail typeDetail, float value, float valuePercent, float durationTime, string durationFx)
    {
        this.type = Type.debuff;
        this.typeDetail = typeDetail;
        this.value = value;
        this.valuePercent = valuePercent;
        this.durationTime = durationTime;
        this.durationFx = durationFx;
    }

    public void SetBarrier(float value, float durationTime, string durationFx)
    {
        this.type = Type.barrier;
        this.value = value;
        this.durationTime = durationTime;
        this.durationFx = durationFx;
    }

    public void SetDotDmg(float value, float durationTime, int dotCount, string durationFx)
    {
        this.type = Type.dot_dmg;
        this.value = value;
        this.durationTime = durationTime;
        this.dotCount = dotCount;
        this.durationFx = durationFx;
    }

    public void SetImmune(ImmuneType immuneType, float durationTime, string durationFx)
    {
        this.type = Type.immune;
        this.immuneType = immuneType;
        this.durationTime = durationTime;
        this.durationFx = durationFx;
    }

    /// <summary>
    /// Sets only the duration and effect name; value and typeDetail keep whatever they held before.
    /// </summary>
    public void SetStun(float durationTime, string durationFx)
    {
        this.type = Type.stun;
        this.durationTime = durationTime;
        this.durationFx = durationFx;
    }
}
