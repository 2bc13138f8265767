/*
 * Expands a reward name into a list of RewardData and applies such lists to player data. SetReward
 * collects every reward_data row with that name and turns each ordinary row into one entry. For
 * each "lottery" row it calls LotteryMessenger amount times with targetId as the group, and that
 * draw calls back into SetReward. DeliverReward then adds currency, unlocks skills, makes
 * equipment or adds dungeon tickets for each entry, depending on its target.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward messenger.
/// 보상명을 받아서 리스트로 풀어서 반환, 혹은 보상처리 해주는 클래스
/// </summary>
public class RewardMessenger : SingletonComponent<RewardMessenger>
{
	/// <summary>
	/// Sets the reward.
	/// </summary>
	/// <param name="rewardName">Reward name.</param>
	public List<RewardData> SetReward(string rewardName)
	{
		List<RewardData> data = new List<RewardData> ();
		bool rewardFound = false;

		foreach (KeyValuePair<int, LoadRewardData.RewardData> rewardPair in LoadRewardData.instance.dicRewards) {
			RewardData rewardObject = new RewardData ();
			//보상명과 같고
			if (rewardPair.Value.rewardName == rewardName) {
				switch (rewardPair.Value.target) {
				case "lottery":
					rewardFound = true;
					// Each pass is a separate draw whose results are appended, so amount 3 adds
					// three draws. int.Parse throws if targetId is not numeric.
					for (int i = 0; i < rewardPair.Value.amount; ) {
						data.AddRange (LotteryMessenger.Instance.DeliverLottery (int.Parse (rewardPair.Value.targetId)));
						i++;
					}
					break;
				default:
					rewardFound = true;
					rewardObject.target = rewardPair.Value.target;
					rewardObject.target_id = rewardPair.Value.targetId;
					rewardObject.amount = rewardPair.Value.amount;
					data.Add (rewardObject);
					break;
				}
			}
		}

		//해당 리워드가 없다면
		if (!rewardFound) {
			// The returned list is empty in this case.
			Debug.LogError ("ID : " + rewardName + "은 reward_data에 없는 ID입니다.");
		}

		return data;
	}

	/// <summary>
	/// Delivers the reward.
	/// </summary>
	/// <param name="data">Data.</param>
	public void DeliverReward(List<RewardData> data)
	{
		foreach (RewardData rewardData in data) {
			// Entries whose target is not listed here are skipped.
			switch (rewardData.target) {
			case "gold":
				SingletonComponent<DataController>.Instance.gold += rewardData.amount;
				break;
			case "crystal":
				SingletonComponent<DataController>.Instance.crystal += rewardData.amount;
				break;
			case "magicite":
				SingletonComponent<DataController>.Instance.magicite += rewardData.amount;
				break;
			case "skill":
				SingletonComponent<SkillDataController>.Instance.SaveSkillUnlockInfo (rewardData.target_id);
				break;
			case "equipment":
				// Builds amount separate Equipment objects from the same definition; target_id
				// must be a key of dicEquipments.
				for (int i = 0; i < rewardData.amount; i++) {
					Equipment spawnedEquipment = new Equipment ();
					spawnedEquipment.MakeEquipment (LoadEquipmentData.instance.dicEquipments [rewardData.target_id]);
				}
				break;
			case "dungeon_ticket":
				SingletonComponent<DungeonDataController>.Instance.dungeonTicketCount += rewardData.amount;
				break;
			}
		}
	}
}
