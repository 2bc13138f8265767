using System;
using System.IO;
using UnityEngine;
using Xunit;

// The lobby: menus, the hero board, the back key, the keys S and Q and the Cheat button,
// the settings popup, the language choice and the PvP button, run as a user runs them.
public class LobbyTests
{
    static DataController Data { get { return SingletonComponent<DataController>.Instance; } }
    static string HeroName { get { return HeroTapManager.instance.heroName.text; } }
    static string Str(string key) { return LoadStringData.instance.LoadStringDataFromXML(key); }

    [Fact]
    public void BottomMenuSwitchesMenusEachBuildingItsContentAndHomeShowsTheParticipatingHero()
    {
        Play.Start();
        Assert.Equal("Knight", LobbyTapManager.instance.heroName.text);
        Assert.Equal("800", LobbyTapManager.instance.hpText.text);
        Assert.Equal("10 %", LobbyTapManager.instance.defText.text);
        string[] tabs = { "Skill", "Equipment", "Adventure", "Dungeon" };
        string[] content = { "Show attack count", "Weapon slot", Str("str_name_episode_1"), Str("str_name_dungeon_1") };
        for (int i = 0; i < tabs.Length; i++)
        {
            Play.Tap(tabs[i]);
            int menu = Array.IndexOf(LobbyManager.Instance.lobbyMenu, tabs[i]);
            for (int m = 0; m < LobbyManager.Instance.lobbyMenuObjs.Length; m++)
                Assert.Equal(m == menu, LobbyManager.Instance.lobbyMenuObjs[m].activeSelf);
            Assert.Contains(content[i], Play.Show());
        }
        Assert.NotEmpty(LobbyManager.Instance.lobbyMenuObjs[1].GetComponentsInChildren<SkillIconController>(true));

        // The display model that the adventure tab made is one that the next one can replace.
        Assert.DoesNotContain("Exception", Play.Output(() => { Play.Tap("Adventure"); Play.Tap("Home"); }));
        Assert.True(LobbyManager.Instance.lobbyMenuObjs[0].activeSelf);
    }

    [Fact]
    public void HeroArrowsBrowseTheHeroesWrappingAroundAndTheBoardShowsEachOne()
    {
        Play.Start();
        Assert.Equal("Knight", HeroName);
        Play.Tap("Hero >");
        Assert.Equal("Archer", HeroName);
        Play.Tap("Hero >");
        Assert.Equal("Mage", HeroName);
        string screen = Play.Show();
        Assert.Contains("Hire | 3000", screen);
        Assert.Contains("Lv. 1", screen);
        Assert.DoesNotContain(Str("participation"), screen);
        Assert.Equal(3, Array.FindAll(HeroTapManager.instance.skillIcon, icon => icon.activeSelf).Length);
        Play.Tap("Hero >");
        Assert.Equal("Knight", HeroName);
        Play.Tap("< Hero");
        Assert.Equal("Mage", HeroName);

        Play.Tap("Basic skill 1");
        Assert.Contains(Str("str_name_sk_mage_familiar"), Play.Show());
    }

    [Fact]
    public void HiringCostsTheHerosGoldAndShortGoldShowsNeedMoreGold()
    {
        string save = Play.Start();
        Play.Tap("Hero >");
        Data.gold = 999;
        Play.Tap("Hire | 1000");
        Assert.Contains(Str("need_more_gold"), Play.Show());
        Assert.False(Data.CheckHireHero(10002));
        Assert.Equal(999, Data.gold);

        Data.gold = 1000;
        Play.Tap("Hire | 1000");
        Assert.True(Data.CheckHireHero(10002));
        Assert.Equal(0, Data.gold);
        Assert.Equal("0", PropertyController.instance.goldText.text.Trim());
        string screen = Play.Show();
        Assert.Contains("Level Up | 100", screen);
        Assert.Matches(@"\] Deploy", screen);
        Assert.DoesNotContain("Hire", screen);

        Play.Quit();
        Play.Start(save, 1);
        Assert.True(Data.CheckHireHero(10002));
    }

    [Fact]
    public void LevelUpChargesTheShownCostAndShortGoldShowsNeedMoreGold()
    {
        Play.Start();
        Data.gold = 100;
        Play.Tap("Level Up | 100");
        Assert.Equal(2, Data.LoadHiredHeroLevel(10001));
        Assert.Equal(0, Data.gold);
        Assert.Contains("Lv. 2", Play.Show());
        Assert.Equal(2, Data.highestHeroLevel);

        Data.gold = 149;
        Play.Tap("Level Up | 150");
        Assert.Contains(Str("need_more_gold"), Play.Show());
        Assert.Equal(2, Data.LoadHiredHeroLevel(10001));
        Assert.Equal(149, Data.gold);
    }

    // (100 + (level - 1) * 50) * 1.15^(level / 5), the exponent in whole steps of five levels.
    [Fact]
    public void LevelUpCostGrowsByFiftyALevelAndByFifteenPercentEveryFiveLevels()
    {
        Play.Start();
        int[] levels = { 4, 5, 9, 10, 12 };
        int[] costs = { 250, 345, 575, 727, 859 };
        for (int i = 0; i < levels.Length; i++)
        {
            Data.SaveHiredHeroLevel(10001, levels[i]);
            Play.Tap("Skill");
            Play.Tap("Home");
            Data.gold = costs[i];
            Play.Tap("Level Up | " + costs[i]);
            Assert.Equal(0, Data.gold);
            Assert.Equal(levels[i] + 1, Data.LoadHiredHeroLevel(10001));
        }
    }

    [Fact]
    public void ParticipatingMakesAHiredHeroTheOneOfTheHomeSummaryAndAnUnhiredOneCannot()
    {
        Play.Start();
        Play.Tap("Hero >");
        Play.Tap("Hero >");
        Assert.DoesNotMatch(@"\] Deploy", Play.Show());
        Play.Tap("< Hero");
        Data.gold = 1000;
        Play.Tap("Hire");
        Play.Tap("Deploy");
        Assert.Equal(10002, Data.LoadCurrentParticipateHero());
        string screen = Play.Show();
        Assert.Contains(Str("participation"), screen);
        Assert.DoesNotMatch(@"\] Deploy", screen);
        Assert.Equal("Archer", LobbyTapManager.instance.heroName.text);
        Assert.Equal("Archer", HeroName);
        Data.gold = 100;
        Play.Tap("Level Up");
        var archer = LoadCharacterData.instance.dicCharacters[10002];
        Assert.Equal("2", LobbyTapManager.instance.levelText.text);
        Assert.Equal(FloatToString.GetN0(archer.hp + archer.hp_increase_per_level), LobbyTapManager.instance.hpText.text);
    }

    // SetHeroBoard: on the first open the index is searched after heroIds is filled.
    [Fact]
    public void AfterAStartWithAnotherParticipatingHeroTheArrowsAndParticipateStartFromIt()
    {
        string save = Play.Start();
        Data.gold = 1000;
        Play.Tap("Hero >");
        Play.Tap("Hire");
        Play.Tap("Deploy");
        Play.Quit();

        Play.Start(save, 1);
        Assert.Equal("Archer", HeroName);
        Play.Tap("Hero >");
        Assert.Equal("Mage", HeroName);
        Play.Tap("< Hero");
        Play.Tap("< Hero");
        Assert.Equal("Knight", HeroName);
        Play.Tap("Deploy");
        Assert.Equal(10001, Data.LoadCurrentParticipateHero());
    }

    [Fact]
    public void EscapeAndTheBackPanelCloseTheNewestPopup()
    {
        Play.Start();
        Play.Key("Escape");
        Play.Tap("Setting");
        Play.Tap("Language");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ChooseLanguage>());
        Play.Key("Escape");
        Assert.Null(UnityEngine.Object.FindObjectOfType<ChooseLanguage>());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupSetting>());
        Play.Tap("Close (back panel)");
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupSetting>());
        Assert.DoesNotContain("Close (back panel)", Play.Show());

        // While a popup without a back panel is up, the key is off.
        Play.Tap("Setting");
        GameManager.instance.enabledBackKey = false;
        Play.Key("Escape");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupSetting>());
    }

    [Fact]
    public void TheCheatKeysSAndQAreTheEditorsAloneAndDoNothingInThePlayer()
    {
        string save = Play.Start();
        Play.Key("S");
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Data.gold, Data.crystal, Data.magicite });

        Play.Key("Q");
        Assert.Equal(1, Data.RunApplicationCount);
        Assert.True(Data.CheckHireHero(ConstantData.firstHeroId));
        Play.Quit();
        Program.Start(save);
        Assert.Null(UnityEngine.Object.FindObjectOfType<OpeningTextController>());
    }

    [Fact]
    public void CheatButtonGivesMoneyTheLegendSetAndTheArrivalItSetsWhichTheAdventureTabShows()
    {
        Play.Start();
        Play.Tap("Cheat");
        Assert.Equal(new[] { 99999999, 999999, 999999 }, new[] { Data.gold, Data.crystal, Data.magicite });
        var legends = SingletonComponent<EquipmentDataController>.Instance.LoadPossessEquipment();
        Assert.Equal(5, legends.FindAll(e => e.tier == "legend").Count);
        Assert.Equal(15, Data.arrivalEpisode);
        Assert.Equal(5, Data.LoadArrivalArea(15));
        Assert.DoesNotContain("Exception", Play.Output(() => Play.Tap("Adventure")));
        Assert.Contains(Str("str_name_episode_15"), Play.Show());
        var areas = UnityEngine.Object.FindObjectOfType<AdventureTapManager>().areaButtons;
        Assert.All(areas, b => Assert.True(b.activeSelf && !b.GetComponent<AreaIcon>().lockedIcon.activeSelf));
    }

    [Fact]
    public void SoundTogglesAreSavedAppliedThroughTheSoundManagerAndShownAgain()
    {
        string save = Play.Start();
        Play.Tap("Setting");
        Play.Tap("(on) " + Str("bgm"));
        Play.Tap("(on) " + Str("sfx"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("volumeBGM", 1f));
        Assert.Equal(0f, PlayerPrefs.GetFloat("volumeSFX", 1f));
        Assert.Equal(0f, SoundManager.instance.bgmPlayer.volume);
        Assert.Equal(0f, SoundManager.instance.sfxPlayer.volume);
        Play.Quit();

        Play.Start(save, 1);
        Assert.Equal(0f, SoundManager.instance.bgmPlayer.volume);
        Assert.Equal(0f, SoundManager.instance.sfxPlayer.volume);
        Play.Tap("Setting");
        Play.Tap("(off) " + Str("bgm"));
        Assert.Equal(1f, SoundManager.instance.bgmPlayer.volume);
        Assert.Contains("(off) " + Str("sfx"), Play.Show());
    }

    [Fact]
    public void GooglePlayButtonsSignInAgainAndShowAchievementsAndLeaderboard()
    {
        Play.Start();
        Play.Tap("Setting");
        string written = Play.Output(() => Play.Tap("Google Play sign in"));
        Assert.True(written.IndexOf("signed out") < written.IndexOf("signed in"), written);
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("[Play Games] achievements:", Play.Output(() => Play.Tap("Google Play achievements")));
        Assert.Contains("[Play Games] leaderboards:", Play.Output(() => Play.Tap("Google Play leaderboard")));
    }

    [Fact]
    public void RateButtonOpensThisAppsStorePage()
    {
        Play.Start();
        Play.Tap("Setting");
        Play.Tap("Rate the game");
        Assert.Equal("market://details?id=" + Application.identifier, Application.lastOpenedURL);
    }

    // LoadStringData.Awake: the saved choice wins at the restart and at the next start.
    [Fact]
    public void ChoosingALanguageRestartsTheGameInItAndTheChoiceSurvives()
    {
        string save = Play.Start();
        Play.Tap("Setting");
        Play.Tap("Language");
        Play.Tap("Exit");
        Assert.Null(UnityEngine.Object.FindObjectOfType<ChooseLanguage>());
        Play.Tap("Language");
        Play.Tap("Japanese");
        Play.Wait(1);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupSetting>());
        Assert.Equal(LoadStringData.Language.Japanese, LoadStringData.instance.language);
        Assert.Contains("ホーム", Play.Show());
        Play.Quit();

        Play.Start(save, 1);
        Assert.Contains("ホーム", Play.Show());
        Assert.Equal("Japanese", PlayerPrefs.GetString("language"));
    }

    [Fact]
    public void TheSystemLanguageIsTakenOnlyWhileNoChoiceIsSaved()
    {
        SystemLanguage system = Application.systemLanguage;
        try
        {
            Application.systemLanguage = SystemLanguage.Korean;
            string save = Play.Start();
            Assert.Equal(LoadStringData.Language.Korean, LoadStringData.instance.language);
            Assert.Equal("Korean", PlayerPrefs.GetString("language"));
            Play.Quit();
            Application.systemLanguage = SystemLanguage.English;
            Play.Start(save, 1);
            Assert.Equal(LoadStringData.Language.Korean, LoadStringData.instance.language);
        }
        finally { Application.systemLanguage = system; }
    }

    [Fact]
    public void PvpButtonShowsAComingSoonCautionBarThatFadesAway()
    {
        Play.Start();
        Play.Tap("PvP");
        Assert.Contains(Str("will_be_updated"), Play.Show());
        Play.Wait(10);
        Assert.DoesNotContain(Str("will_be_updated"), Play.Show());
    }
}
