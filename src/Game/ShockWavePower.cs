/*
 * Runs a timed area power. Fire reads the current power level and starts a sequence: a charge
 * effect plays for the PowerFX duration, then every collider in range that has a CollisionHandler
 * is petrified and a scaled shock sphere is parked on the player. After time[level] seconds the
 * sphere goes back under this object, its children are told to deactivate and the powers manager
 * is told the power has ended. range, time and sphereScale are all indexed by that level.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (PowerFX))]

public class ShockWavePower : MonoBehaviour {

	public Transform playerTransform;
	public Transform shockSphere;
	PowerFX powerFx;
	public LayerMask affectedLayers;
	public float[] range;
	public float[] time;
	public float[] sphereScale;
	public GameCamera gameCamera;
	public PlayerAnimation animationController;
	public Transform shootingPoint;
	public SpecialPowersManager powersManager;
	public PlayerControl playerControl;
	public bool debug;
	Vector3 debugPos;
	
	
	int level;
	float currentCamSpeed;
	public GameObject chargeFX;
	public GameObject powerFX;
	public Transform powerFXPosition;
	GameObject chargeFXObj;
	GameObject powerFXObj;
	

	void Start () {
		powerFx = GetComponent <PowerFX>();
		
	}
	
	void Fire () {
		 
		level = powersManager.specialPowerLevel;
		StartCoroutine ("FireSequence");
		
	}
	
	
	IEnumerator FireSequence () {
		
		currentCamSpeed = gameCamera.currentSpeed;

		powerFx.DoFX();
		
		chargeFXObj = CFX_SpawnSystem.GetNextObject(chargeFX, true);
		chargeFXObj.transform.parent = powerFXPosition;
		chargeFXObj.transform.localPosition = new Vector3 (0, 0, 0);
		
		// The blast waits until the charge effect has run for the PowerFX duration.
		yield return new WaitForSeconds (powerFx.duration);
		
		chargeFXObj.SetActive (false);
		
		powerFXObj = CFX_SpawnSystem.GetNextObject(powerFX, true);
		powerFXObj.transform.parent = powerFXPosition;
		powerFXObj.transform.localPosition = new Vector3 (0, 0, 0);
		
		AudioManager.PlayFoley(Foleys.SHOCK_SPECIAL);
		
		Collider[] objectsToDestroy = Physics.OverlapSphere (shootingPoint.position, range[level], affectedLayers);
		
		// The petrify sound plays once per blast, and only when at least one collider was found.
		if (objectsToDestroy.Length > 0 ) {
			AudioManager.PlayFoley(Foleys.PETRIFY);
		}
		
		foreach (Collider col in objectsToDestroy) {
			
			CollisionHandler collisionScript = col.gameObject.GetComponent <CollisionHandler>();
			
			if (collisionScript != null) {
				collisionScript.Petrify (.1f);
			}
				
		}
		
		shockSphere.parent = playerTransform;
		shockSphere.localPosition = new Vector3 (0,0,0);
		shockSphere.localScale =  new Vector3 (sphereScale[level], sphereScale[level], sphereScale[level]);
		
		// Children of the sphere that have Activate(int), such as ShockShield, receive the level;
		// DontRequireReceiver lets children without that method be skipped with no error.
		shockSphere.BroadcastMessage ("Activate", level, SendMessageOptions.DontRequireReceiver);
		
		yield return new WaitForSeconds (time[level]);
		
		Deactivate ();
		
	}

	
	void Deactivate () {
		
		powerFXObj.SetActive (false);
		
		// Reparenting takes the sphere off the player and keeps it under this object until the
		// next Fire.
		shockSphere.parent = transform;
		shockSphere.localPosition = new Vector3 (0,0,0);
		
		shockSphere.BroadcastMessage ("Deactivate", SendMessageOptions.DontRequireReceiver);
		
		powersManager.DeactivatePower ();
		
	}
	
	
	void OnDrawGizmos () {
		if (debug) {
			Gizmos.DrawWireSphere (shootingPoint.position, range[level]);
		}
	}
		
}
