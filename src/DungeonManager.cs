/*
 * Builds and tears down one dungeon run. SetDungeonData must come before SetDungeon. SetDungeon
 * plays the loading transition, lays out backgrounds and platforms, spawns the hero after a delay,
 * and waits for the hero before asking the spawner for the boss. It also starts a per-frame loop
 * that recycles scenery left behind the camera. The spawner calls StartLimitTime when the boss
 * appears. ClearDungeon or FailDungeon end the run and raise DungeonBattleEnd, and ReturnToLobby
 * stops the loops, destroys everything and restores the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonManager : MonoBehaviour {

	public static DungeonManager instance = null;

	private LoadDungeonData.DungeonData dungeonData;

	public Camera battleCamera;

	[HideInInspector]
	public GameObject player;
	public Vector2 playerStartPos;
	public Vector2 backgroundStartPos;

	/// <summary>
	/// Loaded background prefabs in order, reused as a repeating sequence.
	/// </summary>
	List<GameObject> backgroundPrefabs = new List<GameObject>();
	/// <summary>
	/// Live background instances; replacements are appended after the current last one.
	/// </summary>
	List<GameObject> backgrounds = new List<GameObject>();

	GameObject platform;
	/// <summary>
	/// Live platform instances; replacements are appended after the current last one.
	/// </summary>
	List<GameObject> platforms = new List<GameObject>();
	public Vector2 platformStartPos;

	List<RewardData> booties = new List<RewardData>();

	/// <summary>
	/// Handles kept so ReturnToLobby can stop these coroutines.
	/// </summary>
	Coroutine bgAndPlatformGenerator;
	Coroutine runLimitTime;

	private void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
	}

	public void SetDungeonData( LoadDungeonData.DungeonData dungeonData ) {
		this.dungeonData = dungeonData;
	}

	public void SetDungeon() {
		StartCoroutine( LoadingDirectionManager.instance.LoadingDirection( dungeonData.bgm ) );
		SetBackgrounds();
		SetPlatforms();
		SetPlayer();
		StartCoroutine( SetEnemy() );
		bgAndPlatformGenerator = StartCoroutine( BgAndPlatform() );
		DungeonBattleUIManager.instance.SetDungeonUI();

		// Applies the stored speed choice for this run.
		DungeonBattleUIManager.instance.SetGameSpeed();
	}

	private void SetPlayer() {
		StartCoroutine( CreatePlayer() );
	}

	private IEnumerator CreatePlayer() {
		// player stays null for these 3 scaled seconds; SetEnemy and BgAndPlatform wait until it
		// is assigned.
		yield return new WaitForSeconds(3.0f);

		int id = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();
		int level = SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(id);
		player = (GameObject)Instantiate(Resources.Load("Prefabs/Characters/" + LoadCharacterData.instance.dicCharacters[id].model), playerStartPos, Quaternion.identity);
		player.tag = "Player";
		player.transform.localScale = new Vector3(LoadCharacterData.instance.dicCharacters[id].size, LoadCharacterData.instance.dicCharacters[id].size, 1.0f);
		battleCamera.GetComponent<CameraFollow>().SetFocusArea(player.GetComponent<Controller2D>());
		player.GetComponent<Stat>().SetStat(id, level);
		player.GetComponent<SkillController>().SetSkills(id);
		player.AddComponent<CheckDungeonPlayerDied>();
		player.GetComponent<SearchTarget>().target = Range.Target.Enemy;
		player.GetComponent<HpBarController>().enabled = false;
		// Called last, after player is assigned and its stats and skills are set.
		DungeonBattleUIManager.instance.SetHeroUI(player.GetComponent<Stat>());
	}

	private void SetBackgrounds() {
		backgroundPrefabs.Clear();
		for (int i = 0; i < dungeonData.bg.Length; i++) {
			backgroundPrefabs.Add(Resources.Load("Prefabs/Bg/" + dungeonData.bg[i]) as GameObject);
		}
		backgrounds.Clear();
		for (int i = 0; i < backgroundPrefabs.Count; i++) {
			// Initial tiles sit 5.6 units apart; for example, three backgrounds start at x, x+5.6
			// and x+11.2.
			backgrounds.Add(Instantiate(backgroundPrefabs[i], new Vector2(backgroundStartPos.x + (i * 5.6f), backgroundStartPos.y), Quaternion.identity));
		}
	}

	private void SetPlatforms() {

		platform = Resources.Load("Prefabs/Platform/" + dungeonData.platform) as GameObject;
		platforms.Clear();
		// Fifteen tiles 2.325 units apart; the last starts 32.55 units right of platformStartPos.
		for (int i = 0; i < 15; i++) {
			platforms.Add(Instantiate(platform, new Vector2(platformStartPos.x + (i * 2.325f), platformStartPos.y), Quaternion.identity));
		}
	}

	/// <summary>
	/// Runs every frame for the whole run and does nothing until the hero exists; it ends only when
	/// ReturnToLobby stops it.
	/// </summary>
	private IEnumerator BgAndPlatform() {
		int currentBgNo = 0;
		while (true) {
			if (player != null) {

				if (platforms.Count != 0) {
					for (int i = 0; i < platforms.Count; i++) {
						// A platform more than 15 units left of the camera is destroyed and
						// replaced 2.325 units after the current last tile, keeping the count at
						// fifteen.
						if (platforms[i].transform.position.x < battleCamera.transform.position.x - 15f) {
							Destroy(platforms[i]);
							platforms.Remove(platforms[i]);
							platforms.Add(Instantiate(platform, new Vector2(platforms[platforms.Count - 1].transform.position.x + 2.325f, platformStartPos.y), Quaternion.identity));
						}
					}
				}

				if (backgrounds.Count != 0) {
					for (int i = 0; i < backgrounds.Count; i++) {
						// A background more than 8 units left of the camera is replaced 6.17 units
						// after the last background, taking the next prefab in sequence.
						if (backgrounds[i].transform.position.x < battleCamera.transform.position.x - 8f) {
							// Wraps the prefab index; with three prefabs the order runs 0, 1, 2,
							// 0, 1, and so on.
							if (currentBgNo == backgroundPrefabs.Count) {
								currentBgNo = 0;
							}
							Destroy(backgrounds[i]);
							backgrounds.Remove(backgrounds[i]);
							backgrounds.Add(Instantiate(backgroundPrefabs[currentBgNo], new Vector2(backgrounds[backgrounds.Count - 1].transform.position.x + 6.17f, backgroundStartPos.y), Quaternion.identity));
							currentBgNo++;
						}
					}
				}
			}

			yield return null;
		}
	}



	/// <summary>
	/// Polls every frame until CreatePlayer assigns player, so the spawner always finds a hero.
	/// </summary>
	private IEnumerator SetEnemy() {
		while (player == null) {
			yield return null;
		}
		DungeonEnemySpawner.instance.SetEnemyData(dungeonData);
	}

	public void StartLimitTime() {
		DungeonBattleUIManager.instance.limitTimeText.gameObject.SetActive(true);
		runLimitTime = StartCoroutine(RunLimitTime());
	}

	/// <summary>
	/// Counts whole seconds of scaled time, so double speed halves the real duration. For example,
	/// 90 shows 01:30 and drops by one per wait down to 00:01, then 00:00 is shown. Reaching zero
	/// loses the run, as the hero's death does.
	/// </summary>
	private IEnumerator RunLimitTime() {
		float limitTime = dungeonData.clear_limit_time;

		while (limitTime > 0) {
			DungeonBattleUIManager.instance.SetLimitTime((int)limitTime);
			yield return new WaitForSeconds(1.0f);
			limitTime--;
		}

		DungeonBattleUIManager.instance.SetLimitTime(0);
		FailDungeon();
	}

	/// <summary>
	/// Gathers the reward lists for every reward id in the dungeon data into booties.
	/// </summary>
	private void SetRewards() {
		booties.Clear();
		for (int i = 0; i < dungeonData.reward_id.Length; i++) {
			booties.AddRange(SingletonComponent<RewardMessenger>.Instance.SetReward(dungeonData.reward_id[i]));
		}
	}

	public event Action DungeonBattleEnd;

	// 던전 클리어 조건 달성
	public IEnumerator ClearDungeon() {
		StopCoroutine(runLimitTime);
		// One scaled second at 0.2 speed lasts about five real seconds of slow motion; the scale
		// is then set to 1.0 whatever the double-speed choice was.
		Time.timeScale = 0.2f;
		yield return new WaitForSeconds(1.0f);
		Time.timeScale = 1.0f;
		SetRewards();
		SingletonComponent<RewardMessenger>.Instance.DeliverReward(booties);
		PopupManager.instance.OpenClearDungeonPopup(true , booties);
		player.GetComponent<CharacterFsm>().firstSearchTarget = false;
		if (DungeonBattleEnd != null) DungeonBattleEnd();
		// Records this dungeon's id as the reached step, unless a higher step is already open.
		if (SingletonComponent<DungeonDataController>.Instance.dungeonStep < dungeonData.id) SingletonComponent<DungeonDataController>.Instance.dungeonStep = dungeonData.id;
	}

	// 던전 실패
	public void FailDungeon() {
		// Zeroes the hero's HP, notifies listeners at once, and returns to the lobby after 1.5
		// scaled seconds.
		player.GetComponent<Stat>().currentHp = 0;
		StartCoroutine(FailedDungeon());
		if (DungeonBattleEnd != null) DungeonBattleEnd();
	}

	IEnumerator FailedDungeon() {
		yield return new WaitForSeconds(1.5f);
		ReturnToLobby();
	}

	/// <summary>
	/// The lists keep their destroyed entries until the next SetBackgrounds or SetPlatforms clears
	/// them.
	/// </summary>
	private void DestroyAllDungeonObject() {
		if (player != null) {
			Destroy(player); player = null;
		}
		for (int i = 0; i < backgrounds.Count; i++) {
			Destroy(backgrounds[i]);
		}
		for (int i = 0; i < platforms.Count; i++) {
			Destroy(platforms[i]);
		}
	}

	/// <summary>
	/// Stops every loop of the run (a hero still to appear included) before destroying the objects
	/// they read, lets the HUD and spawner clean up, then switches the lobby to its first menu.
	/// </summary>
	public void ReturnToLobby() {
		StopAllCoroutines();
		StartCoroutine( LoadingDirectionManager.instance.LoadingDirection( GameManager.instance.basicBgms[ 0 ] ) );
		StopCoroutine(bgAndPlatformGenerator);
		StopCoroutine(runLimitTime);
		DestroyAllDungeonObject();
		DungeonBattleUIManager.instance.ExitDungeon();
		DungeonEnemySpawner.instance.DestroyEnemyObject();
		LobbyManager.Instance.SelectMenuOn( LobbyManager.Instance.lobbyMenu[ 0 ] );
	}
}
