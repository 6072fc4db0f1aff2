/*
 * Calls NoMoreEnemies once per trigger entry; leaving the trigger re-arms it.
 */
using UnityEngine;

public class EndEnemies : MonoBehaviour {

	public GameController gameController;

	public bool triggered;
		
	void OnTriggerEnter(Collider col)
	{		
		if(!triggered)
		{
			gameController.NoMoreEnemies();

			triggered = true;
		}
	}
	
	void OnTriggerExit()
	{
		if(triggered)
		{
			triggered = false;
		}
	}
}
