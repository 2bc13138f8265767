/*
 * Picks one entry of a lottery group by weighted random draw and returns the rewards it expands
 * to. DeliverLottery collects every LoadLotteryData entry whose groupId matches, sums their
 * weights, rolls once and hands the chosen lotteryGroupId to RewardMessenger.SetReward.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lottery messenger.
/// 로터리 그룹ID를 받아서 보상 데이터를 반환해주는 클래스
/// </summary>
public class LotteryMessenger : SingletonComponent<LotteryMessenger>
{
	/// <summary>
	/// Deliver the lottery.
	/// </summary>
	/// <param name="groupId">Group identifier.</param>
	public List<RewardData> DeliverLottery(int groupId)
	{
		List<RewardData> data = new List<RewardData> ();

		List<string> ids = new List<string> ();
		List<int> weights = new List<int> ();

		foreach (KeyValuePair<int, LoadLotteryData.LotteryData> item in LoadLotteryData.instance.dicLottery) {
			if (item.Value.groupId == groupId) {
				ids.Add (item.Value.lotteryGroupId);
				weights.Add (item.Value.weight);
			}
		}

		int totalWeight = 0;
		for (int i = 0; i < weights.Count; i++) {
			totalWeight += weights[i];
		}

		// The integer Random.Range excludes its max, so the roll runs from 1 to totalWeight. With
		// weights 3 and 5, rolls 1–3 pick the first entry and rolls 4–8 pick the second. If no
		// entry matches, the weight list is empty, the loop finds nothing and the empty list is
		// returned.
		int randomValue = Random.Range (1, totalWeight+1);
		int pos = 0;
		for (int i = 0; i < weights.Count; i++ ) {
			if (randomValue > pos && randomValue <= pos + weights[i]) {
				return data = RewardMessenger.Instance.SetReward (ids[i]);
			}
			pos += weights [i];
		}

		return data;
	}
}
