using UnityEngine;

// Pack controller of a group of GroupBots: sends them diving and
// releases the next challenge once they are all dead or collected
public class BotGroup : MonoBehaviour {

	public GameController gameController;
	public GroupBot[] bots;
	public int deathCount;
	public bool challengeReset;

	void Start () {
		GetComponent <ArcadePack> ().DeactivateArcade ();
	}

	void OnEnable () {
		challengeReset = true;
		deathCount = 0;
	}

	void Activate () {
		deathCount = 0;

		foreach (GroupBot bot in bots)
			bot.SendMessage ("MoveBot");
	}

	void DeathCount () {
		deathCount ++;

		if (deathCount >= bots.Length)
			ResetSystem ();
	}

	void TrashCollect () {
		DeathCount ();
	}

	void ResetSystem () {

		if (challengeReset) {
			challengeReset = false;
			gameController.ActivateChallenges (false);
		}

		GetComponent <ArcadePack> ().DeactivateArcade ();
	}

}
