/*
 * Handles the player's trigger contacts with obstacles and enemies. While ghost is set, contacts
 * are ignored; boosting, an attached shield or iron skin damage the obstacle instead of the
 * player. Otherwise the first unprotected contact runs ProcessCollision, which clears weapons,
 * powerups and special power and, since it is called with lethal true, kills and releases the
 * player. Continue clears the hit and dead flags so later contacts count again.
 */
using UnityEngine;
using System.Collections;

public class PlayerCollision : MonoBehaviour {
	
	PlayerControl playerControl;
	PlayerAnimation animationControl;
	GameSettings gameSettings;
	WeaponsManager weaponsManager;
	PowerupsManager pupsmanager;
	SpecialPowersManager SPmanager;
	public GameController gameController;
	
	MissionsManager missions;
	
	public GameObject playerGraphic;
	
	public float collisionSpeed;
	public GameObject collisionFx;
	
	/// <summary>
	/// gotHit and isDead both block further hits in OnTriggerEnter until Continue clears them.
	/// </summary>
	bool gotHit;
	bool bounceBack;
	
	bool isDead;
	
	[HideInInspector]
	public bool boosting;
	
	public GameObject deathTrigger;
	
	Shield attachedShield;
	
	/// <summary>
	/// Set by PlayerAnimation during a mutation and cleared at the end of GhostDeactivation.
	/// </summary>
	bool ghost;
	bool iron;
	
	bool hitByEnemyShot;
	
	void Start () {
		boosting = false;
		// The sibling managers are read from the parent object, so this collider must sit on a
		// child of the player root.
		playerControl = transform.parent.gameObject.GetComponent <PlayerControl> ();
		animationControl = transform.parent.gameObject.GetComponent <PlayerAnimation> ();
		weaponsManager = transform.parent.gameObject.GetComponent <WeaponsManager> ();
		pupsmanager = transform.parent.gameObject.GetComponent <PowerupsManager> ();
		SPmanager = transform.parent.gameObject.GetComponent <SpecialPowersManager> ();
		
		gameSettings = GameObject.FindWithTag ("GameSettings").GetComponent <GameSettings> ();
		missions = GameObject.FindWithTag ("GameSettings").transform.Find ("[Missions]").GetComponent <MissionsManager> ();
	}
	
	public void AttachShield (Shield shield) {
		attachedShield = shield;
	}
	
	public void DetachShield () {
		attachedShield = null;
	}
	
	public void ActivateGhost () {
		ghost = true;
	}
	
	public void DeactivateGhost () {
		StartCoroutine (GhostDeactivation ());
	}
	
	/// <summary>
	/// Toggles playerGraphic every 0.1s across 13 waits, about 1.3s, and ends visible; ghost stays
	/// true until the end, so hits are ignored the whole time.
	/// </summary>
	IEnumerator GhostDeactivation () {
		
		playerGraphic.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		playerGraphic.SetActive (true);
		
		animationControl.GoIdle ();
		
		ghost = false;
	}
	
	public void ActivateIronSkin () {
		iron = true;
	}
	
	public void DeactivateIronSkin () {
		iron = false;
	}
	
	/// <summary>
	/// Resets only the hit and dead flags; deathTrigger and animationControl.dead are left as they
	/// are.
	/// </summary>
	public void Continue () {
		SPmanager.Kryptonite ();
		isDead = false;
		gotHit = false;
	}
	
	void OnTriggerEnter (Collider col) {
		
		if (ghost)
			return;
		
		// Protection applies only to these four tags; contacts with any other tag pass both checks
		// and do nothing.
		if (col.tag == "Destructable" || col.tag == "NonDestructableLethal" || col.tag == "NonDestructable" || col.tag == "Evil") {
			if (boosting) {
				// Boosting damages only objects that have a CollisionHandler, but the player is
				// unharmed either way.
				if (col.gameObject.GetComponent <CollisionHandler> ()) {
					col.gameObject.GetComponent <CollisionHandler> ().ApplyAllDamage (false);
				}
				return;
			}
				
			// A shield takes precedence over iron skin: it absorbs the hit through
			// TakeShieldDamage, and the obstacle still gets ApplyAllDamage(false).
			if (attachedShield != null) {
				attachedShield.TakeShieldDamage ();
				col.gameObject.SendMessage ("ApplyAllDamage", false, SendMessageOptions.DontRequireReceiver);
				return;
			}
			
			else if (iron) {
				col.gameObject.SendMessage ("ApplyAllDamage", false, SendMessageOptions.DontRequireReceiver);
				return;
			}
			
		}
		
		
		if (col.tag == "Destructable" || col.tag == "NonDestructable" || col.tag == "Evil" || col.tag == "NonDestructableLethal") {	
			
			if (!gotHit && !isDead) {
				
				// Evil objects are not damaged here, but they still count as a hit on the player.
				if (col.tag == "Destructable" || col.tag == "NonDestructableLethal" || col.tag == "NonDestructable")
					col.gameObject.GetComponent <CollisionHandler> ().ApplyAllDamage (true);
				
				// This is the only call, and it always passes lethal true, so one unprotected
				// contact kills the player.
				ProcessCollision (true);
			}
			
		}
	}
	
	/// <summary>
	/// Shooting is disabled, and weapons, powerups and special power are cleared, on every hit
	/// before it branches into a hit or a death.
	/// </summary>
	void ProcessCollision (bool lethal) {
		
		playerControl.DisableShooting ();
		
		missions.PlayerProcceededOnMission ("gotHit");
		
		gameSettings.hitTimes ++;
		AudioManager.PlayFoley (15);
		SPmanager.Kryptonite ();
		
		weaponsManager.DropWeapons ();
		pupsmanager.CleanUpPowerUps (true);
		 
		PlayFX ();
		
		if (!lethal) {
			gotHit = true;
			StartCoroutine ("PlayerHit");
			isDead = false;
		}
		
		else {
			isDead = true;
			PlayerDeathByHit ();
		}
	}
	
	/// <summary>
	/// animationControl.dead is set before the death animation, so later GoIdle, FireAnimation and
	/// Mutation calls are ignored.
	/// </summary>
	void PlayerDeathByHit () {
		animationControl.dead = true;
		animationControl.PlayDeathAnimation (false);
		deathTrigger.SetActive (true);
		playerControl.ReleasePlayer ();
	}

	
	void PlayFX () {
		
		if (collisionFx == null)
			return;
			
		GameObject explosion = CFX_SpawnSystem.GetNextObject (collisionFx, true);
		// The effect, taken from CFX_SpawnSystem, is placed 2 units toward negative z from this
		// collider.
		explosion.transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - 2.0f);
		
	}
	
	
}
