/*
 * Stores skill data in PlayerPrefs: a 1-based registry of skill ids, an unlock flag per skill id,
 * the skills equipped per hero and slot, and the auto-use setting. Saving an unlock also raises
 * the possess_skill_count achievement and fires SkillAdded.
 */
using UnityEngine;

public class SkillDataController : SingletonComponent<SkillDataController>
{
    public int allSkillCount
    {
        get
        {
            return PlayerPrefs.GetInt("AllSkillCount", 0);
        }

        set
        {
            PlayerPrefs.SetInt("AllSkillCount", value);
        }
    }

    public void RegisterSkill(string id)
    {
        bool skillDuplicated = false;
        // Registry keys run from Skill1 to SkillN, so index 0 is never used; a duplicate id leaves
        // the count unchanged.
        for (int i = 1; i <= allSkillCount; i++)
        {
            if (PlayerPrefs.GetString("Skill" + i) == id)
            {
                skillDuplicated = true;
            }
        }
        
        if (!skillDuplicated)
        {
            allSkillCount = allSkillCount + 1;

            PlayerPrefs.SetString("Skill" + allSkillCount, id);
        }
    }
    
    // 뽑기상점에서 스킬을 구매했을때 일어나는 이벤트
    public event System.Action SkillAdded;	

    // 스킬해방정보 저장
    public void SaveSkillUnlockInfo(string id)
    {
        PlayerPrefs.SetInt("SkillUnlockInfo" + id, 1);
        // Every call adds one to the achievement count, whether or not this id was already
        // unlocked.
        int possess_skill_count = SingletonComponent<ArchievementDataController>.Instance.LoadArchievementDataValue(ArchievementData.Type.possess_skill_count);
        SingletonComponent<ArchievementDataController>.Instance.SaveArchievementDataValue(ArchievementData.Type.possess_skill_count, possess_skill_count + 1);
        if (SkillAdded != null) SkillAdded();
    }

    // 스킬해방정보 불러오기
    public bool LoadSkillUnlockInfo(string id)
    {
        if (PlayerPrefs.GetInt("SkillUnlockInfo" + id, 0) == 1)
        {
            return true;
        }
        return false;
    }

    //장착한 스킬
    public void SaveEquipSkill(int heroId, int number, string skillId)
    {
        PlayerPrefs.SetString("EquipSkill" + heroId + number, skillId);
    }

    //장착한 스킬 불러오기
    public string LoadEquipSkill(int heroId, int number)
    {
        // An unset slot reads as the literal text "empty", which callers can test for.
        return PlayerPrefs.GetString("EquipSkill" + heroId + number, "empty");
    }

    // 자동 스킬 사용 저장
    public void SaveAutoUseCondition(bool isAutoUse)
    {
        if(isAutoUse)
        {
            PlayerPrefs.SetInt("SkillAutoUse", 1);
        }
        else
        {
            PlayerPrefs.SetInt("SkillAutoUse", 0);
        }
        
    }

    // 자동 스킬 사용 불러오기
    public bool LoadAutoUseCondition()
    {
        // Auto-use is on by default until false is saved.
        if (PlayerPrefs.GetInt("SkillAutoUse", 1) == 1)
        {
            return true;
        }
        return false;
    }

}
