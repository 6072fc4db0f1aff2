/*
 * Vanity effect that sets the powerups manager's buffed flag.
 */
using UnityEngine;

public class DiscoEffect : MonoBehaviour {
	
	public PowerupsManager pManager;
	
	private void ApplyVanityEffect()
	{
		pManager.buffed = true;
	}
}
