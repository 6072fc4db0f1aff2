using UnityEngine;

// The tunnel the camera flies through: passing it starts the challenges,
// then it waits at the end of the world, where GameCamera.Reset brings it back.
public class TransitionTunnel : MonoBehaviour {

	public GameController gameController;
	public Transform gameCamera;
	public Transform endPosition;
	public float hideDistance = 30f;

	Vector3 startPosition;
	bool passed;
	bool atEnd;

	void Awake () {
		startPosition = transform.position;
	}

	void FixedUpdate () {

		if (!passed && gameCamera.position.x >= transform.position.x) {
			passed = true;
			gameController.ActivateChallenges (true);
		}

		// out of sight behind the camera: move ahead to the end of the world
		if (passed && !atEnd && gameCamera.position.x >= transform.position.x + hideDistance)
			SwitchPos (true);
	}

	public void SwitchPos (bool toEnd) {
		atEnd = toEnd;
		passed = toEnd;

		if (toEnd)
			transform.position = endPosition.position;
		else
		{
			// the world looped: no challenges until the camera passes the tunnel again
			gameController.NoMoreChallenges (true);
			transform.position = startPosition;
		}
	}

}
