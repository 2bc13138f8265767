/// <summary>
/// One row of the achievement table (archievement_data), filled by LoadArchievementData. Both
/// enums are parsed by name from the table's text, so their member names must match it.
/// </summary>
public class ArchievementData
{
    public enum Type
    {
        arrival_episode,
        clear_area_count,
        kill_normal_enemy_count,
        kill_boss_enemy_count,
        possess_skill_count,
        max_equipment_grade,
        kill_dungeon_monster_count
    }

    /// <summary>
    /// Kind of the reward icon, named like the reward_icon_type column of the dungeon tables;
    /// reward_icon is the sprite name within that kind.
    /// </summary>
    public enum Reward_Icon_Type
    {
        property,
        equipment,
        lottery,
        skill
    }

    public int id;
    public ArchievementData.Type type;
    public int type_detail;
    public ArchievementData.Reward_Icon_Type reward_icon_type;
    public string reward_icon;
    public int reward_count;
    public string reward_id;
    public string google_archievement_id;
}
