/*
 * Fires a timed burst of shots made from this object's child objects each time Fire is called.
 * Fire reads the current power level from the powers manager and reruns Start, which pushes
 * damage, speed and level-indexed range and scale into every child ShotConfig, and then starts
 * FireSequence. FireSequence can play one charge effect for the PowerFX duration, and then starts
 * Flames once. Flames places and activates a child shot at the gun's shooting position every
 * fireRate seconds until flameTime[level] has elapsed. Deactivate then hides the effects, resets
 * sticky shots and tells the powers manager the power has ended.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GunConfig))]
[RequireComponent(typeof(PowerFX))]
public class HadoukenPower : MonoBehaviour {

	private GunConfig config;
	
	private PowerFX powerFx;

	public PlayerAnimation animationController;

	public SpecialPowersManager powersManager;
    public PlayerControl playerControl;
	
    public bool stickyShot;
    public float fireRate;
	public float shotDamage;
	public float shotSpeed;
	public bool passThrough;
	public bool playerShot;
	public float[] flameRange;
	public float[] flameScaleAmount;
	public float[] flameTime;
	/// <summary>
	/// Start time of the current burst; Flames keeps firing while Time.time is below this plus
	/// flameTime[level].
	/// </summary>
	private float flameInitTime;
	/// <summary>
	/// Set when Flames starts and cleared at the end of Deactivate, so a second Fire during a burst
	/// cannot start a second Flames loop.
	/// </summary>
	private bool fired;
    /// <summary>
    /// When true, one charge effect and one shooting effect play for the whole burst; when false,
    /// each shot gets its own charge blink and its own shooting effect attached to it.
    /// </summary>
    public bool oneShotFX;
	
	/// <summary>
	/// Indexes flameRange, flameScaleAmount, flameTime and shootingFX, so each of those arrays
	/// needs an entry for every level the powers manager can report.
	/// </summary>
	private int level;

	private bool deactivated;

	public GameObject chargeFX;
	public GameObject[] shootingFX;

	public Transform powerFXPosition;
	private GameObject shootingFXObj;
	private GameObject chargeFXObj;

	private Transform thisTransform;
	private float nextFire;
	/// <summary>
	/// Index of the child that fires next; it wraps back to 0 after the last child.
	/// </summary>
	private int activeShot;


	void Start () {
		config = GetComponent<GunConfig>();
		powerFx = GetComponent<PowerFX>();

		thisTransform = transform;
		// thisTransform is assigned before this early return, so Flames can still use it when
		// there are no children to configure.
		if(thisTransform.childCount < 1) return;
		
		foreach(Transform weapon in transform) {	
			
			//-- Defining shot params
			if(weapon.gameObject.GetComponent<ShotConfig>()) {
				ShotConfig shotConfig = weapon.gameObject.GetComponent<ShotConfig>();
				shotConfig.damage = shotDamage;
				shotConfig.shotSpeed = shotSpeed;
				shotConfig.passThrough = passThrough;
				shotConfig.playerShot = playerShot;
				shotConfig.initShotSpeed = shotSpeed;
				// Shots use a uniform scale taken from the current level, e.g.
				// flameScaleAmount[level] = 1.5 gives (1.5, 1.5, 1.5).
				shotConfig.initScale = new Vector3(flameScaleAmount[level], flameScaleAmount[level], flameScaleAmount[level]);
				shotConfig.shotRange = flameRange[level];
				shotConfig.shotScaleAmount = flameScaleAmount[level];
			}
		}	
	}

	void Fire() {
		level = powersManager.specialPowerLevel;
		// Start is rerun after level is set so the shot configs receive this level's range and
		// scale; otherwise they would keep the values from the first Start, when level was still
		// 0.
		Start();
		// Cleared so that FireSequence can start Flames again after an earlier Deactivate set this
		// flag.
		deactivated = false;
		StartCoroutine("FireSequence");
	}

	IEnumerator FireSequence() {
		AudioManager.PlayFoley(10);

        if (oneShotFX)
        {
            chargeFXObj = CFX_SpawnSystem.GetNextObject(chargeFX, true);
            chargeFXObj.transform.parent = powerFXPosition;
            chargeFXObj.transform.localPosition = new Vector3(0, 0, 0);

            animationController.SpecialPowerCharge();
            powerFx.DoFX();

            yield return new WaitForSeconds(powerFx.duration);

            chargeFXObj.SetActive(false);

            shootingFXObj = CFX_SpawnSystem.GetNextObject(shootingFX[level], true);
            shootingFXObj.transform.parent = powerFXPosition;
            shootingFXObj.transform.localPosition = new Vector3(0, 0, 0);
        }
		
		// A Fire arriving while a burst is still running passes through here without effect,
		// because fired stays true until Deactivate.
		if(!fired && !deactivated) {
			
			flameInitTime = Time.time;
			StartCoroutine("Flames");
			fired = true;
			
		}
	}
	
	IEnumerator Flames() {

		// Checked only at the top of each pass, so the last shot can start just before the
		// deadline. For example, flameTime 2 and fireRate 0.5 give shots at about 0, 0.5, 1.0 and
		// 1.5 seconds.
		while (Time.time < flameInitTime + flameTime[level])
		{
            if (!oneShotFX)
            {
                // The charge object is spawned once and then blinked on and off on each pass; the
                // two half-waits add up to one fireRate per shot.
                if (chargeFXObj == null)
                {
                    chargeFXObj = CFX_SpawnSystem.GetNextObject(chargeFX, true);
                    chargeFXObj.transform.parent = powerFXPosition;
                    chargeFXObj.transform.localPosition = new Vector3(0, 0, 0);
                }

                animationController.SpecialPowerCharge();

                chargeFXObj.SetActive(true);

                yield return new WaitForSeconds(fireRate / 2);

                chargeFXObj.SetActive(false);

                AudioManager.PlayFoley(9);
            }

			animationController.SpecialPowerInstantShot();
			//-- Getting the Shot and Settings its XYZ on the Shooting Position 
			Transform activeShotTransform = thisTransform.GetChild(activeShot);
			activeShotTransform.position = config.shootingPosition.position;
			// A sticky shot is parented to the player and moves with them; any other shot goes
			// under the player's root so it travels on its own.
			if(stickyShot) {
				activeShotTransform.parent = playerControl.transform;
			} else {
				activeShotTransform.parent = playerControl.transform.root;
			}
			activeShotTransform.gameObject.SetActive(true);
			// DontRequireReceiver stops children that have no Activate handler from raising an
			// error.
			activeShotTransform.gameObject.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);

            if (!oneShotFX)
            {
                GameObject hadoukenFX = CFX_SpawnSystem.GetNextObject(shootingFX[level], true);
                hadoukenFX.transform.parent = activeShotTransform;
                hadoukenFX.transform.localPosition = new Vector3(0, 0, 0);
                hadoukenFX.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
			//-- Increasing value of the ActiveShot in Order to Switch to Next of Available Shots or Reset to 0
			activeShot ++;
			// With three children, activeShot runs 0, 1, 2, 0, and so on.
			if(activeShot >= transform.childCount) {
				activeShot = 0;
			}

            if (!oneShotFX)
            {
                yield return new WaitForSeconds(fireRate / 2);
            }
            else
            {
                yield return new WaitForSeconds(fireRate);
            }
            
		}

		// Reached only when the timed loop ends on its own.
		Deactivate();
	}

	private void Deactivate() {

		// The shooting effect is hidden here only for sticky shots.
		if(shootingFXObj != null && stickyShot) {
			shootingFXObj.SetActive(false);
		}

		if(chargeFXObj != null) {
			chargeFXObj.SetActive(false);
		}

		deactivated = true;

		StopCoroutine("Flames");

		if(stickyShot) {
			foreach(Transform weapon in transform) {	
                // Only sticky shots get a Reset message.
                weapon.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		powersManager.DeactivatePower();
		// Cleared last so the next Fire can start a new burst.
		fired = false;		
	}
}
