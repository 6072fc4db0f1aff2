/*
 * Enables every child, then broadcasts ActivateCoin to the coins.
 */
using UnityEngine;

public class CoinPack : MonoBehaviour {
	
	void Activate()
	{
		foreach(Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}
		
		BroadcastMessage("ActivateCoin", SendMessageOptions.DontRequireReceiver);
	}
}
