/*
 * Emits pooled shots. Start copies damage, speed and the other inspector stats onto each child
 * ShotConfig. Fire starts Flames, which every fireRate seconds detaches the first child, places it
 * at config.shootingPosition and activates it, until shootingTime has passed. The fired flag
 * ignores repeated Fire calls mid-burst; Deactivate, also reached through Reset, stops the loop
 * and clears the flag.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GunConfig))]
public class LaserGun : MonoBehaviour {

	private GunConfig config;
	private Transform thisTransform;
	private float nextFire;
	private int activeShot;

	public float fireRate;
	public float shotDamage;
	public float shotSpeed;
	public bool passThrough;
	public bool playerShot;
	public float shotScaleAmount;

    public float shootingTime;
    private float shootingInitTime;

    private bool fired;
	// Use this for initialization
	void Start () {

		//config of the gun itself
		config = GetComponent<GunConfig>();
		thisTransform = transform;

		// With no child shots there is nothing to configure.
		if(thisTransform.childCount < 1){
			return;
		}
		//instatiate individual configs
		foreach(Transform shot in transform){
			if(shot.gameObject.GetComponent<ShotConfig>()){
				ShotConfig shotConfig = shot.gameObject.GetComponent<ShotConfig>();
				shotConfig.damage = shotDamage;
				shotConfig.shotSpeed = shotSpeed;
				shotConfig.passThrough = passThrough;
				shotConfig.playerShot = playerShot;
				shotConfig.initShotSpeed = shotSpeed;
				shotConfig.shotScaleAmount = shotScaleAmount;
			}
		}
		
	}
	void Fire(){

        if (!fired)
        {
            shootingInitTime = Time.time;
			StartCoroutine("Flames");
            fired = true;
        }
	}

	private IEnumerator Flames() {
		
		// The wait comes before each spawn; shootingTime 1.7 with fireRate 0.1 gives about 17
		// shots, the first one fireRate after Fire.
		while (Time.time < shootingInitTime + shootingTime)
        {
            yield return new WaitForSeconds(fireRate);

            if (thisTransform.childCount > 0)
            {
                // A spawned shot leaves this transform, so child 0 is the next unused shot; once
                // the pool is empty the loop only waits out the time.
                Transform activeShotTransform = thisTransform.GetChild(0);
                activeShotTransform.parent = config.shootingPosition;
                activeShotTransform.position = config.shootingPosition.position;
                activeShotTransform.gameObject.SetActive(true);
                activeShotTransform.gameObject.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
            }
        }

        Deactivate();

	}

    private void Deactivate()
    {
        StopCoroutine("Flames");
        fired = false;
    }

    void Reset()
    {
        Deactivate();
    }
}
