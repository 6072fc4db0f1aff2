/*
 * Attaches a looping shock effect to this object and, while its trigger touches things, damages
 * obstacles tagged Destructable, NonDestructable or NonDestructableLethal and resets objects
 * tagged Evil.
 */
using UnityEngine;

public class ShockShield : MonoBehaviour {

	public GameObject[] shockLoop;
	GameObject shockFX;
	

	public void Activate (int level) {
		
		// level picks the effect prefab, so shockLoop needs at least level+1 entries; the returned
		// object is kept so Deactivate can hide it.
		shockFX = CFX_SpawnSystem.GetNextObject (shockLoop[level], true);
		shockFX.transform.parent = transform;
		shockFX.transform.localPosition = new Vector3 (0, 0, 0);
		shockFX.SetActive (true);
		
	}

	public void Deactivate () {
		shockFX.SetActive (false);
	}
	
	void OnTriggerEnter (Collider col) {
		
		if (col.tag == "Destructable"){
			
			col.gameObject.GetComponent<CollisionHandler>().ApplyAllDamage (false);
			
		}
		
		else if (col.tag == "NonDestructableLethal" || col.tag == "NonDestructable") {
			
			col.gameObject.GetComponent<CollisionHandler>().ApplyAllDamage (false);
			
		}
		
		else if (col.tag == "Evil"){
			
			col.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			
		}
		
	}
	
}
