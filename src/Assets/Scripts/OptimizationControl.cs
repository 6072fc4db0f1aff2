/*
 * Disables its own GameObject at startup when GameSettings marks a low-end machine.
 */
using UnityEngine;

public class OptimizationControl : MonoBehaviour {
	
	GameSettings gameSettings;
	
	void Start () {
		gameSettings = GameObject.FindWithTag ("GameSettings").GetComponent <GameSettings> ();
		
		if (gameSettings.lowEndMachine)
			gameObject.SetActive (false);
	}
	
}
