/*
 * Holds the player's general save data in PlayerPrefs: the run count, currencies, hired heroes
 * with their per-hero data, story progress and language. Hired heroes form slots hiredHero0,
 * hiredHero1 and onward up to hiredHeroCount, each holding a hero id. Most per-hero methods scan
 * these slots for the id and then read or write a key tied to the match, so SaveHireHero must run
 * for a hero before its level, cards or skills can be stored. The currency setters also call
 * PropertyController to refresh the lobby property bar.
 */
using UnityEngine;

public class DataController : SingletonComponent<DataController>
{
    public int RunApplicationCount
    {
        get
        {
            return PlayerPrefs.GetInt("RunApplicationCount", 0);
        }

        set
        {
            PlayerPrefs.SetInt("RunApplicationCount", value);
        }
    }

    public int gold
    {
        get
        {
            return PlayerPrefs.GetInt("gold", 0);
        }

        set
        {
            // Every assignment, even of an unchanged amount, calls LobbyPropertyBarUpdate, so
            // PropertyController.instance must exist whenever gold changes.
            PlayerPrefs.SetInt("gold", value);
            PropertyController.instance.LobbyPropertyBarUpdate();
          
        }

    }

    public int crystal
    {
        get
        {
            return PlayerPrefs.GetInt("crystal", 0);
        }

        set
        {
            PlayerPrefs.SetInt("crystal", value);
            PropertyController.instance.LobbyPropertyBarUpdate();
        }

    }

    public int magicite
    {
        get
        {
            return PlayerPrefs.GetInt("magicite", 0);
        }

        set
        {
            PlayerPrefs.SetInt("magicite", value);
            PropertyController.instance.LobbyPropertyBarUpdate();
        }
    }
        

    public int hiredHeroCount
    {
        get
        {
            return PlayerPrefs.GetInt("hiredHeroCount", 0);
        }

        set
        {
            PlayerPrefs.SetInt("hiredHeroCount", value);
        }
    }

    public int highestHeroLevel
    {
        get
        {
            return PlayerPrefs.GetInt("highestHeroLevel", 1);
        }

        set
        {
            // Only a higher level is stored, so the record never decreases: with 5 stored, setting
            // 3 keeps 5 and setting 7 stores 7.
            if (value > highestHeroLevel)
            {
                PlayerPrefs.SetInt("highestHeroLevel", value);
            }
        }
    }

    public void SaveCurrentSelectedHero(int id)
    {
        // The selection is stored only if the id sits in a hired slot; an unhired id leaves the
        // previous selection as it was.
        for (int i = 0; i < hiredHeroCount; i++)
        {
            if (PlayerPrefs.GetInt("hiredHero" + i, 0) == id)
            {
                PlayerPrefs.SetInt("CurrentSelectedHero", id);
            }
        }        
    }

    public int LoadCurrentSelectedHero()
    {
        // With nothing saved, the selection falls back to the participating hero, which in turn
        // falls back to ConstantData.firstHeroId.
        return PlayerPrefs.GetInt("CurrentSelectedHero", LoadCurrentParticipateHero());        
    }

    public void SaveCurrentParticipateHero(int id)
    {
        for (int i=0;i<hiredHeroCount;i++)
        {
            if (PlayerPrefs.GetInt("hiredHero"+i,0) == id)
            {
                PlayerPrefs.SetInt("CurrentParticipateHero", id);
            }
        }
    }

    public int LoadCurrentParticipateHero()
    {
        return PlayerPrefs.GetInt("CurrentParticipateHero", ConstantData.firstHeroId);
    }
    
    public void SaveHireHero(int id)
    {
        // The count grows first so the loop reaches the new slot, and then every slot below the
        // count that still reads 0 gets the id. With heroes in slots 0 and 1, the count becomes 3
        // and only slot 2 reads 0, so the id lands there.
        hiredHeroCount = hiredHeroCount + 1;
        for (int i = 0; i < hiredHeroCount; i++)
        {
            if (PlayerPrefs.GetInt("hiredHero" + i, 0) == 0)
            {                
                PlayerPrefs.SetInt("hiredHero"+ i, id);
            }
        }
    }

    public bool CheckHireHero(int id)
    {
        for (int i = 0; i < hiredHeroCount; i++)
        {
            if (PlayerPrefs.GetInt("hiredHero" + i) == id)
            {
                return true;
            }
        }
        return false;
    }

    public void SaveHiredHeroCardCount(int id, int count)
    {
        for (int i = 0; i < hiredHeroCount; i++)
        {
            if (PlayerPrefs.GetInt("hiredHero" + i) == id)
            {
                // Card count is keyed by slot index, not hero id, so it follows the slot order
                // built by SaveHireHero.
                PlayerPrefs.SetInt("hiredHeroCardCount" + i, count);
            }
        }        
    }

    public int LoadHiredHeroCardCount(int id)
    {
        for (int i = 0; i < hiredHeroCount; i++)
        {
            if (PlayerPrefs.GetInt("hiredHero" + i) == id)
            {
                return PlayerPrefs.GetInt("hiredHeroCardCount" + i, 0);
            }
        }
        return 0;
    }

    public void SaveHiredHeroLevel(int id, int level)
    {
        for (int i = 0; i < hiredHeroCount; i++)
        {
            if (PlayerPrefs.GetInt("hiredHero" + i) == id)
            {
                PlayerPrefs.SetInt("hiredHeroLevel"+i, level);
            }
        }
        // Runs whether or not the id was found; through the highestHeroLevel setter it can only
        // raise the record.
        highestHeroLevel = level;
    }

    public int LoadHiredHeroLevel(int id)
    {
        for (int i = 0; i < hiredHeroCount; i++)
        {
            if (PlayerPrefs.GetInt("hiredHero" + i) == id)
            {
                return PlayerPrefs.GetInt("hiredHeroLevel" + i, 1);
            }
        }
        // Unhired heroes and unsaved levels both read as level 1.
        return 1;
    }

    public void SaveHeroSkill(int heroId, string skillId, int number)
    {
        for (int i = 0; i < hiredHeroCount; i++)
        {
            if (PlayerPrefs.GetInt("hiredHero" + i) == heroId)
            {
                // Unlike cards and levels, skill keys use the hero id, yet the write still happens
                // only for a hired hero.
                PlayerPrefs.SetString("Hero" + heroId + "Skill" + number, skillId);
            }
        }
    }

    public string LoadHeroSkill(int heroId, int number)
    {
        for (int i = 0; i < hiredHeroCount; i++)
        {
            if (PlayerPrefs.GetInt("hiredHero" + i) == heroId)
            {
                return PlayerPrefs.GetString("Hero" + heroId + "Skill" + number);
            }
        }
        return string.Empty;
    }

    public int arrivalEpisode
    {
        get
        {
            return PlayerPrefs.GetInt("arriveEpisode", 1);
        }

        set
        {
            PlayerPrefs.SetInt("arriveEpisode", value);
        }
    }

    public void SaveArrivalArea(int epiNo, int areaNo)
    {
        int arrivalArea = LoadArrivalArea(epiNo);
        // Keeps the furthest area reached: with 3 stored, saving 2 is ignored while saving 3 or 4
        // is written; an unsaved episode counts as 1.
        if (areaNo >= arrivalArea)
        {
            PlayerPrefs.SetInt("arrivalArea" + epiNo, areaNo);
        }
    }

    public int LoadArrivalArea(int epiNo)
    {
        return PlayerPrefs.GetInt("arrivalArea" + epiNo, 1);
    }

    public void SaveLanguageType(LoadStringData.Language language)
    {
        PlayerPrefs.SetString("language",language.ToString());
    }

    public LoadStringData.Language LoadLanguageType()
    {
        // The enum is saved by its name; a stored name that is not a Language member makes
        // Enum.Parse throw, and with no key the name English is parsed.
        return (LoadStringData.Language)System.Enum.Parse(typeof(LoadStringData.Language), PlayerPrefs.GetString("language", "English"));
    }
}
