/*
 * Fires one pooled shot per Fire call. Start collects ShotConfig children into shots with the
 * configured stats. Each Fire places the next shot at the shooting position, activates it and
 * moves on round the pool.
 */
using UnityEngine;

[RequireComponent (typeof(GunConfig))]
public class EnemyNormalShotGun : MonoBehaviour {
	
	private GunConfig config;
	private Transform thisTransform;
	private int activeShot;

	public float shotDamage;
	public float shotSpeed;	
	public bool passThrough;
	
	public bool playerShot;

	public bool getRotation;
	
	private Transform activeShotTransform;
	
	public Transform[] shots;
	
	void Start()
	{		
		// direct reference to gun config
		config = GetComponent<GunConfig>();
		
		thisTransform = transform;

		if(thisTransform.childCount < 1)
		{
			return;
		}
		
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
		// Multiplies the stored damage and pushes it to every pooled shot, so repeated calls
		// compound.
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
        // With no children Start returned early, so there is no pool to fire from.
        if (thisTransform.childCount < 1)
        {
            return;
        }

		config.PlayFoley ();
		config.PlayFX ();

		shots[activeShot].position = config.shootingPosition.position;
		
		// Shots keep their own rotation unless getRotation copies the shooter's.
		if(getRotation)
		{
			shots[activeShot].rotation = config.shootingPosition.rotation;
		}
			
		shots[activeShot].parent = config.shootingPosition.root;
		
		shots[activeShot].gameObject.SetActive(true);
		
		activeShot++;
			
		// Wraps like a ring buffer: with 3 shots the index runs 0, 1, 2, 0.
		if(activeShot >= shots.Length)
		{
			activeShot = 0;
		}
	}
}
