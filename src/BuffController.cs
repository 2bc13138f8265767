/*
 * Applies timed effects to one character and undoes them when they expire. TakeBuff starts a
 * coroutine for each effect that adds it, notifies Stat, waits durationTime, removes it and
 * notifies Stat again. Buffs and debuffs are never adjusted incrementally: every add or remove
 * rebuilds the stats from base values captured in Start. Barriers, damage over time, immunities
 * and stuns each write their own Stat fields or start their own coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SkillController))]
public class BuffController : MonoBehaviour {
    SkillController skillController;
    Stat stat;
    CharacterFsm fsm;

    /// <summary>
    /// Base stats captured once in Start. CalcBuffs always restarts from these, so any direct
    /// change to the matching Stat fields made after Start is overwritten the next time a buff or
    /// debuff is added or removed.
    /// </summary>
    private float basicMaxHp;
    private float basicAd;
    private float basicPDef;
    private float basicAtkSpd;
    private float basicCritProb;
    private float basicCritDmg;

    private float changedMaxHp;
    private float changedAd;
    private float changedPDef;
    private float changedAtkSpd;
    private float changedCritProb;
    private float changedCritDmg;
    
    public List<int> buffsId = new List<int>();
    
    public List<Buff> buffs = new List<Buff>();
    /// <summary>
    /// Live barriers in the order they were added. RemoveBarrier uses this order to decide how much
    /// of the absorbed damage each barrier paid for.
    /// </summary>
    public List<Buff> barriers = new List<Buff>();
    public List<Buff> dotDmgs = new List<Buff>();
    /// <summary>
    /// Active immunities. CalcImmunes re-applies all of them after one expires, so overlapping
    /// immunities keep their flags.
    /// </summary>
    public List<Buff> immunes = new List<Buff>();
    public List<Buff> stuns = new List<Buff>();
    
    private Dictionary<string, GameObject> durationFxs = new Dictionary<string, GameObject>();

    // Start is called before the first frame update
    void Start() {
        // Components are looked up here, so TakeBuff must not run before this Start: until then
        // stat is null and AddBuff would fail on its immunity checks.
        skillController = GetComponent<SkillController>();
        stat = GetComponent<Stat>();
        fsm = GetComponent<CharacterFsm>();
        SetBasicStat();
    }

    void SetBasicStat() {
        basicMaxHp = stat.maxHp;
        basicAd = stat.ad;
        basicPDef = stat.p_def;
        basicAtkSpd = stat.atkSpd;
        basicCritProb = stat.crit_prob;
        basicCritDmg = stat.crit_dmg;
    }

    /// <summary>
    /// Buffs, debuffs, damage over time and stuns are dropped silently when the matching immunity
    /// flag is set. Barriers and immunities are always accepted. A blocked effect still shows its
    /// duration effect and still goes through RemoveBuff when its time is up.
    /// </summary>
    void AddBuff(Buff buff) {
        switch(buff.type) {
            case Buff.Type.buff:
                if(!stat.immuneBuff) {
                    buffs.Add(buff);
                    CalcBuffs();
                }
                break;
            case Buff.Type.debuff:
                if(!stat.immuneDebuff) {
                    buffs.Add(buff);
                    CalcBuffs();
                }
                break;
            case Buff.Type.barrier:
                barriers.Add(buff);
                AddBarrier(buff);
                break;
            case Buff.Type.dot_dmg:
                if(!stat.immuneDotDmg) {
                    dotDmgs.Add(buff);
                    StartCoroutine(ApplyDot(buff));
                }
                break;
            case Buff.Type.immune:
                immunes.Add(buff);
                ApplyImmune(buff);
                break;
            case Buff.Type.stun:
                if(!stat.immuneStun) {
                    // Stuns are not kept in a list; the state machine's Stun coroutine runs for
                    // the duration on its own.
                    ApplyStun(buff);
                }
                break;
        }
        // Runs for every type, including effects blocked above. The spawned object is stored on
        // the buff so RemoveBuff can destroy it.
        buff.durationFxObj = LoadFxData.instance.ShowDurationFx(buff.durationFx, gameObject);
    }

    /// <summary>
    /// Mirrors AddBuff for each type, then destroys both the effect object and the buff itself, so
    /// a buff instance cannot be reused after it expires.
    /// </summary>
    void RemoveBuff(Buff buff) {
        switch(buff.type) {
            case Buff.Type.buff:
                buffs.Remove(buff);
                CalcBuffs();
                break;
            case Buff.Type.debuff:
                buffs.Remove(buff);
                CalcBuffs();
                break;
            case Buff.Type.barrier:
                RemoveBarrier(buff);
                break;
            case Buff.Type.dot_dmg:
                dotDmgs.Remove(buff);
                break;
            case Buff.Type.immune:
                immunes.Remove(buff);
                // RemoveImmune clears every flag this immunity covers, even if another active
                // immunity covers the same flag. CalcImmunes then sets the flags again from the
                // remaining list. Example: a cc and a stun immunity are active and the stun one
                // expires; immuneStun is cleared, then re-applying cc sets it again.
                RemoveImmune(buff);
                CalcImmunes();
                break;
            case Buff.Type.stun:
                break;
        }
        Destroy(buff.durationFxObj);
        Destroy(buff);
    }

    // 버프 받기
    public void TakeBuff(Buff buff) {
        StartCoroutine(RunBuff(buff));
    }

    // Add / Remove
    IEnumerator RunBuff(Buff buff) {
        // Add Buff
        AddBuff(buff);

        // Stat Change (UI)
        stat.CallStatChange();

        // Wait
        yield return new WaitForSeconds(buff.durationTime);

        // Remove
        RemoveBuff(buff);

        // Stat Change (UI)
        stat.CallStatChange();

    }

    // stat 재계산
    void CalcBuffs() {
        // Starts from the base snapshot and applies entries in list order. Percent parts scale the
        // running total, so order matters. Example: ad 100 with a buff of +10 and 10% gives
        // 100+10+10=120; a later 20% debuff gives 120-24=96.
        changedMaxHp = basicMaxHp;
        changedAd = basicAd;
        changedPDef = basicPDef;
        changedAtkSpd = basicAtkSpd;
        changedCritProb = basicCritProb;
        changedCritDmg = basicCritDmg;
        for(int i = 0; i < buffs.Count; i++) {
            switch (buffs[i].type) {
                case Buff.Type.buff:
                    ApplyBuff(buffs[i]);
                    break;
                case Buff.Type.debuff:
                    ApplyDebuff(buffs[i]);
                    break;
            }
        }
        // Raw totals are written first and then clamped: max hp and attack damage at least 1,
        // physical defence 0 to 100, attack speed 0.1 to 5, crit chance 0 to 100, crit damage at
        // least 0.
        stat.maxHp = changedMaxHp;
        stat.ad = changedAd;
        stat.p_def = changedPDef;
        stat.atkSpd = changedAtkSpd;
        stat.crit_prob = changedCritProb;
        stat.crit_dmg = changedCritDmg;

        // 오버되면 처리
        if(changedMaxHp < 1) 
            stat.maxHp = 1;
        if(changedAd < 1)
            stat.ad = 1;
        if(changedPDef < 0)
            stat.p_def = 0;
        if(changedPDef > 100)
            stat.p_def = 100;
        if(changedAtkSpd < 0.1f)
            stat.atkSpd = 0.1f;
        if(changedAtkSpd >= 5)
            stat.atkSpd = 5;
        if(stat.crit_prob < 0)
            stat.crit_prob = 0;
        if(stat.crit_prob > 100) 
            stat.crit_prob = 100;
        if(stat.crit_dmg < 0) 
            stat.crit_dmg = 0;
    }

    // 보호막
    void AddBarrier(Buff buff) {
        // All barriers share the single stat.barrier pool. RemoveBarrier treats any gap between
        // this pool and the sum of barrier values as damage already absorbed.
        stat.barrier += buff.value;
    }
    /// <summary>
    /// Works out how much of the expiring barrier is left. The absorbed amount (sum of values minus
    /// pool) is charged to earlier barriers in the list first, and what remains of this one is
    /// taken from the pool. Example: barriers 50 then 30 with pool 20 means 60 was absorbed.
    /// Removing the 30 one charges 50 to the first, leaving 10 for it, so 20 is removed and the
    /// pool ends at 0.
    /// </summary>
    void RemoveBarrier(Buff buff) {
        int removedBarrierIndex = 0;
        float barrierSum = 0f;
        float remainingBarrier = 0f;
        for(int i = 0; i < barriers.Count; i++) {
            barrierSum += barriers[i].value;
            if(barriers[i] == buff) 
                removedBarrierIndex = i;
        }
        float subBarrier = barrierSum - stat.barrier;
        for(int i = 0; i < barriers.Count; i++) {
            if(i != removedBarrierIndex) {
                subBarrier -= barriers[i].value;
                if(subBarrier < 0) subBarrier = 0;
            }
            else {
                remainingBarrier = barriers[i].value - subBarrier;
                if(remainingBarrier < 0) remainingBarrier = 0;
            }
        }
        stat.barrier -= remainingBarrier;
        barriers.Remove(buff);
    }

    // 버프, 디버프
    void ApplyBuff(Buff buff) {
        switch(buff.typeDetail) {
            case Buff.TypeDetail.max_hp:
                changedMaxHp = changedMaxHp + buff.value + changedMaxHp * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.ad:
                changedAd = changedAd + buff.value + changedAd * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.p_def:
                changedPDef = changedPDef + buff.value + changedPDef * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.atk_spd:
                changedAtkSpd = changedAtkSpd + buff.value + changedAtkSpd * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.crit_prob:
                changedCritProb = changedCritProb + buff.value + changedCritProb * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.crit_dmg:
                changedCritDmg = changedCritDmg + buff.value + changedCritDmg * buff.valuePercent / 100;
                break;
        }
    }
    /// <summary>
    /// Same formula as ApplyBuff with both parts subtracted, so a total can drop below zero before
    /// CalcBuffs clamps it.
    /// </summary>
    void ApplyDebuff(Buff buff) {
        switch(buff.typeDetail) {
            case Buff.TypeDetail.max_hp:
                changedMaxHp = changedMaxHp - buff.value - changedMaxHp * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.ad:
                changedAd = changedAd - buff.value - changedAd * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.p_def:
                changedPDef = changedPDef - buff.value - changedPDef * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.atk_spd:
                changedAtkSpd = changedAtkSpd - buff.value - changedAtkSpd * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.crit_prob:
                changedCritProb = changedCritProb - buff.value - changedCritProb * buff.valuePercent / 100;
                break;
            case Buff.TypeDetail.crit_dmg:
                changedCritDmg = changedCritDmg - buff.value - changedCritDmg * buff.valuePercent / 100;
                break;
        }
    }

    // 도트뎀
    IEnumerator ApplyDot(Buff buff) {
        // Ticks are spread evenly: durationTime 3 with dotCount 6 ticks every 0.5 seconds. The
        // loop ends once RemoveBuff takes this buff out of dotDmgs, checked before each wait.
        float durationTime = buff.durationTime;
        int dotCount = buff.dotCount;
        float dotInterval = durationTime / dotCount;
        while(true) {
            bool checkInDotDmgs = false;
            for(int i = 0; i < dotDmgs.Count; i++) {
                if(dotDmgs[i] == buff) {
                    checkInDotDmgs = true;
                }
            }
            if(checkInDotDmgs) {
                yield return new WaitForSeconds(dotInterval);
                // With int arguments Random.Range returns an integer from 0 to 99, so crit_prob 25
                // crits on 25 of the 100 values. Crit numbers come from this character's own Stat.
                // Example: value 10 with crit_dmg 50 deals 15.
                float probValue = UnityEngine.Random.Range(0, 100);
                bool isCrit = false;
                float damage = buff.value;
                if(probValue < stat.crit_prob) {
                    damage = buff.value * (1 + stat.crit_dmg / 100);
                    isCrit = true;
                }
                stat.TakeDamage(damage, isCrit);
            }
            else {
                break;
            }
        }
    }
    
    // 면역
    void CalcImmunes() {
        // Only sets flags, never clears them, so it is run after RemoveImmune to restore the flags
        // still owed to the remaining immunities.
        for(int i = 0; i < immunes.Count; i++) {
            ApplyImmune(immunes[i]);
        }
    }
    void ApplyImmune(Buff buff) {
        switch(buff.immuneType) {
            case Buff.ImmuneType.dmg:
                stat.immunePDmg = true;
                stat.immuneMDmg = true;
                break;
            case Buff.ImmuneType.p_dmg:
                stat.immunePDmg = true;
                break;
            case Buff.ImmuneType.m_dmg:
                stat.immuneMDmg = true;
                break;
            case Buff.ImmuneType.heal:
                stat.immuneHeal = true;
                break;
            case Buff.ImmuneType.dot_dmg:
                stat.immuneDotDmg = true;
                break;
            case Buff.ImmuneType.buff:
                stat.immuneBuff = true;
                break;
            case Buff.ImmuneType.debuff:
                stat.immuneDebuff = true;
                break;
            case Buff.ImmuneType.cc:
                stat.immunePush = true;
                stat.immuneStun = true;
                break;
            case Buff.ImmuneType.push:
                stat.immunePush = true;
                break;
            case Buff.ImmuneType.stun:
                stat.immuneStun = true;
                break;
        }
    }
    void RemoveImmune(Buff buff) {
        switch(buff.immuneType) {
            case Buff.ImmuneType.dmg:
                stat.immunePDmg = false;
                stat.immuneMDmg = false;
                break;
            case Buff.ImmuneType.p_dmg:
                stat.immunePDmg = false;
                break;
            case Buff.ImmuneType.m_dmg:
                stat.immuneMDmg = false;
                break;
            case Buff.ImmuneType.heal:
                stat.immuneHeal = false;
                break;
            case Buff.ImmuneType.dot_dmg:
                stat.immuneDotDmg = false;
                break;
            case Buff.ImmuneType.buff:
                stat.immuneBuff = false;
                break;
            case Buff.ImmuneType.debuff:
                stat.immuneDebuff = false;
                break;
            case Buff.ImmuneType.cc:
                stat.immunePush = false;
                stat.immuneStun = false;
                break;
            case Buff.ImmuneType.push:
                stat.immunePush = false;
                break;
            case Buff.ImmuneType.stun:
                stat.immuneStun = false;
                break;
        }
    }

    // 기절
    void ApplyStun(Buff buff) {
        // The coroutine is started from this component, so it stops if this component is destroyed
        // or its GameObject is deactivated.
        StartCoroutine(fsm.Stun(buff.durationTime));
    }
}
