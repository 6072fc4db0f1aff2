/*
 * Receives the ApplyVanityEffect message from PlayerAnimation; the handler is empty.
 */
using UnityEngine;

public class NyanEffect : MonoBehaviour {
	
	void ApplyVanityEffect () {
		
	}
	
}
