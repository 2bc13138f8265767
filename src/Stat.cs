/*
 * Holds a character's combat numbers and applies incoming damage, healing and knockback, reporting
 * each change through events. SetStat loads the values and caches sibling components, so it must
 * run before TakeDamage or TakePush, which use those components. Damage passes through the
 * barrier, then physical defence, then reduces currentHp. Death is raised once through
 * CharacterDie, which GiveBooty subscribes to.
 */
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(SkillController))]
[RequireComponent(typeof(BuffController))]
[RequireComponent(typeof(CharacterFsm))]
[RequireComponent(typeof(SearchTarget))]
[RequireComponent(typeof(CharacterMove))]
[RequireComponent(typeof(Controller2D))]
public class Stat : MonoBehaviour {
    public int id;
    public int level;
    public float maxHp;
    public float currentHp;
    public float ad;
    public float p_def;
    public float atkSpd;
    public float crit_prob;
    public float crit_dmg;
    public float barrier;
    public List<Skill> normalAttackList = new List<Skill>();
    public List<Skill> skillList = new List<Skill>();
    public BuffController buffController;
    SkillController skillController;
    CharacterFsm fsm;
    CharacterMove characterMove;
    bool isDead;
    //Immune
    public bool immunePDmg;
    public bool immuneMDmg;
    public bool immuneHeal;
    public bool immuneBuff;
    public bool immuneDebuff;
    public bool immuneDotDmg;
    public bool immunePush;
    public bool immuneStun;

    /// <summary>
    /// The singleton's SetStat runs first so its fields hold this id and level before they are
    /// copied; Player-tagged objects also get SetEquipmentStat in between. Hp, barrier, isDead and
    /// the immunities are all reset.
    /// </summary>
    public void SetStat(int id, int level){
        SingletonComponent<CharacterStatSetting>.Instance.SetStat(id, level);
        if(gameObject.CompareTag("Player")){
            SingletonComponent<CharacterStatSetting>.Instance.SetEquipmentStat();
        }
        this.level = level;
        this.id = id;
        maxHp = SingletonComponent<CharacterStatSetting>.Instance.hp;
        currentHp = this.maxHp;
        ad = SingletonComponent<CharacterStatSetting>.Instance.ad;
        p_def = SingletonComponent<CharacterStatSetting>.Instance.pDef;
        atkSpd = SingletonComponent<CharacterStatSetting>.Instance.atkSpd;
        crit_prob = SingletonComponent<CharacterStatSetting>.Instance.critProb;
        crit_dmg = SingletonComponent<CharacterStatSetting>.Instance.critDmg;
        barrier = 0;
        buffController = GetComponent<BuffController>();
        fsm = GetComponent<CharacterFsm>();
        characterMove = GetComponent<CharacterMove>();
        skillController = GetComponent<SkillController>();
        isDead = false;
        immunePDmg = false;
        immuneMDmg = false;
        immuneHeal = false;
        immuneBuff = false;
        immuneDebuff = false;
        immuneDotDmg = false;
        immunePush = false;
        immuneStun = false;
    }
    //Event

    public delegate void HpChangeCalled(float value, bool isCrit);
    /// <summary>
    /// Listeners receive a positive value for damage after defence, a negative value for healing,
    /// and 0 when an immunity blocked the change.
    /// </summary>
    public event HpChangeCalled HpChange;
    public event System.Action Attacked;
    public event System.Action StatChange;
    public event System.Action CharacterDie;
    //Function
    public void TakeDamage(float value, bool isCrit){
        if(barrier > 0){
            if(barrier - value < 0){
                value -= barrier;
                barrier = 0;
            }
            else{
                barrier -= value;
                value = 0;
            }
        }
        if(value > 0){
            if(!immunePDmg){
                // Defence is a percentage cut followed by a floor of 1. Value 20 with p_def 25
                // leaves 15, and p_def of 100 or more still deals 1.
                value -= value * (p_def / 100);
                if(value <= 1){
                    value = 1;
                }
                currentHp -= value;
                if(Attacked != null){
                    Attacked();
                }
            }
            else{
                value = 0;
            }
            if(HpChange != null){
                HpChange(value, isCrit);
            }
        }
        // This block runs on every call while hp is at or below 0. isDead stops CharacterDie from
        // firing twice, but it is set only when the event has a subscriber.
        if(currentHp <= 0){
            skillController.StopAllCoroutines();
            currentHp = 0;
            if(CharacterDie != null && !isDead){
                CharacterDie();
                isDead = true;
            }
        }
        if(StatChange != null){
            StatChange();
        }
    }
    /// <summary>
    /// The requested amount is reported negated, not the amount actually added; at or above maxHp,
    /// currentHp is set to maxHp instead.
    /// </summary>
    public void TakeHeal(float value, bool isCrit){
        if(!immuneHeal){
            if(currentHp < maxHp){
                currentHp = Mathf.Min(currentHp + value, maxHp);
            }
            else{
                currentHp = maxHp;
            }
            value = -value;
        }
        else{
            value = 0;
        }
        if(HpChange != null){
            HpChange(value, isCrit);
        }
        if(StatChange != null){
            StatChange();
        }
    }
    /// <summary>
    /// Lets code that edits the stat fields directly notify StatChange listeners.
    /// </summary>
    public void CallStatChange(){
        if(StatChange != null){
            StatChange();
        }
    }
    public void TakeStun(){
        
    }
    /// <summary>
    /// Starts fsm.Push on this component and doubles the force for CharacterMove, so (3, 1) becomes
    /// (6, 2).
    /// </summary>
    public void TakePush(Vector2 pushForce){
        if(!immunePush){
            StartCoroutine(fsm.Push(1f));
            characterMove.Push(new Vector2(pushForce.x * 2,pushForce.y * 2));
        }
    }
}
