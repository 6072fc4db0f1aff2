using UnityEngine;

// Shown by PlayerCollision when the ship dies: the falling ship meeting it costs a life
public class PlayerDeathTrigger : MonoBehaviour {

	public PlayerHealth playerHealth;
	public bool triggered;

	void OnTriggerEnter (Collider col) {

		if (triggered || col.gameObject.GetComponent <PlayerCollision> () == null)
			return;

		triggered = true;
		playerHealth.LoseLife ();
	}

}
