/*
 * Collects the child transforms that carry a ShotConfig into a shot pool at start, copies the
 * gun's damage, speed and flags into each, and fires them in round-robin order. Fire starts a
 * looping coroutine that, every fireRate seconds, moves the next pooled shot to the shooting
 * position, reparents it and activates it. CeaseFire stops that loop, and DamageOverdrive rescales
 * damage on the pooled shots.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (GunConfig))]
public class NormalShotGun : MonoBehaviour {

	GunConfig config;
	
	Transform thisTransform;
	
	Transform activeShotTransform;
	
	public Transform[] shots;
		
	public int activeShot;
	
	public float fireRate; 
	
	public float shotDamage;
	public float shotSpeed;
	
	public bool passThrough;
	public bool playerShot;
	public bool getRotation;
	
	float lastTimeFired;
	

	void Start () {
		lastTimeFired = 0;
		
		config = GetComponent <GunConfig> ();
		thisTransform = transform;
		
		activeShot = 0;
		
		// With no children, the rest of setup is skipped and shots keeps its inspector value.
		if (thisTransform.childCount < 1)
			return;
				
		shots = new Transform[transform.childCount];
		
		int i = 0;
		
		foreach (Transform child in transform) {
			if (child.gameObject.GetComponent <ShotConfig> ()) {
				child.gameObject.GetComponent <ShotConfig> ().damage = shotDamage;
				child.gameObject.GetComponent <ShotConfig> ().shotSpeed = shotSpeed;
				child.gameObject.GetComponent <ShotConfig> ().passThrough = passThrough;
				child.gameObject.GetComponent <ShotConfig> ().playerShot = playerShot;
				child.gameObject.GetComponent <ShotConfig> ().initShotSpeed = shotSpeed;
				shots[i] = child;
				i ++;
				}	
			}
		// Trims the pool to the children that had a ShotConfig, so five children with three
		// configs give a length of three.
		System.Array.Resize (ref shots, i);
		
	}
	
	void DamageOverdrive (float multiplier) {
		
		shotDamage *= multiplier;
		
		foreach (Transform child in shots)
			if (child.gameObject.GetComponent <ShotConfig> ())
				child.gameObject.GetComponent <ShotConfig> ().damage = shotDamage;	
		
	}
	
	void Fire () {
		
		// Calls within fireRate seconds of the last accepted call are ignored.
		if (Time.time > lastTimeFired + fireRate) {
			lastTimeFired = Time.time;
			
			StartCoroutine ("FireSequence");
		}
		
	}
	
	void CeaseFire () {
		// Stopping by name matches the string-based StartCoroutine.
		StopCoroutine ("FireSequence");
	}
	
	IEnumerator FireSequence () {
		while (true) {
			
			config.PlayFoley ();
			config.PlayFX ();
			
			shots[activeShot].position = config.shootingPosition.position;
			
			if (getRotation)
				shots[activeShot].rotation = config.shootingPosition.rotation;
			
			shots[activeShot].parent = config.shootingPosition.root;			
			shots[activeShot].gameObject.SetActive (true);
			
			activeShot ++;
			
			// Wraps the index, so three shots fire as 0, 1, 2, 0, reusing a shot even if it is
			// still active.
			if (activeShot >= shots.Length)
				activeShot = 0;
			
			yield return new WaitForSeconds (fireRate);
			
		}	
	}
	
}
