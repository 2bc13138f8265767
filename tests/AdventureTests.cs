using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

// The adventure tab and its episode popup, the battle, its HUD and its results.
public class AdventureTests
{
    static AdventureStageManager Stage { get { return AdventureStageManager.instance; } }
    static DataController Data { get { return DataController.Instance; } }
    static float CameraX { get { return Stage.battleCamera.transform.position.x; } }
    static bool Shows(string text) { return Play.Show().Contains(text); }

    // A fresh start with the knight at the given level (the first area takes ~35 s at 30), chance fixed.
    static void Start(int level)
    {
        Play.Start();
        Data.SaveHiredHeroLevel(ConstantData.firstHeroId, level);
        Random.InitState(1);
    }

    static List<GameObject> Roots(string prefix)
    {
        return Engine.Roots.Where(o => o != null && o.name.StartsWith(prefix)).OrderBy(o => o.transform.position.x).ToList();
    }

    [Fact]
    public void AdventureTabPagesEpisodesAndOnlyReachedAreasEnterTheirBattle()
    {
        Start(1);
        Play.TapExact("Adventure");
        AreaIcon[] areas = UnityEngine.Object.FindObjectOfType<AdventureTapManager>().areaButtons.Select(b => b.GetComponent<AreaIcon>()).ToArray();
        Assert.Contains("Green Meadow", Play.Show());
        Assert.False(areas[0].lockedIcon.activeSelf);
        Assert.True(areas[1].lockedIcon.activeSelf);

        Play.TapExact("Episode >");
        Assert.Contains("Dark Cave", Play.Show());
        Assert.True(areas[0].lockedIcon.activeSelf && areas[1].lockedIcon.activeSelf);
        // A locked icon keeps no click of the episode shown before it.
        Play.TapExact("1");
        Play.Wait(4);
        Assert.True(Play.MenuOn("Adventure") && Stage.player == null);

        Play.TapExact("< Episode");
        Assert.Contains("Green Meadow", Play.Show());
        Play.TapExact("2");
        Assert.True(Play.MenuOn("Adventure"));
        Play.TapExact("1");
        Assert.True(Play.MenuOn("Battle Adventure"));
        Play.Until(() => Stage.player != null, 4, 0.2f);
        Assert.Equal(1, Stage.currentEpiNo);
        Assert.Equal(1, Stage.currentAreaNo);
    }

    [Fact]
    public void EpisodePopupShowsTheAreaItsEnterStarts()
    {
        Start(1);
        Data.arrivalEpisode = 2;
        Data.SaveArrivalArea(1, 3);
        Data.SaveArrivalArea(2, 2);
        Play.TapExact("Adventure");
        Play.TapExact("Choose episode");
        PopupAdventure popup = UnityEngine.Object.FindObjectOfType<PopupAdventure>();
        // First open: the reached episode at its reached area.
        Assert.Equal("Dark Cave", popup.epiName.text);
        Assert.Equal("2 / 2", popup.areaText.text);
        // Another episode starts at its area 1; a finished episode's arrows stop at its last area.
        Play.TapExact("< Episode", -1);
        Assert.Equal("Green Meadow", popup.epiName.text);
        Assert.Equal("1 / 2", popup.areaText.text);
        Play.TapExact("Area >");
        Assert.Equal("2 / 2", popup.areaText.text);
        Play.TapExact("Area >");
        Assert.Equal("1 / 2", popup.areaText.text);
        Play.TapExact("Enter");
        Assert.True(Play.MenuOn("Battle Adventure"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupAdventure>());
        Assert.Equal(1, Stage.currentEpiNo);
        Assert.Equal(1, Stage.currentAreaNo);
    }

    [Fact]
    public void BattleBringsTheEquippedHeroThroughEachStagesEnemiesThenBossToTheAreaClear()
    {
        Start(30);
        RewardMessenger.Instance.DeliverReward(RewardMessenger.Instance.SetReward("first_clear_1_2"));
        EquipmentController.instance.EquipEquipment(EquipmentController.instance.possessEquipments.Single(e => e.equipment_id == "eq_sword_common"));
        SkillDataController.Instance.SaveEquipSkill(ConstantData.firstHeroId, 0, "sk_fire_dot");
        Play.TapExact("Adventure");
        Play.TapExact("1");
        Assert.True(LoadingDirectionManager.instance.loadingObj.activeSelf);
        Assert.Equal("bgm_meadow", SoundManager.instance.bgmPlayer.clip.name);
        Assert.Equal(new[] { "bg_meadow_1(Clone)", "bg_meadow_2(Clone)" }, Roots("bg_").Select(o => o.name));
        Assert.Equal(15, Roots("platform_grass").Count);

        Play.Until(() => Stage.player != null, 4, 0.2f);
        Assert.False(LoadingDirectionManager.instance.loadingObj.activeSelf);
        Assert.False(Stage.gameSpeedUpBtn.gameObject.activeSelf);
        Stat hero = Stage.player.GetComponent<Stat>();
        var knight = LoadCharacterData.instance.dicCharacters[ConstantData.firstHeroId];
        Assert.Equal(30, hero.level);
        Assert.Equal(knight.hp + 29 * knight.hp_increase_per_level, hero.maxHp);
        Assert.Equal(knight.ad + 29 * knight.ad_increase_per_level + EquipmentController.instance.equipWeapon.ad, hero.ad, 3);
        Assert.Contains(Stage.player.GetComponent<SkillController>().skillList, s => s.id == "sk_fire_dot");

        // Each stage: its normal enemies on their timers; its boss only once the last of them is down.
        var seen = new List<GameObject>();
        var names = new List<string>();
        Play.Until(() =>
        {
            foreach (GameObject enemy in AdventureEnemySpawner.instance.allEnemiesList.Where(e => e != null && !seen.Contains(e)))
            {
                bool boss = enemy.name.StartsWith("king_slime");
                int stageStart = names.Count >= 4 ? 4 : 0;
                if (boss)
                    Assert.True(seen.Skip(stageStart).All(e => e == null || e.GetComponent<Stat>().currentHp <= 0), "a boss came before the last normal enemy fell");
                Assert.True(boss ? enemy.GetComponent<CheckAdventureLastBossDied>() != null
                    : names.Count - stageStart == 2 ? enemy.GetComponent<CheckAdventureLastNormalEnemyDied>() != null
                    : enemy.GetComponent<CheckAdventureNormalEnemyDied>() != null, enemy.name + " has no fitting death check");
                seen.Add(enemy);
                names.Add(enemy.name.Replace("(Clone)", ""));
            }
            return Shows("next area");
        }, 70, 0.2f);
        Assert.Equal(new[] { "slime", "slime", "slime", "king_slime" }, names.Take(4));
        Assert.All(names.Skip(4).Take(3), n => Assert.Contains(n, new[] { "slime", "goblin" }));
        Assert.Equal(new[] { "king_slime" }, names.Skip(7));
        Assert.Contains("Victory", Play.Show());
        Assert.Equal(1f, Time.timeScale);

        // The scenery went along with the camera, which follows the hero.
        Assert.Equal(Stage.player.transform.position.x, CameraX);
        Assert.Equal(2, Roots("bg_").Count);
        Assert.True(Roots("bg_")[1].transform.position.x > 11f);
        Assert.Equal(15, Roots("platform_grass").Count);
        Assert.True(Roots("platform_grass").Last().transform.position.x > CameraX + 15f);
    }

    [Fact]
    public void EachAreaScrollsItsBackgroundsFromTheFirstAgain()
    {
        Start(30);
        Play.TapExact("Adventure");
        Play.TapExact("1");
        Play.Until(() => Stage.player != null && CameraX > 9f, 30, 0.2f);
        Play.TapExact("Pause");
        Play.TapExact("OK");
        Assert.True(Play.MenuOn("Home"));

        Play.TapExact("Adventure");
        Play.TapExact("1");
        Play.Until(() => Stage.player != null && CameraX > 9f, 30, 0.2f);
        Assert.Equal(new[] { "bg_meadow_2(Clone)", "bg_meadow_1(Clone)" }, Roots("bg_").Select(o => o.name));
    }

    [Fact]
    public void HudShowsTheHeroAndItsSkillsUsesOneByHandSpeedsUpAndPausesToTheLobby()
    {
        Start(1);
        SkillDataController.Instance.SaveEquipSkill(ConstantData.firstHeroId, 0, "sk_heal");
        // The speed-up ad of the lottery shop opens the x2 window.
        Play.TapExact("Lottery Shop");
        Play.TapExact("Watch Ad", 2);
        Play.Key("Escape");
        Play.TapExact("Adventure");
        Play.TapExact("1");
        Play.Until(() => Shows("800 / 800"), 4, 0.2f);
        AdventureBattleUIManager hud = AdventureBattleUIManager.instance;
        Assert.Equal(new[] { "30", "10%", "1", "50 %" }, new[] { hud.heroAdText.text, hud.heroPDefText.text, hud.heroAtkSpdText.text, hud.heroCritDmgText.text });
        Assert.Equal(2f, Time.timeScale);
        Play.TapExact("x2");
        Assert.Equal("x1", hud.gameSpeedUpBtxText.text);
        Assert.Equal(1f, Time.timeScale);

        // The knight's three skills and the equipped heal; the heal counts its 8 s down.
        Assert.Equal(new[] { "sk_knight_bash", "sk_knight_guard", "sk_knight_aura", "sk_heal" }, hud.skillIcons.Select(i => i.GetComponent<BattleSkillIcon>().id));
        BattleSkillIcon healIcon = hud.skillIcons[3].GetComponent<BattleSkillIcon>();
        Skill heal = Stage.player.GetComponent<SkillController>().skillList.Single(s => s.id == "sk_heal");
        Play.Wait(3);
        Assert.True(healIcon.cooldownText.gameObject.activeSelf);
        Assert.InRange(int.Parse(healIcon.cooldownText.text), 4, 6);
        Assert.InRange(healIcon.cooldownStencil.fillAmount, 0.5f, 0.75f);

        // Auto off (saved): the ready heal waits for its icon to be tapped.
        Play.TapExact("Auto Skill");
        Assert.False(SkillDataController.Instance.LoadAutoUseCondition());
        Play.Until(() => heal.isWaiting, 6, 0.2f);
        Play.Wait(2);
        Assert.True(heal.isWaiting);
        Assert.False(healIcon.cooldownText.gameObject.activeSelf);
        healIcon.button.Press();
        Play.Until(() => !heal.isWaiting, 10, 0.2f);
        Play.Wait(0.1f);
        Assert.True(healIcon.cooldownText.gameObject.activeSelf);

        // Damage and healing float as numbers over the characters.
        Play.Until(() => Stage.player.GetComponent<DamageCountController>().damageCountText.Any(t => t.enabled && Regex.IsMatch(t.text, @"^(Crit )?-?[\d,]+$")), 5, 0.2f);

        Play.TapExact("Pause");
        Play.TapExact("OK");
        Assert.True(Play.MenuOn("Home"));
        Assert.True(Stage.player == null);
        Play.Wait(1.5f);
        Assert.Empty(Roots("slime"));
        Assert.Equal("bgm_lobby", SoundManager.instance.bgmPlayer.clip.name);
    }

    // ReturnToLobby: leaving before the hero appears stops every loop of the run.
    [Fact]
    public void LeavingBeforeTheHeroAppearsEndsTheRunAndTheNextBattleHasOneSetOfEnemies()
    {
        Start(30);
        foreach (float seconds in new[] { 1f, 1.5f })
        {
            Play.TapExact("Adventure");
            Play.TapExact("1");
            Play.Wait(seconds);
            Play.TapExact("Pause");
            Assert.DoesNotContain("Exception", Play.Output(() => Play.TapExact("OK")));
            Assert.True(Play.MenuOn("Home"));
        }
        Play.Wait(120);
        Assert.True(Stage.player == null);
        Assert.Equal(0, Data.gold);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupClearAdventure>());

        Play.TapExact("Adventure");
        Play.TapExact("1");
        Play.Until(() => Stage.player != null, 4, 0.2f);
        Play.Wait(5.5f);
        Assert.Equal(3, AdventureEnemySpawner.instance.allEnemiesList.Count);
    }

    [Fact]
    public void ClearPaysSavesReportsAndOffersRetryWithFirstClearRewardsOnceThenTheNextArea()
    {
        Start(30);
        int tickets = DungeonDataController.Instance.dungeonTicketCount;
        Play.TapExact("Adventure");
        Play.TapExact("1");
        Play.Until(() => Shows("next area"), 60, 0.2f);
        Assert.InRange(Stage.clearGold, 100, 199);
        Assert.Equal(Stage.clearGold + Stage.clearRewards.Where(r => r.target == "gold").Sum(r => r.amount), Data.gold);
        Assert.Equal(Stage.clearRewards.Where(r => r.target == "crystal").Sum(r => r.amount), Data.crystal);
        Assert.Equal(tickets + 3, DungeonDataController.Instance.dungeonTicketCount);
        Assert.Equal(2, Data.LoadArrivalArea(1));
        Assert.Equal(1, ArchievementDataController.Instance.clear_area_count);
        Assert.Equal(1, Social.Scores["LEADERBOARD_ID_CLEAR_AREA_COUNT"]);
        PopupClearAdventure popup = UnityEngine.Object.FindObjectOfType<PopupClearAdventure>();
        Play.Wait(1.5f);
        Assert.True(popup.getGoldObj.activeInHierarchy && popup.getBootyObj.activeInHierarchy);
        Assert.Equal(Stage.clearGold.ToString(), popup.getGoldValue.text);

        // Retry: an interstitial 6 % of the time (here the draw falls in); no first-clear rewards again.
        Play.Seed(() => Random.Range(0, 100) <= 5);
        Assert.Contains("interstitial shown", Play.Output(() => Play.TapExact("retry")));
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupClearAdventure>());
        Play.Until(() => Shows("next area"), 60, 0.2f);
        Assert.DoesNotContain(Stage.clearRewards, r => r.target == "dungeon_ticket");
        Assert.Equal(tickets + 3, DungeonDataController.Instance.dungeonTicketCount);
        Assert.Equal(2, ArchievementDataController.Instance.clear_area_count);

        Play.TapExact("next area");
        Play.Until(() => Stage.player != null, 4, 0.2f);
        Assert.Equal(1, Stage.currentEpiNo);
        Assert.Equal(2, Stage.currentAreaNo);
    }

    [Fact]
    public void DeadHeroReturnsToTheLobbyWithNothingPaid()
    {
        Start(1);
        Play.TapExact("Adventure");
        Play.TapExact("1");
        Play.Until(() => Stage.player != null, 4, 0.2f);
        Stage.player.GetComponent<Stat>().currentHp = 1;
        Play.Until(() => Play.MenuOn("Home"), 20, 0.2f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PopupClearAdventure>());
        Assert.True(Stage.player == null);
        Assert.Equal(0, Data.gold);
        Assert.Equal(1, Data.LoadArrivalArea(1));
        Play.Wait(1);
        Assert.Empty(Roots("slime"));
    }

    [Fact]
    public void LastAreaOfTheLastEpisodeCountsBothBossesAndThenHasNoNextArea()
    {
        Start(40);
        Data.arrivalEpisode = 15;
        Data.SaveArrivalArea(15, 5);
        Play.TapExact("Adventure");
        Play.TapExact("5");
        Play.Until(() => Shows("next area"), 80, 0.2f);
        // Two stages of four normal enemies; the second stage's first-listed boss only counts its kill.
        Assert.Equal(8, ArchievementDataController.Instance.kill_normal_enemy_count);
        Assert.Equal(3, ArchievementDataController.Instance.kill_boss_enemy_count);
        Assert.Equal(15, Data.arrivalEpisode);

        Play.TapExact("next area");
        Assert.Contains("There are no more areas to explore.", Play.Show());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupClearAdventure>());
        // Lobby: an interstitial 31 % of the time (here the draw falls out).
        Play.Seed(() => Random.Range(0, 100) > 30);
        Assert.DoesNotContain("interstitial", Play.Output(() => Play.TapExact("lobby")));
        Assert.True(Play.MenuOn("Home"));
        Assert.DoesNotContain("Exception", Play.Output(() => Play.TapExact("Adventure")));
        Assert.Contains("Episode 15", Play.Show());
        Assert.All(UnityEngine.Object.FindObjectOfType<AdventureTapManager>().areaButtons, b => Assert.False(b.GetComponent<AreaIcon>().lockedIcon.activeSelf));
    }

    [Fact]
    public void ClearRewardsRollGoldAndOneWeightedRewardAndFirstClearRewardsWhileTheAreaIsNew()
    {
        Play.Start();
        Func<string[]> rewards = () => Stage.clearRewards.Select(r => r.target + (string.IsNullOrEmpty(r.target_id) ? "" : " " + r.target_id) + " " + r.amount).ToArray();
        // clear_reward_prob 40|20|10 against a roll of 0..99: below 40 the first, below 60 the second, from 70 none.
        Play.Seed(() => Random.Range(100, 200) == 150 && Random.Range(0, 100) < 40);
        Stage.SetClearRewards(1, 1);
        Assert.Equal(150, Stage.clearGold);
        Assert.Equal(new[] { "gold 100", "gold 300", "crystal 50", "dungeon_ticket 3" }, rewards());
        Play.Seed(() => { Random.Range(100, 200); int roll = Random.Range(0, 100); return roll >= 40 && roll < 60; });
        Stage.SetClearRewards(1, 1);
        Assert.Equal("crystal 5", rewards()[0]);

        Data.SaveArrivalArea(1, 2);
        Play.Seed(() => { Random.Range(100, 200); return Random.Range(0, 100) >= 70; });
        Stage.SetClearRewards(1, 1);
        Assert.Empty(rewards());
        Play.Seed(() => { Random.Range(150, 300); return Random.Range(0, 100) >= 70; });
        Stage.SetClearRewards(1, 2);
        Assert.Equal(new[] { "equipment eq_sword_common 1", "skill sk_fire_dot 1" }, rewards());
    }

    [Fact]
    public void ClearSavesTheNextAreaAndAfterAnEpisodesLastAreaTheNextEpisodeOnce()
    {
        Play.Start();
        Stage.currentEpiNo = 1;
        Stage.currentAreaNo = 1;
        Stage.ClearArea();
        Assert.Equal(2, Data.LoadArrivalArea(1));
        Assert.Equal(1, Data.arrivalEpisode);

        Stage.currentAreaNo = 2;
        Stage.ClearArea();
        Assert.Equal(3, Data.LoadArrivalArea(1));
        Assert.Equal(2, Data.arrivalEpisode);
        Assert.Equal(1, Data.LoadArrivalArea(2));
        Assert.Equal(1, ArchievementDataController.Instance.arrival_episode);
        Assert.Equal(100, Social.Progress[GPGSIds.achievement]);
        Assert.Equal(1, Social.Scores["LEADERBOARD_ID_ARRIVAL_EPISODE"]);

        // Clearing it again, or an earlier area, takes nothing back and raises nothing twice.
        Stage.ClearArea();
        Stage.currentAreaNo = 1;
        Stage.ClearArea();
        Assert.Equal(3, Data.LoadArrivalArea(1));
        Assert.Equal(2, Data.arrivalEpisode);
        Assert.Equal(1, ArchievementDataController.Instance.arrival_episode);
        Assert.Equal(4, ArchievementDataController.Instance.clear_area_count);
    }
}
