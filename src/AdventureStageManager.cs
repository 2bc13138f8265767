/*
 * Runs one adventure battle. It builds an episode's endlessly recycled background and ground,
 * spawns the hero, and hands each stage's enemies to AdventureEnemySpawner. It then settles the
 * area as cleared or failed. OpenFirstAdventureStage starts everything, and OpenNextAdventureStage
 * advances stage by stage until no stage row remains, which leads to ClearArea paying rewards,
 * saving progress and raising AdventureBattleEnd. The hero appears only after a three-second
 * delay, and enemy setup and scrolling both wait until player is non-null. GoToNextArea,
 * RetryThisArea and ReturnToLobby tear the battle down the same way before moving on.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class AdventureStageManager : MonoBehaviour
{
    // 싱글톤 Instance, Awake 메서드
    public static AdventureStageManager instance = null;

    // Battle Camera
    public Camera battleCamera;

    // Player, Background, Platform Start Pos
    public Vector2 playerStartPos;
    public Vector2 backgroundStartPos;
    public Vector2 platformStartPos;

    // 배경, 플랫폼
    private List<GameObject> backgroundPrefabs = new List<GameObject>();
    /// <summary>
    /// backgroundPrefabs holds the episode's loaded prefabs in order; backgrounds holds the live
    /// instances that BgAndPlatform recycles.
    /// </summary>
    private List<GameObject> backgrounds = new List<GameObject>();
    /// <summary>
    /// The single ground prefab that every platform tile is cloned from.
    /// </summary>
    private GameObject platform;
    private List<GameObject> platforms = new List<GameObject>();

    // 배틀 스피드
    public float battleSpeed;

    // 현재 소환된 Player (Clone)
    [HideInInspector]
    public GameObject player;

    // 로딩 방향 연출 객체
    private GameObject loadingDirection;
    public Transform loadingDirectionTrf;

    // 현재 에피소드, 에리어, 스테이지 번호
    public int currentEpiNo;
    public int currentAreaNo;
    private int currentStageNo;
    /// <summary>
    /// Index of the next background prefab placed while scrolling; it wraps to 0 at
    /// backgroundPrefabs.Count and is reset when a new area opens.
    /// </summary>
    private int currentBgNo;

    // AreaMode 마지막 Boss
    public Stat lastBoss;

    // Battle Area 배경 생성, 플랫폼 생성 코루틴
    private Coroutine bgAndPlatformGenerator;

    // GameSpeedUp Btn
    public Button gameSpeedUpBtn;

    // ClearArea Gold, Area Info
    public int clearGold;
    /// <summary>
    /// clearCrystal grows through PlusGetCrystal and is zeroed when an area opens and in
    /// FailedClearArea, while clearGold is replaced by the roll in SetClearRewards.
    /// </summary>
    public int clearCrystal;
    /// <summary>
    /// Computed in ClearArea and read by GoToNextArea, so it holds a meaningful value only after a
    /// clear.
    /// </summary>
    public int maxAreaNo;
    public List<RewardData> clearRewards = new List<RewardData>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        battleSpeed = 1f;
    }

    // AreaMode 시작 함수
    public void OpenFirstAdventureStage(int epiNo, int areaNo)
    {
        currentEpiNo = epiNo;
        currentAreaNo = areaNo;
        currentStageNo = 1;
        clearCrystal = 0;
        // 현재 Area 정보 (Episode, Area, Stage No) UI 세팅
        SetAdventureUI(epiNo, areaNo, currentStageNo);
        // 배경 (Background Gameobject List) 생성
        SetBackground(epiNo);
        // 플랫폼 (Platform Gameobject List) 생성
        SetPlatform(epiNo);
        // Only the entry whose key equals epiNo starts the loading transition, using that
        // episode's bgm.
        foreach (KeyValuePair<int, LoadAdventureEpisodeData.EpisodeData> pair in LoadAdventureEpisodeData.instance.dicData)
        {
            if (pair.Key == epiNo)
            {
                StartCoroutine(LoadingDirectionManager.instance.LoadingDirection(pair.Value.bgm));
            }
        }

        // 플레이어 Instantiate 후 스탯, 스킬 세팅
        StartCoroutine(SetAdventureUIHero(epiNo, areaNo));
        // Runs alongside hero setup; SetEnemies itself waits until the hero exists.
        StartCoroutine(SetEnemies(epiNo, areaNo, currentStageNo));

        // BgAndPlatform 함수를 bgAndPlatformGenerator 위치에 할당
        bgAndPlatformGenerator = StartCoroutine(BgAndPlatform());
    }

    public void OpenNextAdventureStage()
    {
        player.GetComponent<CharacterFsm>().firstSearchTarget = false;
        currentStageNo++;
        bool isNextStageExist = false;

        // The next stage exists only if some row matches episode, area and the incremented number;
        // in an area with stages 1 to 3, finishing stage 3 looks for stage 4, finds none and
        // clears the area.
        foreach (KeyValuePair<int, LoadAdventureAreaData.AreaData> pair in LoadAdventureAreaData.instance.dicData)
        {
            if (pair.Value.episode == currentEpiNo)
            {
                if (pair.Value.area == currentAreaNo)
                {
                    if (pair.Value.stage == currentStageNo)
                    {
                        isNextStageExist = true;
                    }
                }
            }
        }

        if (isNextStageExist)
        {
            SetAdventureUI(currentEpiNo, currentAreaNo, currentStageNo);
            StartCoroutine(SetEnemies(currentEpiNo, currentAreaNo, currentStageNo));
        }
        else
        {
            StartCoroutine(ClearAreaDirection());
        }
    }

    // 획득 골드 누적
    public void PlusGetGold(int getGold)
    {
        clearGold += getGold;
    }

    public void PlusGetCrystal(int getCrystal)
    {
        clearCrystal += getCrystal;
    }

    public void SetClearRewards(int epiNo, int areaNo)
    {
        clearGold = 0;
        clearRewards.Clear();

        // If no row matches, the default AreaData values are used for the gold and rewards.
        LoadAdventureAreaData.AreaData areaData = new LoadAdventureAreaData.AreaData();

        // The stage field is ignored, so the last row of this episode and area in enumeration
        // order supplies the clear data.
        foreach (KeyValuePair<int, LoadAdventureAreaData.AreaData> pair in LoadAdventureAreaData.instance.dicData)
        {
            if (pair.Value.episode == epiNo)
            {
                if (pair.Value.area == areaNo)
                {
                    areaData = pair.Value;
                }
            }
        }

        // The int overload excludes the maximum: min 100 and max 200 give 100 to 199.
        clearGold = UnityEngine.Random.Range(areaData.clear_min_gold, areaData.clear_max_gold);

        if (areaData.clear_reward != null)
        {
            // Weighted pick of at most one reward: rand is an int from 0 to 99 and probabilities
            // add up until they pass it. With probs {50, 30, 20} and rand 65, the totals are 50,
            // then 80, so reward 1 is chosen; if the probabilities sum to rand or less, nothing is
            // picked.
            float rand = UnityEngine.Random.Range(0, 100);
            float totalProbability = 0;

            for (int i = 0; i < areaData.clear_reward_prob.Length; i++)
            {
                totalProbability += areaData.clear_reward_prob[i];

                if (rand < totalProbability)
                {
                    clearRewards.AddRange(RewardMessenger.Instance.SetReward(areaData.clear_reward[i]));
                    break;
                }
            }
        }

        // First-clear rewards apply while the saved arrival area for this episode is at or below
        // the cleared area: with arrival 3, clearing area 3 grants them, clearing area 2 does not.
        if (DataController.Instance.LoadArrivalArea(epiNo) <= areaNo)
        {
            if (areaData.first_clear_reward != null)
            {
                for (int i = 0; i < areaData.first_clear_reward.Length; i++)
                {
                    clearRewards.AddRange(RewardMessenger.Instance.SetReward(areaData.first_clear_reward[i]));
                }
            }
        }
    }

    // AdventureBattle 종료 이벤트
    public event System.Action AdventureBattleEnd;

    // AdventureBattle 종료 (AreaClear 연출 동안 Time Scale Down Up)
    IEnumerator ClearAreaDirection()
    {
        // WaitForSeconds counts scaled time, so at 0.2 the one-second wait lasts about five real
        // seconds.
        Time.timeScale = 0.2f;

        yield return new WaitForSeconds(1f);

        Time.timeScale = 1f;

        ClearArea();
    }

    // AdventureBattle 종료 후 보상 정보
    public void ClearArea()
    {
        maxAreaNo = 0;

        SetClearRewards(currentEpiNo, currentAreaNo);

        // Gold is added straight to the saved total; the item rewards go through DeliverReward.
        DataController.Instance.gold += clearGold;

        // 보상 지급
        RewardMessenger.Instance.DeliverReward(clearRewards);

        // 업적 - Clear Area Count Plus
        ArchievementDataController.Instance.SaveArchievementDataValue(ArchievementData.Type.clear_area_count, ArchievementDataController.Instance.clear_area_count + 1);
        // 리더보드 - 클리어 횟수 순위 전송
        GooglePlayLeaderBoardController.Instance.SaveLeaderBoardScore(ArchievementData.Type.clear_area_count);

        // 최대 에리어 번호 검색
        foreach (KeyValuePair<int, LoadAdventureAreaData.AreaData> pair in LoadAdventureAreaData.instance.dicData)
        {
            // maxAreaNo ends as the area of the last row of this episode in enumeration order.
            if (pair.Value.episode == currentEpiNo)
            {
                maxAreaNo = pair.Value.area;
            }
        }
        
        // 에리어 도달  정보 갱신
        if (currentAreaNo + 1 <= maxAreaNo)
        {
            // The next area in the same episode becomes reachable.
            DataController.Instance.SaveArrivalArea(currentEpiNo, currentAreaNo + 1);
        }
        else if (currentAreaNo + 1 > maxAreaNo)
        {
            // Only on reaching a new episode: arrivalEpisode rises by one, the episode achievement
            // counter advances, and every Google achievement whose type_detail equals the new
            // episode count is reported at 100. The leaderboard score is then sent.
            if (currentEpiNo + 1 > DataController.Instance.arrivalEpisode && currentEpiNo + 1 <= LoadAdventureEpisodeData.instance.dicData.Count)
            {
                DataController.Instance.arrivalEpisode += 1;

                // 업적 - 에피소드 도달 카운트
                ArchievementDataController.Instance.SaveArchievementDataValue(
                    ArchievementData.Type.arrival_episode,
                    ArchievementDataController.Instance.arrival_episode + 1
                );

                // 구글 에피소드 업적
                foreach (KeyValuePair<int, ArchievementData> pair in LoadArchievementData.instance.dicData)
                {
                    if (pair.Value.type == ArchievementData.Type.arrival_episode)
                    {
                        if (pair.Value.type_detail == DataController.Instance.arrivalEpisode)
                        {
                            Social.ReportProgress(pair.Value.google_archievement_id, 100, (bool success) => { });
                        }
                    }
                }

                // 리더보드 - 에피소드 도달 순위 전송
                GooglePlayLeaderBoardController.Instance.SaveLeaderBoardScore(ArchievementData.Type.arrival_episode);
            }

            // When episode 1 ends at area 5, clearing area 5 saves arrival (1, 6) and (2, 1),
            // opening the next episode's first area.
            DataController.Instance.SaveArrivalArea(currentEpiNo, currentAreaNo + 1);
            DataController.Instance.SaveArrivalArea(currentEpiNo + 1, 1);
        }

        // Listeners are told the battle ended before the result popup opens.
        if (AdventureBattleEnd != null)
        {
            AdventureBattleEnd();
        }

        PopupManager.instance.OpenClearAdventurePopup(true, clearGold, clearCrystal, clearRewards);
    }

    /// <summary>
    /// A failed area pays nothing, so both running totals are zeroed.
    /// </summary>
    public void FailedClearArea()
    {
        clearGold = 0;
        clearCrystal = 0;

        for (int i = 0; i < AdventureEnemySpawner.instance.allEnemiesList.Count; i++)
        {
            if (AdventureEnemySpawner.instance.allEnemiesList[i] != null)
            {
                // Each enemy still alive is marked as battle-ended; destroyed entries compare
                // equal to null in Unity and are skipped.
                AdventureEnemySpawner.instance.allEnemiesList[i].GetComponent<CharacterFsm>().isBattleEnd = true;
            }
        }

        if (AdventureBattleEnd != null)
        {
            AdventureBattleEnd();
        }

        // 잠시 후 로비로 복귀
        StartCoroutine(FailedArea());
    }

    private IEnumerator FailedArea()
    {
        // After a 1.5-second pause, the battle is torn down and the lobby opens.
        yield return new WaitForSeconds(1.5f);

        ReturnToLobby();
    }

    // Epiosde No로 배경 리스트 (중간에 Platform 포함)
    public void SetBackground(int epiNo)
    {
        backgroundPrefabs.Clear();
        currentBgNo = 0;

        for (int i = 0; i < LoadAdventureEpisodeData.instance.dicData[epiNo].bg.Length; i++)
        {
            backgroundPrefabs.Add((GameObject)Resources.Load("Prefabs/Bg/" + LoadAdventureEpisodeData.instance.dicData[epiNo].bg[i]));
        }

        backgrounds.Clear();

        for (int i = 0; i < backgroundPrefabs.Count; i++)
        {
            // One instance per prefab, 5.6 units apart, starting at backgroundStartPos.
            GameObject bg = Instantiate(backgroundPrefabs[i], new Vector2(backgroundStartPos.x + 5.6f * i, backgroundStartPos.y), Quaternion.identity);
            backgrounds.Add(bg);
        }
    }

    // Episode No로 플랫폼
    public void SetPlatform(int epiNo)
    {
        platform = (GameObject)Resources.Load("Prefabs/Platform/" + LoadAdventureEpisodeData.instance.dicData[epiNo].platform);

        platforms.Clear();

        // Fifteen tiles 2.325 units apart reach from platformStartPos.x to 32.55 units beyond it.
        for (int i = 0; i < 15; i++)
        {
            GameObject ground = Instantiate(platform, new Vector2(platformStartPos.x + 2.325f * i, platformStartPos.y), Quaternion.identity);
            platforms.Add(ground);
        }
    }
    
    public void SetAdventureUI(int epiNo, int areaNo, int stageNo)
    {
        AdventureBattleUIManager.instance.SetEpisodeText(epiNo);
        AdventureBattleUIManager.instance.SetStageText(areaNo, stageNo);
    }

    public IEnumerator SetAdventureUIHero(int epiNo, int areaNo)
    {
        // A hero is spawned only when none exists; teardown sets player to null, so each new area
        // makes a fresh one.
        if (player == null)
        {
            yield return StartCoroutine(SetPlayer());
        }
        AdventureBattleUIManager.instance.SetHero();
        AdventureBattleUIManager.instance.SetHeroInfoText();
        AdventureBattleUIManager.instance.ChangeHeroHpSlider();
        AdventureBattleUIManager.instance.SetHeroSkills();
        AdventureBattleUIManager.instance.SetGameSpeed();
    }

    public IEnumerator SetPlayer()
    {
        // SetEnemies and BgAndPlatform idle until this three-second wait ends and player is set.
        yield return new WaitForSeconds(3f);

        // Hero id and level come from saved data.
        int id = DataController.Instance.LoadCurrentParticipateHero();
        int level = DataController.Instance.LoadHiredHeroLevel(id);

        player = Instantiate(
            (GameObject)Resources.Load("Prefabs/Characters/" + LoadCharacterData.instance.dicCharacters[id].model),
            playerStartPos,
            Quaternion.identity
        );
        player.tag = "Player";
        player.transform.localScale = new Vector3(LoadCharacterData.instance.dicCharacters[id].size, LoadCharacterData.instance.dicCharacters[id].size, 1f);

        // The battle camera follows the hero's Controller2D.
        battleCamera.GetComponent<CameraFollow>().SetFocusArea(player.GetComponent<Controller2D>());

        player.GetComponent<Stat>().SetStat(id, level);
        player.GetComponent<SkillController>().SetSkills(id);
        player.GetComponent<SearchTarget>().target = Range.Target.Enemy;
        player.AddComponent<CheckAdventurePlayerDied>();

        player.GetComponent<HpBarController>().DeactivateHpBar();
    }

    public IEnumerator SetEnemies (int epiNo, int areaNo, int stageNo)
    {
        // Polls once per frame until the hero exists.
        while(player == null)
        {
            yield return null;
        }
        AdventureEnemySpawner.instance.SetAppearEnemiesInfo(epiNo, areaNo, stageNo);
    }


    // Area Mode Battle 배경과 플랫폼 생성기
    private IEnumerator BgAndPlatform()
    {
        // Loops every frame until stopped through bgAndPlatformGenerator.
        while (true)
        {
            // Player가 Instantiate 됐을 때 배경 Object들 생성
            if (player != null)
            {
                // Platform 생성
                if (platforms.Count > 0)
                {
                    for (int i = 0; i < platforms.Count; i++)
                    {
                        // 카메라 뒤로 벗어난 Platform
                        if (platforms[i].transform.position.x < battleCamera.transform.position.x - 15)
                        {
                            Destroy(platforms[i]);

                            platforms.Remove(platforms[i]);

                            GameObject ground = Instantiate(
                                platform,
                                new Vector2(platforms[platforms.Count - 1].transform.position.x + 2.325f, platformStartPos.y),
                                Quaternion.identity
                            );
                            platforms.Add(ground);
                        }
                    }
                }

                // Background 생성
                if (backgrounds.Count > 0)
                {
                    for (int i = 0; i < backgrounds.Count; i++)
                    {
                        // 카메라 뒤로 벗어난 Background
                        if (backgrounds[i].transform.position.x < battleCamera.transform.position.x - 8)
                        {
                            if (currentBgNo == backgroundPrefabs.Count)
                            {
                                currentBgNo = 0;
                            }

                            Destroy(backgrounds[i]);

                            backgrounds.Remove(backgrounds[i]);
                            // Background 생성 Function
                            GameObject bg = Instantiate(
                                backgroundPrefabs[currentBgNo],
                                new Vector2(backgrounds[backgrounds.Count - 1].transform.position.x + 6.17f, backgroundStartPos.y),
                                Quaternion.identity
                            );
                            backgrounds.Add(bg);

                            currentBgNo++;
                        }
                    }
                }
            }

            yield return null;
        }
    }

    public void DestroyAllAdventureObject()
    {
        // Destroys the hero, scenery, recorded enemies and skill icons. The lists are not emptied
        // here; SetBackground and SetPlatform clear them when the next area opens.
        if (player != null)
        {
            Destroy(player);
            player = null;
        }
        for (int i = 0; i < backgrounds.Count; i++)
        {
            Destroy(backgrounds[i]);
        }
        for (int i = 0; i < platforms.Count; i++)
        {
            Destroy(platforms[i]);
        }
        for (int i = 0; i < AdventureEnemySpawner.instance.allEnemiesList.Count; i++)
        {
            if (AdventureEnemySpawner.instance.allEnemiesList[i] != null)
            {
                Destroy(AdventureEnemySpawner.instance.allEnemiesList[i]);
            }
        }
        for (int i = 0; i < AdventureBattleUIManager.instance.skillIcons.Count; i++)
        {
            Destroy(AdventureBattleUIManager.instance.skillIcons[i]);
        }
    }

    // 다음 지역 넘어가기
    public void GoToNextArea()
    {
        // Stopping first keeps only one generator running once OpenFirstAdventureStage starts a
        // new one.
        StopCoroutine(bgAndPlatformGenerator);
        DestroyAllAdventureObject();
        AdventureBattleUIManager.instance.ExitAdventure();

        // Uses maxAreaNo from ClearArea: with max 5 and current area 5, play moves to area 1 of
        // the next episode.
        if (currentAreaNo + 1 <= maxAreaNo)
        {
            OpenFirstAdventureStage(currentEpiNo, currentAreaNo + 1);
        }
        else if (currentAreaNo + 1 > maxAreaNo)
        {
            OpenFirstAdventureStage(currentEpiNo + 1, 1);
        }
        
    }

    
    // 현재 지역 다시 도전
    public void RetryThisArea()
    {
        // 광고 재생
        int adNum = UnityEngine.Random.Range(0, 100);
        // adNum is an int from 0 to 99, so 0 through 5 shows an ad about 6% of the time.
        if(adNum <= 5)
        {
            GoogleAdsmobController.instance.ShowInterstitialAd();
        }

        StopCoroutine(bgAndPlatformGenerator);
        DestroyAllAdventureObject();
        AdventureBattleUIManager.instance.ExitAdventure();
        // Restarts the same area from stage 1.
        OpenFirstAdventureStage(currentEpiNo, currentAreaNo);
    }

    // 로비로 튕겨나가기
    public void ReturnToLobby()
    {
        // Every loop of the run stops, a hero or enemy still to appear included.
        StopAllCoroutines();
        AdventureEnemySpawner.instance.StopAllCoroutines();
        // The loading transition plays the first basic lobby bgm.
        StartCoroutine(LoadingDirectionManager.instance.LoadingDirection(GameManager.instance.basicBgms[0]));

        StopCoroutine(bgAndPlatformGenerator);
        DestroyAllAdventureObject();
        AdventureBattleUIManager.instance.ExitAdventure();
        LobbyManager.Instance.SelectMenuOn(LobbyManager.Instance.lobbyMenu[0]);

        // 광고 재생
        float adNum = UnityEngine.Random.Range(0, 100);
        // Both bounds are ints, so adNum is 0 to 99, and 0 through 30 shows an ad about 31% of the
        // time.
        if (adNum <= 30.00f)
        {
            GoogleAdsmobController.instance.ShowInterstitialAd();
        }
    }

}
