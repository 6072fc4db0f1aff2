/*
 * Vanity effect that broadcasts DumbDown through the enemies hierarchy.
 */
using UnityEngine;

public class DisguiseEffect : MonoBehaviour {
	
	public GameObject enemies;
	
	private void ApplyVanityEffect()
	{
		enemies.BroadcastMessage("DumbDown", SendMessageOptions.DontRequireReceiver);
	}
}
