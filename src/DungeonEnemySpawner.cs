/*
 * Spawns the dungeon's single boss after the delay given in the dungeon data, next to the hero,
 * and hands it to the HUD and the countdown. DungeonManager calls SetEnemyData only once the hero
 * exists. The coroutine checks the player before waiting and reads its position afterwards.
 * DestroyEnemyObject stops a spawn still waiting and removes the boss when the run ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonEnemySpawner : MonoBehaviour {

	public static DungeonEnemySpawner instance = null;

	//  전투 시작 전 불러온다.
	//  던전 시간이 지남에 따라 적을 소환한다.

	LoadDungeonData.DungeonData data;
	GameObject enemy;

	Transform playerTransform;
	public float appearEnemyPosXFromPlayer = 0;

	private void Awake() {
		if (instance == null) {
			instance = this;
		}
	}

	/// <summary>
	/// Stores the data and starts a spawn; each call starts another coroutine.
	/// </summary>
	public void SetEnemyData(LoadDungeonData.DungeonData data) {
		this.data = data;
		StartCoroutine(SpawnEnemy());
	}

	IEnumerator SpawnEnemy() {

		if (DungeonManager.instance.player != null) {
			yield return new WaitForSeconds(data.appear_time);
			playerTransform = DungeonManager.instance.player.transform;
			int id = this.data.appear_enemy_id;
			int level = this.data.enemy_level;

			GameObject _enemy = Instantiate(Resources.Load("Prefabs/Characters/" + LoadCharacterData.instance.dicCharacters[this.data.appear_enemy_id].model) as GameObject);
			_enemy.tag = "Enemy";

			_enemy.transform.localScale = new Vector3(LoadCharacterData.instance.dicCharacters[this.data.appear_enemy_id].size, LoadCharacterData.instance.dicCharacters[this.data.appear_enemy_id].size, 1.0f);
			// Placed appearEnemyPosXFromPlayer units along x from the hero, at the hero's height.
			_enemy.transform.position = new Vector2(playerTransform.position.x + appearEnemyPosXFromPlayer, playerTransform.position.y);

			// Divides the Ui child's scale by the character size so the parent's scaling is
			// cancelled; for example, size 2 turns a child scale of 1 into 0.5, which the parent
			// doubles back.
			_enemy.transform.Find("Ui").transform.localScale = new Vector3(_enemy.transform.Find("Ui").transform.localScale.x
				/ LoadCharacterData.instance.dicCharacters[this.data.appear_enemy_id].size, _enemy.transform.Find("Ui").transform.localScale.y
				/ LoadCharacterData.instance.dicCharacters[this.data.appear_enemy_id].size, 1.0f);

			_enemy.GetComponent<Stat>().SetStat(id, level);
			_enemy.GetComponent<SkillController>().SetSkills(id);
			_enemy.AddComponent<CheckDungeonBossDied>();
			_enemy.AddComponent<GiveBooty>();
			// The world-space HP bar is turned off while the HUD slider shows this enemy's HP.
			_enemy.GetComponent<HpBarController>().enabled = false;

			enemy = _enemy;

			DungeonBattleUIManager.instance.SetEnemyUI(enemy.GetComponent<Stat>());
			// The countdown starts only once the boss exists, not when the dungeon loads.
			DungeonManager.instance.StartLimitTime();
		}
	}

	public void DestroyEnemyObject() {
		StopAllCoroutines();
		Destroy(enemy);
	}
}
