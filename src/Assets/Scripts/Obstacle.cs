/*
 * Counts destroyed or collected pieces of an obstacle pack, driven by the DeathCount,
 * TrashCollect, SwitchDeathCounter and Activate messages. Once the count reaches maxDeathCount, it
 * deactivates the pack's ArcadePack and may turn challenges off. A pack linked through
 * SwitchDeathCounter is told of each death as well.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	
	public GameController gameController;
	
	public GameObject obstacleObj;
	public GameObject trashCollector;
	GameObject deathCounter;
	public int deathCount;
	public bool challengeReset;
	public int maxDeathCount;
	
	
	void Start () {
		GetComponent <ArcadePack> ().DeactivateArcade ();
	}
	
	void OnEnable () {
		challengeReset = true;
		deathCount = 0;
	}
	
	void ResetCollectable () {
		obstacleObj.SendMessage ("LocalReset", SendMessageOptions.DontRequireReceiver);
	}
	
	void Activate () {
		Debug.Log ("OBSTACLE TRASH COLLECTOR SET ACTIVE");
		trashCollector.SetActive (true);
	}
	
	/// <summary>
	/// self=true also broadcasts Reset under obstacleObj; forwarded counts pass false, so the
	/// linked pack counts the death without broadcasting Reset.
	/// </summary>
	void DeathCount (bool self) {
		deathCount ++;
		if (self) 
			obstacleObj.BroadcastMessage ("Reset", SendMessageOptions.DontRequireReceiver);
		
		if (deathCounter != null)
			deathCounter.SendMessage ("DeathCount", false, SendMessageOptions.DontRequireReceiver);
		
		
		// With maxDeathCount 3, the third death resets the pack.
		if (deathCount >= maxDeathCount)
			ResetSystem ();	
	}
	
	void SwitchDeathCounter (GameObject nextPack) {
		challengeReset = false;
		deathCounter = nextPack;
		deathCounter.SendMessage ("IncreaseDeathCount", maxDeathCount, SendMessageOptions.DontRequireReceiver);
	}
	
	void TrashCollect () {
		DeathCount (false);
	}
	
	void ResetSystem () {
		
		deathCounter = null;
		
		// challengeReset is cleared once the pack links to another, so only an unlinked pack turns
		// challenges off.
		if (challengeReset) {
			challengeReset = false;
			gameController.ActivateChallenges (false);
		}
		
		GetComponent <ArcadePack> ().DeactivateArcade ();
	}
	
}
