// The rules the fight rests on, run by the game's own combat code: the program is started, and
// characters come from their prefabs the way AdventureStageManager and AdventureEnemySpawner make
// them (or, in the first test, a real adventure area brings them out).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;
using Detail = Buff.TypeDetail;

public class BattleRulesTests
{
    static void Begin() { Play.Start(); Random.InitState(7); }

    // As the spawners do: instantiate the model's prefab, tag, size, place, stats, skills, target side.
    static Stat Spawn(int id, string tag, float x, int level = 1)
    {
        var data = LoadCharacterData.instance.dicCharacters[id];
        var go = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/Characters/" + data.model));
        go.tag = tag;
        go.transform.localScale = new Vector3(data.size, data.size, 1f);
        go.transform.position = new Vector2(x, 0f);
        go.GetComponent<Stat>().SetStat(id, level);
        go.GetComponent<SkillController>().SetSkills(id);
        go.GetComponent<SearchTarget>().target = tag == "Player" ? Range.Target.Enemy : Range.Target.Player;
        return go.GetComponent<Stat>();
    }

    // An enemy that stands (moveSpeed 0) and, as the battle's end leaves enemies, never strikes.
    static Stat Dummy(int id, float x, int level)
    {
        Stat s = Spawn(id, "Enemy", x, level);
        s.GetComponent<CharacterFsm>().moveSpeed = 0f;
        Engine.Step();
        s.GetComponent<CharacterFsm>().isBattleEnd = true;
        return s;
    }

    // What SkillController hands a target for each buff-like hit.
    static void Give(Stat s, Action<Buff> set)
    {
        Buff buff = s.gameObject.AddComponent<Buff>();
        set(buff);
        s.buffController.TakeBuff(buff);
    }

    static List<float> Hits(Stat s)
    {
        var hits = new List<float>();
        s.HpChange += (value, isCrit) => hits.Add(value);
        return hits;
    }

    static void Equip(string skill) { SingletonComponent<SkillDataController>.Instance.SaveEquipSkill(10001, 0, skill); }

    static float X(Component c) { return c.transform.position.x; }

    [Fact]
    public void InAnAreaTheHeroFindsWalksToAndStrikesAnEnemyTillItDiesAndIsDestroyed()
    {
        Begin();
        Play.Tap("Adventure");
        Play.Tap("1");
        var enemies = AdventureEnemySpawner.instance.allEnemiesList;
        Play.Until(() => enemies.Count > 0, 5f);
        Stat hero = AdventureStageManager.instance.player.GetComponent<Stat>(), slime = enemies[0].GetComponent<Stat>();
        float heroX = X(hero), slimeX = X(slime);
        Play.Wait(0.5f);
        Assert.Same(slime.GetComponent<Collider2D>(), hero.GetComponent<SearchTarget>().closestTarget);
        Assert.Same(hero.GetComponent<Collider2D>(), slime.GetComponent<SearchTarget>().closestTarget);
        Assert.True(X(hero) > heroX && X(slime) < slimeX && slime.transform.localScale.x < 0);
        // The knight stops 1.5 away (its attackRange), the slime walks on to its own 1.2.
        Play.Until(() => slime.GetComponent<SkillController>().isAttackState, 4f);
        Assert.InRange(X(slime) - X(hero), 1.1f, 1.2f);
        Assert.True(hero.GetComponent<SkillController>().isAttackState);
        int deaths = 0;
        slime.CharacterDie += () => deaths++;
        Play.Until(() => slime.currentHp <= 0, 5f);
        Assert.True(hero.currentHp < hero.maxHp);
        Play.Until(() => !slime.GetComponent<Collider2D>().enabled, 0.1f);
        Play.Until(() => slime == null, 1.1f);
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void AHitSpendsBarrierThenLosesDefencePercentDownToOneAndACritAddsCritDamage()
    {
        Begin();
        Stat knight = Spawn(10001, "Player", 0f), goblin = Spawn(20002, "Enemy", 1.2f);
        Engine.Step();
        Give(knight, b => b.SetBuff(Detail.crit_prob, 200, 0, 60, ""));
        Give(goblin, b => b.SetBarrier(60, 60, "fx_barrier"));
        var hits = new List<string>();
        goblin.HpChange += (value, isCrit) => hits.Add(value + (isCrit ? " crit" : ""));
        // Every strike crits: 30 ad x 1.5 = 45, all of it taken by the barrier.
        Play.Until(() => goblin.barrier < 60, 2f);
        Assert.Equal(15f, goblin.barrier);
        Assert.Equal(140f, goblin.currentHp);
        Assert.Empty(hits);
        // The next 45: 15 to the barrier, 30 less the goblin's 5 % defence.
        Play.Until(() => hits.Count == 1, 1.5f);
        Assert.Equal(0f, goblin.barrier);
        Assert.Equal("28.5 crit", hits[0]);
        // Defence is clamped at 100, and a hit still takes 1.
        Give(goblin, b => b.SetBuff(Detail.p_def, 1000, 0, 60, ""));
        Play.Until(() => hits.Count == 2, 1.5f);
        Assert.Equal("1 crit", hits[1]);
        Assert.Equal(110.5f, goblin.currentHp, 3);
    }

    [Fact]
    public void HitsSpendTheOldestBarrierFirstAndAnEndingBarrierTakesOnlyItsRest()
    {
        Begin();
        Stat knight = Spawn(10001, "Player", 0f);
        Engine.Step();
        Give(knight, b => b.SetBarrier(50, 1, "fx_barrier"));
        Give(knight, b => b.SetBarrier(30, 2, "fx_barrier"));
        knight.TakeDamage(60, false);
        Assert.Equal(20f, knight.barrier);
        Play.Wait(1.1f);
        Assert.Equal(20f, knight.barrier);
        knight.TakeDamage(5, false);
        Play.Wait(1f);
        Assert.Equal(0f, knight.barrier);
    }

    static float[] Stats(Stat s) { return new[] { s.ad, s.p_def, s.atkSpd, s.crit_prob, s.crit_dmg, s.maxHp }; }

    [Fact]
    public void BuffsAndDebuffsAddFlatThenPercentAreClampedAndWearOff()
    {
        Begin();
        Stat knight = Spawn(10001, "Player", 0f);
        Play.Wait(0.2f);
        Assert.Equal(new float[] { 30, 10, 1, 20, 50, 800 }, Stats(knight));
        Give(knight, b => b.SetBuff(Detail.ad, 10, 50, 1, "fx_buff"));
        Give(knight, b => b.SetDebuff(Detail.p_def, 2, 50, 1, "fx_debuff"));
        Give(knight, b => b.SetDebuff(Detail.atk_spd, 5, 0, 1, ""));
        Give(knight, b => b.SetBuff(Detail.crit_prob, 100, 0, 1, ""));
        Give(knight, b => b.SetDebuff(Detail.crit_dmg, 100, 0, 1, ""));
        Give(knight, b => b.SetDebuff(Detail.max_hp, 1000, 0, 1, ""));
        Assert.Equal(new float[] { 55, 3, 0.1f, 100, 0, 1 }, Stats(knight));
        Play.Wait(1.1f);
        Assert.Equal(new float[] { 30, 10, 1, 20, 50, 800 }, Stats(knight));
        Give(knight, b => b.SetDebuff(Detail.ad, 100, 0, 1, ""));
        Give(knight, b => b.SetBuff(Detail.p_def, 200, 0, 1, ""));
        Give(knight, b => b.SetBuff(Detail.atk_spd, 10, 0, 1, ""));
        Assert.Equal(new float[] { 1, 100, 5, 20, 50, 800 }, Stats(knight));
    }

    [Fact]
    public void DamageOverTimeTicksDotCountTimesThroughDefence()
    {
        Begin();
        Stat goblin = Spawn(20002, "Enemy", 0f);
        Engine.Step();
        // The dot rolls a crit on the holder's own chance: with crit_dmg 0 a crit adds nothing.
        Give(goblin, b => b.SetDebuff(Detail.crit_dmg, 100, 0, 60, ""));
        var hits = Hits(goblin);
        Give(goblin, b => b.SetDotDmg(10, 4, 4, "fx_poison"));
        Transform body = goblin.transform.Find("anchor").Find("body");
        Assert.Equal(1, body.childCount);
        Play.Wait(0.9f);
        Assert.Empty(hits);
        Play.Wait(3.2f);
        Assert.Equal(new[] { 9.5f, 9.5f, 9.5f, 9.5f }, hits.Select(h => (float)Math.Round(h, 3)));
        Assert.Equal(0, body.childCount);
        Play.Wait(2f);
        Assert.Equal(102f, goblin.currentHp, 3);
        // Its ticks spread over its time even where the time is no whole multiple of the count.
        Give(goblin, b => b.SetDotDmg(10, 3, 2, ""));
        Play.Wait(1.2f);
        Assert.Equal(4, hits.Count);
        Play.Wait(1.9f);
        Assert.Equal(6, hits.Count);
    }

    [Fact]
    public void TheTimeSkillHealComesEveryEightSecondsAndNeverLiftsHpAboveMax()
    {
        Begin();
        Equip("sk_heal");
        Stat knight = Spawn(10001, "Player", 0f);
        Dummy(20103, 1.5f, 5);
        float start = Time.time;
        // Heals crit: (20 + 8 % of 800) x 1.5 = 126.
        Give(knight, b => b.SetBuff(Detail.crit_prob, 200, 0, 60, ""));
        knight.TakeDamage(150, false);
        Assert.Equal(665f, knight.currentHp, 3);
        var heals = new List<float>();
        knight.HpChange += (value, isCrit) => { if (value < 0) heals.Add(Time.time - start); };
        Play.Until(() => heals.Count == 1, 10f);
        Assert.InRange(heals[0], 8f, 9.5f);
        Assert.Equal(791f, knight.currentHp, 3);
        Play.Until(() => heals.Count == 2, 10f);
        Assert.Equal(800f, knight.currentHp);
    }

    [Fact]
    public void PassiveAttackCountAndAttackedCountSkillsFireByTheirConditions()
    {
        Begin();
        Stat knight = Spawn(10001, "Player", 0f), slime = Spawn(20001, "Enemy", 1.2f, 30);
        SkillController skills = knight.GetComponent<SkillController>();
        Skill guard = knight.GetComponents<Skill>().Single(s => s.id == "sk_knight_guard");
        int attacks = 0, attacked = 0, attackedAtGuard = -1;
        skills.NormalAttackCalled += () => attacks++;
        knight.Attacked += () => attacked++;
        // A bash is 10 + 150 % of ad (55, crit 82.5); a plain strike 30 (crit 45).
        var bashes = new List<int>();
        slime.HpChange += (value, isCrit) => { if (value >= 55) bashes.Add(attacks); };
        Play.Wait(0.2f);
        Assert.Equal(20f, knight.crit_prob);
        float barrier = 0;
        Play.Until(() =>
        {
            if (attackedAtGuard < 0 && skills.useSkillList.Contains(guard)) attackedAtGuard = attacked;
            barrier = Math.Max(barrier, knight.barrier);
            return bashes.Count >= 2 && barrier > 0;
        }, 15f);
        Assert.Equal(new[] { 3, 6 }, bashes.Take(2));
        Assert.Equal(5, attackedAtGuard);
        Assert.Equal(80f, barrier);
    }

    [Fact]
    public void PushAndStunStopTheTargetForTheirTime()
    {
        Begin();
        Equip("sk_stun_strike");
        Stat knight = Spawn(10001, "Player", 0f), slime = Spawn(20001, "Enemy", 1.2f, 30);
        CharacterFsm fsm = slime.GetComponent<CharacterFsm>();
        SkillController skills = slime.GetComponent<SkillController>();
        float x = 0;
        Play.Until(() => { if (!fsm.isPushed) x = X(slime); return fsm.isPushed; }, 6f);
        Play.Wait(0.6f);
        // The bash's push of 2 along the knight's facing, doubled, runs down over half a second.
        Assert.InRange(X(slime) - x, 0.9f, 1f);
        Assert.True(fsm.isPushed);
        Assert.False(skills.isAttackState);
        Play.Wait(0.5f);
        Assert.False(fsm.isPushed);
        Play.Until(() => fsm.isStunned, 4f);
        Transform head = slime.transform.Find("anchor").Find("head");
        Play.Until(() => head.childCount > 0, 0.2f);
        Assert.Equal("stun(Clone)", head.GetChild(0).name);
        Assert.False(skills.isAttackState);
        var knightHits = Hits(knight);
        Play.Wait(1.3f);
        Assert.True(fsm.isStunned);
        Assert.Empty(knightHits);
        Play.Until(() => !fsm.isStunned, 0.3f);
        Play.Until(() => head.childCount == 0, 0.2f);
        Play.Until(() => knightHits.Count > 0, 4f);
    }

    [Fact]
    public void AUnitWalkingWithNoTargetStandsWhileStunned()
    {
        Begin();
        Stat knight = Spawn(10001, "Player", 0f);
        Play.Wait(0.5f);
        Assert.True(X(knight) > 0);
        Give(knight, b => b.SetStun(1, ""));
        Play.Wait(0.1f);
        float x = X(knight);
        Play.Wait(0.8f);
        Assert.Equal(x, X(knight));
    }

    [Fact]
    public void TheRadarLosesItsTargetWhenItsBoxTurnsEmpty()
    {
        Begin();
        // Away from the lobby's colliders, so that the box can turn empty.
        var radar = new GameObject("radar").AddComponent<SearchTarget>();
        radar.transform.position = new Vector2(500f, 0f);
        radar.target = Range.Target.Enemy;
        Stat goblin = Spawn(20002, "Enemy", 503f);
        Engine.Step();
        Assert.True(radar.isTargetInRange);
        goblin.transform.position = new Vector2(600f, 0f);
        Engine.Step();
        Assert.False(radar.isTargetInRange);
    }

    [Fact]
    public void ImmunitiesBlockStunPushDamageBuffsAndDebuffsTillTheyEnd()
    {
        Begin();
        Equip("sk_stun_strike");
        Stat knight = Spawn(10001, "Player", 0f), slime = Spawn(20001, "Enemy", 1.2f, 30);
        Engine.Step();
        foreach (var type in new[] { Buff.ImmuneType.cc, Buff.ImmuneType.p_dmg, Buff.ImmuneType.buff, Buff.ImmuneType.debuff })
            Give(slime, b => b.SetImmune(type, 10, "fx_immune"));
        Give(slime, b => b.SetBuff(Detail.ad, 10, 0, 20, ""));
        Give(slime, b => b.SetDebuff(Detail.atk_spd, 0.5f, 0, 20, ""));
        var hits = Hits(slime);
        int attacks = 0;
        knight.GetComponent<SkillController>().NormalAttackCalled += () => attacks++;
        CharacterFsm fsm = slime.GetComponent<CharacterFsm>();
        float start = Time.time;
        Play.Until(() =>
        {
            Assert.False(fsm.isPushed || fsm.isStunned);
            return Time.time - start > 9.5f;
        }, 10f);
        Assert.True(attacks >= 6);
        Assert.All(hits, h => Assert.Equal(0f, h));
        Assert.Equal(new float[] { 525, 35, 0.8f }, new[] { slime.currentHp, slime.ad, slime.atkSpd });
        Play.Wait(1f);
        Assert.False(slime.immunePDmg || slime.immuneStun || slime.immunePush || slime.immuneBuff || slime.immuneDebuff);
        Play.Until(() => slime.currentHp < 525f, 2f);
    }

    [Fact]
    public void ASummonIsOfTheCastersSideAndLevelBesideItAndFights()
    {
        Begin();
        Stat mage = Spawn(10003, "Player", 0f, 3), golem = Dummy(20103, 3f, 5);
        float start = Time.time;
        Stat wolf = null;
        Play.Until(() => (wolf = Engine.Roots.Select(r => r.GetComponent<Stat>()).FirstOrDefault(s => s != null && s.id == 30001)) != null, 18f);
        // Queued at 15 s, it waits for the action under way and any skill queued before it.
        Assert.InRange(Time.time - start, 15f, 17.5f);
        Assert.True(wolf.CompareTag("Player") && wolf.GetComponent<SearchTarget>().target == Range.Target.Enemy);
        Assert.Equal(X(mage) + 1.5f, X(wolf), 3);
        Assert.Equal(new float[] { 3, 240 }, new[] { wolf.level, wolf.maxHp });
        Assert.NotNull(wolf.GetComponent<CheckSummonCharacterDied>());
        // The wolf's strike: 12 + 2 levels x 1.5 ad, less the golem's 15 % defence (or its crit).
        var hits = Hits(golem);
        Play.Until(() => hits.Any(h => Math.Abs(h - 12.75f) < 0.01f || Math.Abs(h - 19.125f) < 0.01f), 3f);
    }

    [Fact]
    public void ACloseEnemyStrikeHitsTheNearestFoeAndAnEnemyStrikeAllInRange()
    {
        Begin();
        Spawn(10001, "Player", 0f);
        Stat near = Spawn(20001, "Enemy", 1f, 30), far = Spawn(20001, "Enemy", 1.8f, 30);
        Spawn(10003, "Player", 100f);
        Stat first = Spawn(20001, "Enemy", 103f, 30), second = Spawn(20001, "Enemy", 103.4f, 30);
        Play.Until(() => near.currentHp < near.maxHp, 2f);
        Assert.Equal(far.maxHp, far.currentHp);
        Play.Until(() => first.currentHp < first.maxHp, 2f);
        Assert.True(second.currentHp < second.maxHp);
    }
}
