/*
 * Reads one stage's enemy and boss lineup from the area table and spawns each one on a delay, just
 * ahead of the hero. SetAppearEnemiesInfo refills the spawn lists and levels and then starts the
 * normal enemies at once. Bosses start only when SpawnBosses is called from outside this class.
 * Each spawn coroutine waits for its time, builds the character from its prefab and stats, aims it
 * at the player, attaches a death watcher and records it in allEnemiesList, which the stage
 * manager walks on failure and teardown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdventureEnemySpawner : MonoBehaviour
{
    // 싱글톤 Instance, Awake 메서드
    public static AdventureEnemySpawner instance = null;

    // 플레이어 Transform, 적 레벨
    private Transform playerTransform;
    /// <summary>
    /// Both levels come from the matching stage row and are passed to SetStat for every normal
    /// enemy or boss spawned afterwards.
    /// </summary>
    private int enemyLevel;
    private int bossLevel;
    // 플레이어 Pos로부터 등장 적 Pos X
    public float appearEnemyPosXFromPlayer;

    // 적 스폰 정보 리스트
    private List<int> appearEnemyList = new List<int>();
    /// <summary>
    /// Each time is a delay in seconds, measured from when SpawnEnemies starts its coroutines, and
    /// each entry yields one enemy; ids are drawn at random from appearEnemyList, so the two lists
    /// need not be the same length.
    /// </summary>
    private List<float> enemySpawnTimeList = new List<float>();

    // 보스 스폰 정보 리스트
    private List<int> appearBossList = new List<int>();
    /// <summary>
    /// Boss ids and times are paired by index in SpawnBosses, so every time entry needs an id at
    /// the same index.
    /// </summary>
    private List<float> bossSpawnTimeList = new List<float>();

    // 등장한 모든 적들 리스트
    public List<GameObject> allEnemiesList = new List<GameObject>();

    // 스폰된 일반 적 수
    private int normalEnemyCount;

    /// <summary>
    /// The first spawner to wake becomes instance; later ones stay alive but never replace it.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // 적, 보스 스폰 정보 세팅
    public void SetAppearEnemiesInfo(int epiNo, int areaNo, int stageNo)
    {
        // Forgets the enemies recorded for earlier stages, so only enemies spawned from here on
        // are tracked.
        allEnemiesList.Clear();

        appearEnemyList.Clear();
        enemySpawnTimeList.Clear();
        appearBossList.Clear();
        bossSpawnTimeList.Clear();

        // Every row is scanned; rows matching episode, area and stage all append their ids and
        // times, and the levels come from the last match visited. With no match the lists stay
        // empty.
        foreach (KeyValuePair<int, LoadAdventureAreaData.AreaData> pair in LoadAdventureAreaData.instance.dicData)
        {
            if (pair.Value.episode == epiNo)
            {
                if (pair.Value.area == areaNo)
                {
                    if (pair.Value.stage == stageNo)
                    {
                        enemyLevel = pair.Value.enemyLevel;
                        bossLevel = pair.Value.bossLevel;

                        for (int i = 0; i < pair.Value.appearNormalEnemy.Length; i++)
                        {
                            appearEnemyList.Add(pair.Value.appearNormalEnemy[i]);
                        }

                        for (int i = 0; i < pair.Value.normalEnemySpawnTime.Length; i++)
                        {
                            enemySpawnTimeList.Add(pair.Value.normalEnemySpawnTime[i]);
                        }

                        for (int i = 0; i < pair.Value.appearBoss.Length; i++)
                        {
                            appearBossList.Add(pair.Value.appearBoss[i]);
                        }

                        for (int i = 0; i < pair.Value.bossSpawnTime.Length; i++)
                        {
                            bossSpawnTimeList.Add(pair.Value.bossSpawnTime[i]);
                        }
                    }
                }
            }
        }

        // Normal enemies begin as soon as the lists are filled.
        SpawnEnemies();
    }

    // 적 스폰
    public void SpawnEnemies()
    {
        normalEnemyCount = 0;

        // All coroutines start together and each waits its own delay, so times are offsets from
        // now, not gaps: times {2, 5} spawn enemies at 2 s and 5 s.
        for (int i = 0; i < enemySpawnTimeList.Count; i++)
        {
            // Each slot picks its id independently, so the same enemy can appear several times.
            int enemyId = appearEnemyList[Random.Range(0, appearEnemyList.Count)];
            StartCoroutine(SpawnNormalEnemy(enemyId, enemySpawnTimeList[i], enemyLevel));
        }
    }

    public IEnumerator SpawnNormalEnemy(int id, float spawnTime, int level)
    {
        yield return new WaitForSeconds(spawnTime);

        // If the hero is gone when the delay ends, this enemy is skipped and not counted.
        if (AdventureStageManager.instance.player != null)
        {
            // The count follows spawn order, which is set by the delays rather than list order.
            normalEnemyCount++;

            playerTransform = AdventureStageManager.instance.player.transform;

            GameObject enemy = Instantiate((GameObject)Resources.Load("Prefabs/Characters/" + LoadCharacterData.instance.dicCharacters[id].model));
            enemy.tag = "Enemy";
            enemy.transform.localScale = new Vector3(LoadCharacterData.instance.dicCharacters[id].size, LoadCharacterData.instance.dicCharacters[id].size, 1f);
            // Placed appearEnemyPosXFromPlayer units along x from the hero, at the hero's height.
            enemy.transform.position = new Vector2(playerTransform.position.x + appearEnemyPosXFromPlayer, playerTransform.position.y);

            enemy.GetComponent<Stat>().SetStat(id, level);
            enemy.GetComponent<SkillController>().SetSkills(id);
            enemy.GetComponent<SearchTarget>().target = Range.Target.Player;
            enemy.AddComponent<GiveBooty>();

            // The spawn that brings the count up to the number of spawn times gets the last-enemy
            // watcher: with 3 times, spawns 1 and 2 get CheckAdventureNormalEnemyDied and spawn 3
            // gets CheckAdventureLastNormalEnemyDied.
            if (normalEnemyCount < enemySpawnTimeList.Count)
            {
                enemy.AddComponent<CheckAdventureNormalEnemyDied>();
            }
            else
            {
                enemy.AddComponent<CheckAdventureLastNormalEnemyDied>();
            }

            allEnemiesList.Add(enemy);
        }
    }

    /// <summary>
    /// Starts one delayed boss spawn per time entry, using the boss level stored by
    /// SetAppearEnemiesInfo.
    /// </summary>
    public void SpawnBosses()
    {
        for (int i = 0; i < bossSpawnTimeList.Count; i++)
        {
            StartCoroutine(SpawnBoss(appearBossList[i], bossSpawnTimeList[i], bossLevel, i == appearBossList.Count - 1));
        }
    }

    private IEnumerator SpawnBoss(int id, float spawnTime, int level, bool isLastBoss)
    {
        yield return new WaitForSeconds(spawnTime);

        if (AdventureStageManager.instance.player != null)
        {
            playerTransform = AdventureStageManager.instance.player.transform;

            GameObject boss = Instantiate((GameObject)Resources.Load("Prefabs/Characters/" + LoadCharacterData.instance.dicCharacters[id].model));
            boss.tag = "Enemy";
            boss.transform.localScale = new Vector3(LoadCharacterData.instance.dicCharacters[id].size, LoadCharacterData.instance.dicCharacters[id].size, 1f);
            boss.transform.position = new Vector2(playerTransform.position.x + appearEnemyPosXFromPlayer, playerTransform.position.y);

            boss.GetComponent<Stat>().SetStat(id, level);
            boss.GetComponent<SkillController>().SetSkills(id);
            boss.GetComponent<SearchTarget>().target = Range.Target.Player;
            boss.AddComponent<GiveBooty>();

            allEnemiesList.Add(boss);

            // Only the boss listed last is treated as the final boss. Its Stat is handed to the
            // stage manager as lastBoss, and it gets the last-boss death watcher.
            if (isLastBoss)
            {
                AdventureStageManager.instance.lastBoss = boss.GetComponent<Stat>();

                boss.AddComponent<CheckAdventureLastBossDied>();
            }
            else
            {
                boss.AddComponent<CheckAdventureBossDied>();
            }
        }
    }
}
