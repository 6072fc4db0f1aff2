/*
 * Activate grants the player one extra life.
 */
using UnityEngine;

public class ExtraLife : MonoBehaviour {
	
	public PlayerHealth playerHealth;
	
	void Activate()
	{
		playerHealth.OneUp(1);
	}
}
