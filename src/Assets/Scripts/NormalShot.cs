/*
 * Moves a reusable shot forward each physics step until its first trigger contact, then decides
 * whether to hand it back through ShotConfig.Reset. OnEnable re-arms both flags, so each reuse
 * starts moving again.
 */
using UnityEngine;

[RequireComponent (typeof (ShotConfig))]
public class NormalShot : MonoBehaviour {

	private ShotConfig config;

	private Vector3 fwd;
	
	private Transform thisTransform;
	
	private bool collided;	
	public bool activated;
	
	
	
	void OnEnable () {
		config = GetComponent <ShotConfig> ();
		thisTransform = transform;
		activated = true;
		collided = false;
	}
	
	void FixedUpdate () {
		
		if (activated)
			thisTransform.Translate (Vector3.forward * (config.shotSpeed * Time.deltaTime));
		
		
	}
	
	void OnTriggerEnter (Collider col) {
		
	// Only the first contact counts, and the shot stops moving at that contact.
	if (!collided) {
			
			activated = false;
			collided = true;
			
			
			if (config.playerShot) {
				// Player shots damage Destructable targets and skip Reset only when passThrough is
				// set; every other contact resets.
				if (col.tag == "Destructable") {
					col.gameObject.SendMessage ("ApplyDamage", config.damage, SendMessageOptions.DontRequireReceiver);
					
						if (!config.passThrough)
							config.Reset ();
				}
				
				else
					config.Reset ();
			}
			
			else
				config.Reset ();
		
		}
		
	}

	
}
