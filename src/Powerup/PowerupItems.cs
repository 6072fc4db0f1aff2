using UnityEngine;
using System.Collections.Generic;

public class PowerupItems : MonoBehaviour {
	public Transform[] powerups;

	//determine which powerups are enabled
	//and return a list with that
	//info to send to the PowerUpItems
	public List<int> GetPowerups ()
	{
		List<int> enabledPowerups = new List<int> ();
		// Indices follow the powerups array order. Every entry needs a StoreItem component.
		for (int i = 0; i < powerups.Length; i++) {
			if (powerups[i].gameObject.GetComponent<StoreItem>().state == StoreItemState.BOUGHT)
            {
				Debug.Log("ACTIVEPUP: " + i);
				enabledPowerups.Add (i);
            }
		}

		Debug.Log (enabledPowerups);
		return enabledPowerups;

	}
}
