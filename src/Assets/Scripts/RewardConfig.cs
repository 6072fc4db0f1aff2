using UnityEngine;

// One reward of ChallengeRewardManager (its children)
public class RewardConfig : MonoBehaviour {

	public int rubies;
	public int coins;

}
