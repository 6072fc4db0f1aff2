/*
 * Adds a randomly picked child's RewardConfig rubies and coins to the store and returns them as a
 * list, rubies first, then coins.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeRewardManager : MonoBehaviour {
	
	public StoreManager store;
	
	private List<int> rewards;
	
	public List<int> GiveReward()
	{
		// Rounding spreads picks unevenly: with 3 children, index 0 needs a value below 0.25 and
		// index 1 covers 0.25 to 0.75.
		RewardConfig reward = transform.GetChild(Mathf.RoundToInt(Random.value * (transform.childCount-1))).gameObject.GetComponent<RewardConfig>();

		store.IncreaseRuby(reward.rubies);
		store.IncreaseMoney(reward.coins);
        rewards = new List<int>();
        rewards.Add(reward.rubies);
        rewards.Add(reward.coins);
        return rewards;
	}
}
