/*
 * Drives the player's equipped special power through activation, firing and deactivation. Start
 * reads the equipped power and its level from the store. ActivateCurrentPower sets active and,
 * after a mutation and a 0.8 second wait, sets hasPower. FireActiveGun then disables normal
 * shooting, updates mission and usage counters, and broadcasts Fire to the matching power object.
 * DeactivatePower resets the bar and animation, re-enables shooting and clears the flags after 0.5
 * seconds. Kryptonite stops a pending activation and runs that deactivation if a power was active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialPowersManager : MonoBehaviour {

	StoreManager store;
	MissionsManager missions;
	PlayerControl playerControl;
	GameSettings gameSettings;

	/// <summary>
	/// True from ActivateCurrentPower until DeactivationSequence finishes, blocking a second
	/// activation meanwhile.
	/// </summary>
	bool active;
	public bool hasPower;
	public bool firing;
	public SpecialPowerType specialPower;
	/// <summary>
	/// Indexed by the SpecialPowerType value, so array order must match the enum order.
	/// </summary>
	public GameObject[] specialPowers;
	public int specialPowerLevel;
	
	public HudController hud;
	
	public PowerBar powerBar;
	
	PlayerAnimation animationController;

	void Start () {
		
		playerControl = GetComponent <PlayerControl>();
		
		store = GameObject.FindWithTag ("GameSettings").transform.Find ("[Store]").gameObject.GetComponent <StoreManager>();
		
		missions = GameObject.FindWithTag ("GameSettings").transform.Find ("[Missions]").GetComponent <MissionsManager>();
		
		animationController = gameObject.GetComponent <PlayerAnimation>();
		
		gameSettings = GameObject.FindWithTag ("GameSettings").GetComponent <GameSettings>();
		
		// The store returns the power type at index 0 and its level at index 1.
		List<int> currentPower = store.GetEquippedPower();
		
		specialPower = (SpecialPowerType)currentPower [0];
		specialPowerLevel = currentPower [1];
		
		hud.showSpecialPower (specialPower);
		
		active = false;
		
	}
	
	public void FireActiveGun () {
		
		// Firing is allowed only after the activation wait has finished, and only once per
		// activation until it is deactivated.
		if (hasPower && !firing) {
		
			playerControl.DisableShooting ();
			
			if (specialPower == SpecialPowerType.Hadouken) {
				
				missions.PlayerProcceededOnMission ("hadouken");
				gameSettings.plasmaTimes ++;
				
			}
			else if (specialPower == SpecialPowerType.Laser) {
				
				missions.PlayerProcceededOnMission ("laser");
				gameSettings.laserTimes ++;
				
			}
			else if (specialPower == SpecialPowerType.Shockwave) {
				
				missions.PlayerProcceededOnMission ("shockwave");
				gameSettings.shockTimes ++;
				
			}
			
			specialPowers[(int)specialPower].BroadcastMessage ("Fire", null, SendMessageOptions.DontRequireReceiver);
			
			firing = true;
		
		}
		
	}
	
	public void ActivateCurrentPower () {

		if (!active) {
			active = true;
			// Started by name so Kryptonite can stop it with StopCoroutine("ActivatePower").
			StartCoroutine ("ActivatePower", specialPower);
		}

	}
	
	IEnumerator ActivatePower (SpecialPowerType power) {
		
		if (!hasPower) {
			
			AudioManager.PlayFoley(Foleys.SPECIAL_ACQUIRE);
			Handheld.Vibrate();
			
			switch(power) {
				
				case SpecialPowerType.Hadouken:
					animationController.Mutation (Shitakes.FlameShitake);
					break;
				case SpecialPowerType.Laser:
					animationController.Mutation (Shitakes.BounceShitake);
					break;
				case SpecialPowerType.Shockwave:
					animationController.Mutation (Shitakes.RockShitake);
					break;
					
			}
			
			specialPower = power;
			specialPowers [(int)power].BroadcastMessage ("Setup", null, SendMessageOptions.DontRequireReceiver);
			
			// During this wait hasPower is still false, so FireActiveGun does nothing yet.
			yield return new WaitForSeconds (.8f);
			
			hasPower = true;
			firing = false;
			
		}
		
	}
	
	public void DeactivatePower () {

		StartCoroutine (DeactivationSequence ());
		
	}
	
	IEnumerator DeactivationSequence () {
		
		powerBar.ResetPowerBar();
		animationController.Mutation (Shitakes.NormalShitake);
		playerControl.EnableShooting ();
		
		yield return new WaitForSeconds (.5f);
		
		if (firing) {		
			firing = false;
		}
		
		hasPower = false;
		
		active = false;
		
	}
	
	public void Kryptonite () {
		
		// If this interrupts the activation wait, hasPower never becomes true; the deactivation
		// below still clears active after 0.5 seconds.
		StopCoroutine ("ActivatePower");
		
		if (active) {
			
			// Only a power that has fired needs its object told to stop.
			if (firing) {
				specialPowers[(int)specialPower].BroadcastMessage ("Deactivate", null, SendMessageOptions.DontRequireReceiver);
			}
			
			DeactivatePower ();
			
		}
		
	}
	
	public void ResetPlayer () {
		Kryptonite ();
	}
	
}
