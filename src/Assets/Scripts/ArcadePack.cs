using UnityEngine;

// A challenge pack: GameController places it ahead with ActivateArcade,
// which wakes its controller (CoinPack, Obstacle, DeathClaw, ...) and its pieces with "Activate".
public class ArcadePack : MonoBehaviour {

	public bool enemyPack;
	public int[] compatibleDifficulties;
	public GameObject nextPack;

	Transform[] pieces;
	Vector3[] startPositions;

	void Awake () {
		pieces = new Transform[transform.childCount];
		startPositions = new Vector3[transform.childCount];

		for (int i = 0; i < pieces.Length; i++) {
			pieces[i] = transform.GetChild (i);
			startPositions[i] = pieces[i].localPosition;
		}
	}

	// length of the pack, from its origin to its EndPos child
	public float GetChallengeDistance () {
		return transform.Find ("EndPos").position.x - transform.position.x;
	}

	public void ActivateArcade (Transform challengePosition) {
		transform.position = challengePosition.position;
		Reset ();

		BroadcastMessage ("Activate", SendMessageOptions.DontRequireReceiver);

		// the pack played with this one reports its deaths here
		if (nextPack != null)
			SendMessage ("OverrideDeathCounter", nextPack, SendMessageOptions.DontRequireReceiver);
	}

	// a used pack goes back where it waits (its ResetHandler), as the world loop sends the others
	public void DeactivateArcade () {
		SendMessage ("Reset", SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive (false);
	}

	// puts the pieces back at their start local positions (under the camera, for pieces the controller moved there)
	public void Reset () {
		for (int i = 0; i < pieces.Length; i++)
			pieces[i].localPosition = startPositions[i];
	}

}
