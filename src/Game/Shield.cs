/*
 * Runs a hit-point shield power-up around the player. Activate must run first: it stores the
 * manager, refills HP, parents the intact shield to the player and registers it with
 * PlayerCollision. Each TakeShieldDamage plays a sound and an effect, then starts a delayed HP
 * loss. While HP remains, the intact shield is swapped for the shattered one. At zero HP the
 * shield returns to this object, is unregistered, and the manager is told to clean up.
 */
using UnityEngine;
using System.Collections;

public class Shield : MonoBehaviour {

	public Transform playerTransform;
	public PlayerCollision playerCollision;
	PowerupsManager pUpManager;
	public Transform shieldObj;
	public Transform shatteredShieldObj;
	public GameObject shieldShatterFx;

	public int shieldHP;
	int currentShieldHP;
	/// <summary>
	/// Seconds between a hit and its HP loss; any hit arriving during this wait costs no HP.
	/// </summary>
	public float shieldDeatchDelay;
	/// <summary>
	/// Set while a DepleteHP wait is pending, so overlapping hits are merged into one HP loss.
	/// </summary>
	bool loosingHP;

	public void Activate (PowerupsManager _pUpManager) {

		pUpManager = _pUpManager;
		
		currentShieldHP = shieldHP;
		
		shieldObj.parent = playerTransform;
		shieldObj.localPosition = Vector3.zero;
		
		playerCollision.AttachShield (this);

	}

	public void Deactivate () {

		shieldObj.parent = transform;
		shieldObj.localPosition = Vector3.zero;
		
		// shatteredShieldObj is only parented to the player after a hit that leaves HP above zero,
		// so it may still sit here.
		if (shatteredShieldObj != null) {
				
			shatteredShieldObj.parent = transform;
			shatteredShieldObj.localPosition = Vector3.zero;
			
		}
		
		playerCollision.DetachShield ();

	}
	
	void ReportToManager () {
		pUpManager.CleanUpPowerUps (false);
	}

	public void TakeShieldDamage () {
		
		AudioManager.PlayFoley(Foleys.SHIELD_HIT);
		
		if (shieldShatterFx != null) {
			// Takes an effect instance from the shared spawn pool and pins it to the player so it
			// follows the hit.
			GameObject shatterFx = CFX_SpawnSystem.GetNextObject(shieldShatterFx, true);
			shatterFx.transform.parent = playerTransform;
			shatterFx.transform.localPosition = Vector3.zero;
		}		
		
		StartCoroutine (DepleteHP ());
		
	}

	IEnumerator DepleteHP () {
		
		// A second coroutine started during the delay exits here, so a burst of hits removes one
		// HP.
		if (!loosingHP) {
			loosingHP = true;
		}
		else {
			yield break;
		}
		
		yield return new WaitForSeconds (shieldDeatchDelay);
		
		loosingHP = false;
		currentShieldHP --;
		
		if (currentShieldHP <= 0) {
			
			AudioManager.PlayFoley(Foleys.SHIELD_SHATTER);
			Deactivate ();
			SendMessage ("Deactivate", SendMessageOptions.DontRequireReceiver);
			ReportToManager ();
			
		}
		else {
			
			shieldObj.parent = transform;
			shieldObj.localPosition = Vector3.zero;
			
			shatteredShieldObj.parent = playerTransform;
			shatteredShieldObj.localPosition = Vector3.zero;
			
		}
		
	}
		
}
