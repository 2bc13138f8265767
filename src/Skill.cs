/*
 * Holds one skill's settings for a character and decides when the skill triggers. SetSkill copies
 * the entry for an id from LoadSkillData, parsing name strings into the enums.
 * SetEquipmentAssociate then adjusts those copies with matching equipment bonuses. Each frame,
 * Update advances time and checks the trigger condition; the attack and attacked counters are fed
 * by events from SkillController and Stat. When the condition is met, the skill sets isWaiting,
 * which stops further checks, and queues itself on SkillController.useSkillList when auto use is
 * on.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill : MonoBehaviour
{
    /// <summary>
    /// These enums are parsed by member name from data strings in SetSkill. Renaming a member
    /// breaks loading of any skill data that uses the old name.
    /// </summary>
    public enum Type {
        normalAttack, passive, basic, addition, enemy
    }
    public enum Condition {
        normalAttack, passive, attackCount, attackedCount, time
    }
    public enum Target {
        me, friends, enemy, closeEnemy
    }
    public enum HitType {
        p_dmg, p_dot_dmg, heal, buff, debuff, barrier, push, stun, immune, summon
    }
    public enum HitTypeDetail {
        atk, ad, max_hp, current_hp, lost_hp, def, p_def, atk_spd, crit_prob, crit_dmg, buff, debuff, cc, push, stun, dmg, p_dmg, m_dmg, none
    }
    public enum HitTypeDetailAgent {
        me, target, none
    }

    public string id;
    public string str_name;
    public string str_desc;
    public string iconResource;

    public int skill_point;

    public Type type;
    public Condition condition;
    /// <summary>
    /// Threshold for the trigger: a count for attackCount and attackedCount, and seconds for time.
    /// </summary>
    public float conditionDetail;
    public float conditionDetailCount;
    /// <summary>
    /// Countdowns recomputed each frame while not waiting as threshold minus progress. They are
    /// reset to the full threshold when the condition fires.
    /// </summary>
    public int conditionDetailAttackCountTimer;
    public float conditionDetailTimeTimer;
    public float range;
    public Target target;
    public int targetDetail;
    
    public string anim;
    public string animFx;
    public string beginFx;
    public string durationFx;
    public string endFx;
    public string[] hitFx;

    public float totalFrame;
    public float[] hitFrame;
    public HitType[] hitType;
    public HitTypeDetail[] hitTypeDetail;
    public HitTypeDetailAgent[] hitTypeDetailAgent;
    public float[] prob;
    public float[] value;
    public float[] valuePercent;
    public float[] durationTime;
    public int[] dotCount;
    public float[] pushForceX;
    public float[] pushForceY;
    public float[] summonPosX;

    public SkillController skillController;

    public bool isUsedPassive = false;

    private Stat stat;

    /// <summary>
    /// Progress counters. time grows only under the time condition and only while not waiting. The
    /// two counts grow from events even while waiting, and nothing here resets any of them.
    /// </summary>
    public float time = 0f;
    public int attackCount = 0;
    public int attackedCount = 0;
    /// <summary>
    /// Set once the condition fires. While it is true, Update does nothing, so the skill cannot
    /// fire again until it is set back to false.
    /// </summary>
    public bool isWaiting = false;

    public bool isAutoUse;

    private Equipment[] equipmentsAssociate;
    
    // Start is called before the first frame update
    void Start() {
        // Overrides any inspector value, so auto use is always on when the skill starts.
        isAutoUse = true;
        stat = GetComponent<Stat>();
        skillController = GetComponent<SkillController>();
        isUsedPassive = false;
        isWaiting = false;
        // Undone in OnDestroy; otherwise the events would keep calling into a destroyed skill.
        skillController.NormalAttackCalled += AddNormalAttackCount;
        stat.Attacked += AddAttackedCount;

        // Bonuses adjust the values SetSkill loaded, so SetSkill has to run before this Start for
        // the skill to receive them.
        SetEquipmentAssociate();
    }

    public void SetSkill(string _id) {
        // An empty id leaves every field unchanged. An id missing from the dictionary throws, and
        // so does Enum.Parse for a name not in the enum. type and condition keep their previous
        // values when their string is empty, but target is always parsed.
        if(_id != string.Empty) {
            Dictionary<string, LoadSkillData.SkillData> skillDatas = LoadSkillData.instance.dicSkills;
            id = _id;
            str_name = skillDatas[id].str_name;
            str_desc = skillDatas[id].str_desc;
            iconResource = skillDatas[id].iconResource;
            skill_point = skillDatas[id].skillPoint;

            if(skillDatas[id].type != string.Empty) {
                type = (Type)System.Enum.Parse(typeof(Type), skillDatas[id].type);
            }
            if(skillDatas[id].condition != string.Empty) {
                condition = (Condition)System.Enum.Parse(typeof(Condition), skillDatas[id].condition);
            }
            conditionDetail = skillDatas[id].conditionDetail;
            conditionDetailCount = 1;
            // The countdown starts at the full threshold; the cast truncates, so a threshold of
            // 4.5 gives 4.
            conditionDetailAttackCountTimer = (int)conditionDetail;
            conditionDetailTimeTimer = conditionDetail;
            range = skillDatas[id].range;
            target = (Target)System.Enum.Parse(typeof(Target), skillDatas[id].target);
            targetDetail = skillDatas[id].targetDetail;

            anim = skillDatas[id].anim;
            animFx = skillDatas[id].animFx;
            beginFx = skillDatas[id].beginFx;
            durationFx = skillDatas[id].durationFx;
            endFx = skillDatas[id].endFx;
            hitFx = skillDatas[id].hitFx;
            
            totalFrame = skillDatas[id].totalFrame;
            hitFrame = skillDatas[id].hitFrame;
            hitType = new HitType[skillDatas[id].hitType.Length];
            for(int i = 0; i < skillDatas[id].hitType.Length; i++) {
                hitType[i] = (HitType)System.Enum.Parse(typeof(HitType), skillDatas[id].hitType[i]);
            }
            hitTypeDetail = new HitTypeDetail[skillDatas[id].hitTypeDetail.Length];
            for(int i = 0; i < skillDatas[id].hitTypeDetail.Length; i++) {
                hitTypeDetail[i] = (HitTypeDetail)System.Enum.Parse(typeof(HitTypeDetail), skillDatas[id].hitTypeDetail[i]);
            }
            hitTypeDetailAgent = new HitTypeDetailAgent[skillDatas[id].hitTypeDetailAgent.Length];
            for(int i = 0; i < skillDatas[id].hitTypeDetailAgent.Length; i++) {
                hitTypeDetailAgent[i] = (HitTypeDetailAgent)System.Enum.Parse(typeof(HitTypeDetailAgent), skillDatas[id].hitTypeDetailAgent[i]);
            }
            // Cloned because SetEquipmentAssociate changes these arrays in place; cloning leaves
            // the dictionary's values unchanged.
            prob = (float[])skillDatas[id].prob.Clone();
            value = (float[])skillDatas[id].value.Clone();
            valuePercent = (float[])skillDatas[id].valuePercent.Clone();
            durationTime = (float[])skillDatas[id].durationTime.Clone();
            // Not cloned, so this is the same array held by the dictionary entry; writing to it
            // changes the loaded data.
            dotCount = skillDatas[id].dotCount;
            pushForceX = (float[])skillDatas[id].pushForceX.Clone();
            pushForceY = (float[])skillDatas[id].pushForceY.Clone();
            summonPosX = skillDatas[id].summonPosX;
        }
    }
    /// <summary>
    /// Each matching bonus adds its flat value first, then scales the result by its percent.
    /// Example: conditionDetail 10 with value -2 and percent -10 becomes 8, then 7.2. It works on
    /// the current values, so calling it twice applies the bonuses twice.
    /// </summary>
    public void SetEquipmentAssociate() {
        List<EquipmentAssociateSkill> associateSkills = EquipmentController.instance.equipmentAssociateSkills;
        for(int i = 0; i < associateSkills.Count; i++) {
            if(associateSkills[i].id == id) {
                for(int j = 0; j < associateSkills[i].type.Length; j++) {
                    switch (associateSkills[i].type[j]) {
                        case Equipment.AssociateSkillType.conditionDetail:
                            conditionDetail = conditionDetail + associateSkills[i].value[j];
                            conditionDetail = conditionDetail + conditionDetail * (associateSkills[i].valuePercent[j] / 100f);
                            break;
                        case Equipment.AssociateSkillType.prob:
                            for(int k = 0; k < prob.Length; k++) {
                                prob[k] = prob[k] + associateSkills[i].value[j];
                                prob[k] = prob[k] + prob[k] * (associateSkills[i].valuePercent[j] / 100f);
                            }
                            break;
                        case Equipment.AssociateSkillType.value:
                            for(int k = 0; k < value.Length; k++) {
                                value[k] = value[k] + associateSkills[i].value[j];
                                value[k] = value[k] + value[k] * (associateSkills[i].valuePercent[j] / 100f);
                            }
                            break;
                        case Equipment.AssociateSkillType.valuePercent:
                            for(int k = 0; k < valuePercent.Length; k++) {
                                valuePercent[k] = valuePercent[k] + associateSkills[i].value[j];
                                valuePercent[k] = valuePercent[k] + valuePercent[k] * (associateSkills[i].valuePercent[j] / 100f);
                            }
                            break;
                        case Equipment.AssociateSkillType.durationTime:
                            for(int k = 0; k < durationTime.Length; k++) {
                                durationTime[k] = durationTime[k] + associateSkills[i].value[j];
                                durationTime[k] = durationTime[k] + durationTime[k] * (associateSkills[i].valuePercent[j] / 100f);
                            }
                            break;
                        case Equipment.AssociateSkillType.pushForce:
                            // pushForceY is indexed with pushForceX's length, so both arrays must
                            // be the same size.
                            for(int k = 0; k < pushForceX.Length; k++) {
                                pushForceX[k] = pushForceX[k] + associateSkills[i].value[j];
                                pushForceX[k] = pushForceX[k] + pushForceX[k] * (associateSkills[i].valuePercent[j] / 100f);

                                pushForceY[k] = pushForceY[k] + associateSkills[i].value[j];
                                pushForceY[k] = pushForceY[k] + pushForceY[k] * (associateSkills[i].valuePercent[j] / 100f);
                            }
                            break;
                    }
                }
            }
        }
    }

    void Update()
    {
        if(!isWaiting) {
            if(condition == Condition.time) {
                // Multiplied by battleSpeed, so the time condition is reached sooner when
                // battleSpeed is raised.
                time += Time.deltaTime * BattleManager.instance.battleSpeed;
            }
            CheckSkillCondition();
        }
    }

    void CheckSkillCondition() {
        switch(condition) {
            case Condition.passive:
                if(!isUsedPassive) {
                    // A passive fires only once, because isUsedPassive is set here and nothing in
                    // this class clears it.
                    StartCoroutine(skillController.UsePassiveSkill(this));
                    isUsedPassive = true;
                }
                break;
            case Condition.attackCount:
                // conditionDetail is a float, so a threshold of 4.5 needs 5 attacks. Example:
                // threshold 5 after 3 attacks leaves 2 on the countdown.
                if(attackCount >= conditionDetail) {
                    conditionDetailAttackCountTimer = (int)conditionDetail;
                    isWaiting = true;
                    if(isAutoUse) {
                        AddUseSkillListSkillController();
                    }
                }
                else {
                    conditionDetailAttackCountTimer = (int)conditionDetail - attackCount;
                }
                break;
            case Condition.attackedCount:
                if(attackedCount >= conditionDetail) {
                    if(isAutoUse) {
                        conditionDetailAttackCountTimer = (int)conditionDetail;
                        AddUseSkillListSkillController();
                        isWaiting = true;
                    }
                    else {
                        conditionDetailAttackCountTimer = (int)conditionDetail;
                        isWaiting = true;
                    }
                }
                else {
                    conditionDetailAttackCountTimer = (int)conditionDetail - attackedCount;
                }
                break;
            case Condition.time:
                if(time >= conditionDetail) {
                    if(isAutoUse) {
                        conditionDetailTimeTimer = conditionDetail;
                        AddUseSkillListSkillController();
                        isWaiting = true;
                    }
                    else {
                        conditionDetailTimeTimer = conditionDetail;
                        isWaiting = true;
                    }
                }
                else {
                    // Remaining seconds; threshold 8 after 5.5 seconds leaves 2.5.
                    conditionDetailTimeTimer = conditionDetail - time;
                }
                break;
        }
    }
    /// <summary>
    /// Lets a skill that fired while auto use was off be queued once auto use is on. Each call adds
    /// another entry, because the list has no duplicate check.
    /// </summary>
    public void UseSkillIfAutoUseTrue() {
        if (isWaiting && isAutoUse) {
            skillController.useSkillList.Add(this);
        }
    }

    /// <summary>
    /// Queues unconditionally, whatever isAutoUse or isWaiting hold.
    /// </summary>
    public void AddUseSkillListSkillController() {
        skillController.useSkillList.Add(this);
    }

    void AddAttackedCount() {
        attackedCount++;
    }

    void AddNormalAttackCount() {
        attackCount++;
    }

    /// <summary>
    /// Relies on Start having run, since skillController and stat are only assigned there.
    /// </summary>
    private void OnDestroy() {
        skillController.NormalAttackCalled -= AddNormalAttackCount;
        stat.Attacked -= AddAttackedCount;
    }
}
