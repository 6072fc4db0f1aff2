/*
 * Timed coin magnet powerup. Activate attaches a pooled effect to the player and starts
 * DeactivationSequence, which runs AttractBeam for the duration and then sends Deactivate. Every
 * 0.1 s, AttractBeam sends Magnetify with the player transform to each coinLayer collider within
 * attractionRange. Deactivate stops both coroutines, hides the effect and reports to the manager.
 */
using UnityEngine;
using System.Collections;

public class Magnetic : MonoBehaviour {
	public PowerupsManager pUpManager;
	
	public Transform playerTransform;
	private bool activated;
	public float attractionRange;	
	public LayerMask coinLayer;	
	public float duration;


	public GameObject magneticFX;
	private GameObject activeFX;

	void Activate(PowerupsManager _pUpManager){
		pUpManager = _pUpManager;
		
		activeFX = CFX_SpawnSystem.GetNextObject(magneticFX, true);
		activeFX.transform.parent = playerTransform;
		activeFX.transform.localPosition = new Vector3(0,0,0);

		StartCoroutine("DeactivationSequence");	
	}

	void Deactivate(){
		StopCoroutine("DeactivationSequence");
		activeFX.SetActive(false);
		activeFX = null;
		StopCoroutine("AttractBeam");
		ReportToManager();
	}

	void ReportToManager(){
		pUpManager.CleanUpPowerUps (false);
	}
	
	IEnumerator DeactivationSequence(){
		StartCoroutine("AttractBeam");

		// Buffed lasts 1.5 times longer: duration 10 gives 15 s.
		yield return new WaitForSeconds(pUpManager.buffed ? duration * 1.5f : duration);
		
		SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
	}
	
	IEnumerator AttractBeam(){
		while(true){
			
			yield return new WaitForSeconds(.1f);
			
			Collider[] objectsToAttract = Physics.OverlapSphere(playerTransform.position, attractionRange, coinLayer);
			
			foreach(Collider col in objectsToAttract){
				col.gameObject.SendMessage("Magnetify", playerTransform, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
