/*
 * Fires pairs of pooled shots, one below and one above the shooting position. Start gathers the
 * children carrying a ShotConfig into shots and copies the damage, speed and flags onto each.
 * Fire, gated by fireRate, starts FireSequence. FireSequence emits a pair every fireRate seconds
 * until CeaseFire stops it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(GunConfig))]
public class DoubleShotGun : MonoBehaviour {
	
	private GunConfig config;
	private Transform thisTransform;
	private int activeShot;
	
	public float fireRate;
	public float shotDamage;
	public float shotSpeed;	
	public bool passThrough;
	public float spread;
	
	public bool playerShot;
	
	public Transform[] shots;
	
	Vector3 lowerPos;
	Vector3 upperPos;
	
	Transform lowerShot;
	Transform upperShot;
	
	float lastTimeFired;
	
	void Start()
	{
		lastTimeFired = 0;
		
		// direct reference to gun config
		config = GetComponent<GunConfig>();
		
		thisTransform = transform;

		if(thisTransform.childCount < 1)
		{
			return;
		}
		
		// Sized for every child, then trimmed to the ShotConfig children by the Resize below.
		shots = new Transform[transform.childCount];
		
		int i = 0;
		
		foreach(Transform child in transform)
		{
			// check if the children is fit for duty as a shot
			if(child.gameObject.GetComponent<ShotConfig>())
			{
				// apply statistics
				child.gameObject.GetComponent<ShotConfig>().damage = shotDamage;
				child.gameObject.GetComponent<ShotConfig>().shotSpeed = shotSpeed;
				child.gameObject.GetComponent<ShotConfig>().passThrough = passThrough;
				child.gameObject.GetComponent<ShotConfig>().playerShot = playerShot;
				child.gameObject.GetComponent<ShotConfig>().initShotSpeed = shotSpeed;

				// assign this current child to the shot repository
				shots[i] = child;
				
				i++;
			}
		}		
		System.Array.Resize(ref shots, i);
	}
	
	void DamageOverdrive(float multiplier)
	{
		// Compounds on each call: damage 10 with multiplier 1.5 becomes 15, then 22.5.
		shotDamage = shotDamage * multiplier;
		
		foreach(Transform child in shots)
		{
			// check if the children is fit for duty as a shot
			if(child.gameObject.GetComponent<ShotConfig>())
			{
				// apply statistics
				child.gameObject.GetComponent<ShotConfig>().damage = shotDamage;
			}
		}	
	}
	
	void Fire()
	{
		// Starts a sequence only once fireRate seconds have passed since the last start.
		if(Time.time > lastTimeFired + fireRate)
		{
			lastTimeFired = Time.time;
			StartCoroutine("FireSequence");
		}
	}
	
	void CeaseFire()
	{
		StopCoroutine("FireSequence");
	}
	
	IEnumerator FireSequence()
	{
		while(true)
		{
			
			config.PlayFoley ();
			config.PlayFX ();

			lowerShot = shots[activeShot];
			upperShot = shots[activeShot+1];
			
			// Offsets the pair vertically by spread: shooting y 3 with spread 0.5 puts the shots
			// at 2.5 and 3.5.
			lowerShot.position = new Vector3(
				config.shootingPosition.position.x,
				config.shootingPosition.position.y - spread,
				config.shootingPosition.position.z
			);
			
			// Reparenting to the shooter's root takes the shot out from under this gun's
			// transform.
			lowerShot.parent = config.shootingPosition.root;
			
			lowerShot.gameObject.SetActive(true);
			
			upperShot.position = new Vector3(
				config.shootingPosition.position.x,
				config.shootingPosition.position.y + spread,
				config.shootingPosition.position.z
			);
			
			upperShot.parent = config.shootingPosition.root;
			
			upperShot.gameObject.SetActive(true);
			
			// Steps two slots per pair and wraps to the start of the pool, reusing the oldest
			// shots.
			activeShot+=2;
			
			if(activeShot >= shots.Length)
			{
				activeShot = 0;
			}
			
			yield return new WaitForSeconds(fireRate);
		}
	}
}
