/*
 * Multiplies every game speed tier and reapplies it; a second call compounds, so with 1.5, 10
 * becomes 15, then 22.5.
 */
using UnityEngine;

public class Speedy : MonoBehaviour {

	public GameController gameController;
	public float speedMultiplier;
	
	void Activate () {
		
		for (int i=0; i<gameController.gameSpeeds.Length; i++) {
			gameController.gameSpeeds[i] *= speedMultiplier;
		}
		gameController.ResetGameSpeed ();
		
	}
		
}
