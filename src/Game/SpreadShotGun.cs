/*
 * Fires three-shot spread volleys from pooled child shots. Start copies damage, speed and
 * pass-through settings into every child with a ShotConfig and keeps those children as the pool.
 * Fire, limited by fireRate, starts FireSequence. It releases a center shot and two shots tilted
 * by plus and minus spreadAngle each fireRate seconds until CeaseFire stops it. DamageOverdrive
 * scales damage on the pooled shots.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (GunConfig))]

public class SpreadShotGun : MonoBehaviour {
	
	GunConfig config;
	Transform thisTransform;	
	float nextFire;
	public float centerShotScale;
	public float spreadAngle;
	/// <summary>
	/// Index of the next triple in shots; it advances by three per volley.
	/// </summary>
	int activeShot;
	public float fireRate;
	public float shotSpeed;
	public float shotDamage;
	public bool passThrough;
	public bool playerShot;
	public Transform[] shots;
	Transform centerShot;
	Transform lowerShot;
	Transform upperShot;
	float lastTimeFired = 0;
		
	void Start () {
		
		lastTimeFired = 0;
		
		config = GetComponent <GunConfig>();
		
		thisTransform = transform;
		
		// With no children the inspector-assigned shots array is kept unchanged.
		if(thisTransform.childCount < 1){
		    return;
		}
		
		shots = new Transform[transform.childCount];
		int i = 0;
		
		foreach (Transform child in transform) {

			if (child.gameObject.GetComponent <ShotConfig>()) {
				child.gameObject.GetComponent <ShotConfig>().damage = shotDamage;
				child.gameObject.GetComponent <ShotConfig>().passThrough = passThrough;
				child.gameObject.GetComponent <ShotConfig>().playerShot = playerShot;
				child.gameObject.GetComponent <ShotConfig>().initShotSpeed = shotSpeed;
				child.gameObject.GetComponent <ShotConfig>().shotSpeed = shotSpeed;

				shots [i] = child;
				i ++;
			}

		}
		// Trims the array to the children that actually had a ShotConfig.
		System.Array.Resize (ref shots, i);
		
	}

	void DamageOverdrive (float multiplier) {

		shotDamage *= multiplier;

		// Multiplies the current damage, so repeated calls compound: 10 damage times 2 twice gives
		// 40.
		foreach (Transform child in shots)
			if (child.gameObject.GetComponent <ShotConfig>())
				child.gameObject.GetComponent <ShotConfig>().damage = shotDamage;

	}

	void Fire () {

		// Repeated Fire calls within fireRate seconds of the last accepted one are ignored.
		if (Time.time > lastTimeFired + fireRate) {
			lastTimeFired = Time.time;
			// Started by name so CeaseFire can stop it.
			StartCoroutine ("FireSequence");
		}		
			
	}

	void CeaseFire () {
		StopCoroutine ("FireSequence");
	}

	IEnumerator FireSequence () {
		
		while (true) {
			
			config.PlayFoley ();
			config.PlayFX ();
			
			centerShot = shots[activeShot];
			lowerShot = shots[activeShot + 1];
			upperShot = shots[activeShot + 2];
			
			centerShot.position = config.shootingPosition.position;
			// Reparenting to the root of the shooting point detaches the shot from the gun's
			// hierarchy.
			centerShot.parent = config.shootingPosition.root;
			centerShot.gameObject.SetActive (true);
			
			lowerShot.position = config.shootingPosition.position;
			lowerShot.localEulerAngles = new Vector3 (-spreadAngle, 90, 0);
			lowerShot.parent = config.shootingPosition.root;
			lowerShot.gameObject.SetActive (true);
			
			upperShot.position = config.shootingPosition.position;
			upperShot.localEulerAngles = new Vector3 (spreadAngle, 90, 0);
			upperShot.parent = config.shootingPosition.root;
			upperShot.gameObject.SetActive (true);

			activeShot += 3;
					
			// Wraps the pool: with 9 shots the volleys use indices 0, 3 and 6, then 9 resets to 0.
			if (activeShot >= shots.Length) 
				activeShot = 0;

			yield return new WaitForSeconds (fireRate);
						
		}
		
	}

}
