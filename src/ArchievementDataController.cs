/*
 * Stores achievement progress in PlayerPrefs as two ints for each ArchievementData.Type: a value
 * holding the measured amount and a step counting how many stages have been reached. The four
 * public methods map a Type to the matching property through a switch, so callers such as the
 * equipment and skill controllers work with a Type instead of a key string. Every property reads
 * its own key with default 0 and writes it at once. Seven types are handled; any other Type is
 * ignored on save and reads as 0 on load.
 */
using UnityEngine;

public class ArchievementDataController : SingletonComponent<ArchievementDataController>
{
    // 업적 데이터(수치) 저장하는 함수
    public void SaveArchievementDataValue(ArchievementData.Type type, int value)
    {
        // Replaces the stored value outright rather than adding to it; a caller that counts events
        // reads the value, adds one and passes the sum back, as SkillDataController does.
        switch (type)
        {
            case ArchievementData.Type.arrival_episode:
                // The setter writes PlayerPrefs directly, so the next load of this type sees the
                // new value.
                arrival_episode = value;
                break;
            case ArchievementData.Type.clear_area_count:
                clear_area_count = value;
                break;
            case ArchievementData.Type.kill_boss_enemy_count:
                kill_boss_enemy_count = value;
                break;
            case ArchievementData.Type.kill_dungeon_monster_count:
                kill_dungeon_monster_count = value;
                break;
            case ArchievementData.Type.kill_normal_enemy_count:
                kill_normal_enemy_count = value;
                break;
            case ArchievementData.Type.max_equipment_grade:
                max_equipment_grade = value;
                break;
            case ArchievementData.Type.possess_skill_count:
                possess_skill_count = value;
                break;
        }
    }

    // 업적 데이터(단계) 저장하는 함수
    public void SaveArchievementDataStep(ArchievementData.Type type)
    {
        // Each call advances the step by exactly one and leaves the value untouched, so value and
        // step change independently; for example, step 2 becomes 3.
        switch (type)
        {
            case ArchievementData.Type.arrival_episode:
                // Incrementing the property reads the key, adds one and writes it back; with no
                // key yet the result is 1.
                arrival_episode_step++;
                break;
            case ArchievementData.Type.clear_area_count:
                clear_area_count_step++;
                break;
            case ArchievementData.Type.kill_boss_enemy_count:
                kill_boss_enemy_count_step++;
                break;
            case ArchievementData.Type.kill_dungeon_monster_count:
                kill_dungeon_monster_count_step++;
                break;
            case ArchievementData.Type.kill_normal_enemy_count:
                kill_normal_enemy_count_step++;
                break;
            case ArchievementData.Type.max_equipment_grade:
                max_equipment_grade_step++;
                break;
            case ArchievementData.Type.possess_skill_count:
                possess_skill_count_step++;
                break;
        }
    }

    // 업적 데이터(수치)를 불러오는 함수
    public int LoadArchievementDataValue(ArchievementData.Type type)
    {
        // Reads the property for the type; a type never saved reads 0 because each getter defaults
        // to 0.
        switch (type)
        {
            case ArchievementData.Type.arrival_episode:
                return arrival_episode;
            case ArchievementData.Type.clear_area_count:
                return clear_area_count;
            case ArchievementData.Type.kill_boss_enemy_count:
                return kill_boss_enemy_count;
            case ArchievementData.Type.kill_dungeon_monster_count:
                return kill_dungeon_monster_count;
            case ArchievementData.Type.kill_normal_enemy_count:
                return kill_normal_enemy_count;
            case ArchievementData.Type.max_equipment_grade:
                return max_equipment_grade;
            case ArchievementData.Type.possess_skill_count:
                return possess_skill_count;
        }
        // Reached only for a Type outside the seven cases, so such a type always loads as 0.
        return 0;
    }

    // 업적 데이터(단계) 불러오는 함수
    public int LoadArchievementDataStep(ArchievementData.Type type)
    {
        // Step counterpart of LoadArchievementDataValue, with the same 0 for unsaved or unmatched
        // types.
        switch (type)
        {
            case ArchievementData.Type.arrival_episode:
                return arrival_episode_step;
            case ArchievementData.Type.clear_area_count:
                return clear_area_count_step;
            case ArchievementData.Type.kill_boss_enemy_count:
                return kill_boss_enemy_count_step;
            case ArchievementData.Type.kill_dungeon_monster_count:
                return kill_dungeon_monster_count_step;
            case ArchievementData.Type.kill_normal_enemy_count:
                return kill_normal_enemy_count_step;
            case ArchievementData.Type.max_equipment_grade:
                return max_equipment_grade_step;
            case ArchievementData.Type.possess_skill_count:
                return possess_skill_count_step;
        }
        return 0;
    }

    /// <summary>
    /// Each property maps to one PlayerPrefs key, and the value and its _Step entry are separate
    /// keys, so changing a key string loses the saved progress for that entry.
    /// </summary>
    public int arrival_episode
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Arrival_Episode", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Arrival_Episode", value);
        }
    }

    /// <summary>
    /// Changed by SaveArchievementDataStep one step at a time, though the setter also accepts any
    /// int directly.
    /// </summary>
    public int arrival_episode_step
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Arrival_Episode_Step", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Arrival_Episode_Step", value);
        }
    }

    public int clear_area_count
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Clear_Area_Count", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Clear_Area_Count", value);
        }
    }


    public int clear_area_count_step
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Clear_Area_Count_Step", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Clear_Area_Count_Step", value);
        }
    }

    public int kill_normal_enemy_count
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Kill_Normal_Enemy_Count", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Kill_Normal_Enemy_Count", value);
        }
    }


    public int kill_normal_enemy_count_step
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Kill_Normal_Enemy_Count_Step", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Kill_Normal_Enemy_Count_Step", value);
        }
    }

    public int kill_boss_enemy_count
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Kill_Boss_Enemy_Count", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Kill_Boss_Enemy_Count", value);
        }
    }

    public int kill_boss_enemy_count_step
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Kill_Boss_Enemy_Count_Step", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Kill_Boss_Enemy_Count_Step", value);
        }
    }

    /// <summary>
    /// Raised by one in SkillDataController.SaveSkillUnlockInfo each time an unlock is saved.
    /// </summary>
    public int possess_skill_count
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Possess_Skill_Count", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Possess_Skill_Count", value);
        }
    }


    public int possess_skill_count_step
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Possess_Skill_Count_Step", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Possess_Skill_Count_Step", value);
        }
    }
        

    /// <summary>
    /// Holds a highest grade rather than a count; EquipmentDataController writes it only when a
    /// saved grade exceeds it, so that path never lowers it.
    /// </summary>
    public int max_equipment_grade
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Max_Equipment_Grade", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Max_Equipment_Grade", value);
        }
    }
        

    public int max_equipment_grade_step
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Max_Equipment_Grade_Step", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Max_Equipment_Grade_Step", value);
        }
    }


    public int kill_dungeon_monster_count
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Kill_Dungeon_Monster_Count", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Kill_Dungeon_Monster_Count", value);
        }
    }

    public int kill_dungeon_monster_count_step
    {
        get
        {
            return PlayerPrefs.GetInt("Archievement_Kill_Dungeon_Monster_Count_Step", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Archievement_Kill_Dungeon_Monster_Count_Step", value);
        }
    }
}
