/*
 * Drives the player model's animation and its swaps between Shitakes forms. Start picks the model
 * for the equipped vanity, and animationComponent is re-fetched at each model swap so it points at
 * the visible model. The mutating and dead flags stop GoIdle and FireAnimation while a timed
 * sequence or death controls the animation. A change to a non-normal form runs a timed sequence
 * that disables shooting and makes PlayerCollision ignore hits; a return to the normal form
 * happens at once.
 */
using UnityEngine;
using System.Collections;

public class PlayerAnimation : MonoBehaviour {
	
	StoreManager store;
	Animation animationComponent;
	public GameObject graphicObj;
	
	/// <summary>
	/// Cast to int to index shitakeModels, so the enum order must match the array order.
	/// </summary>
	public Shitakes activeShitake;
	public Shitakes lastActiveShitake;
	
	public GameObject[] shitakeModels;
	public GameObject[] shitakeMutationFx;
	
	public GameObject[] vanityModels;
	
	
	/// <summary>
	/// True while a coroutine sequence owns the animation; idle and fire requests are dropped
	/// meanwhile.
	/// </summary>
	bool mutating;
	
	public PlayerCollision collision;
	
	PlayerControl playerControl;
	
	public bool dead;
	
	/// <summary>
	/// 0 means no vanity; a value n selects vanityModels[n - 1].
	/// </summary>
	public int activeVanity;
	
	void Start () {
		
		if (store == null) {
			store = GameObject.FindWithTag ("GameSettings").transform.Find ("[Store]").gameObject.GetComponent <StoreManager> ();
		}
		
		
		activeVanity = store.GetEquippedVanity ();
		
		foreach (GameObject go in shitakeModels)
			go.SetActive (false);
		
		foreach (GameObject go in vanityModels)
			go.SetActive (false);
		
		Debug.Log ("Active Vanity: " + activeVanity);
		
		// Equipped vanity 2 puts vanityModels[1] into shitakeModels[0], the slot Start activates
		// and sends ApplyVanityEffect to.
		if (activeVanity > 0)
			shitakeModels [0] = vanityModels [activeVanity - 1];
		
		shitakeModels[0].SetActive (true);
		
		shitakeModels [0].SendMessage ("ApplyVanityEffect", SendMessageOptions.DontRequireReceiver);
		
		playerControl = GetComponent <PlayerControl> ();
		animationComponent = shitakeModels[(int) activeShitake].GetComponent <Animation> ();
		
	}
	
	public void GoIdle () {
		if (dead)
			return;
			
		if (mutating)
			return;
		
		// The IsPlaying check keeps repeated calls from restarting the crossfade every time.
		if (!animationComponent.IsPlaying ("Blinc")) {
			animationComponent.CrossFade ("Blinc", 0.2f, PlayMode.StopAll);
		}
			
	}

	public void FireAnimation () {
		if (dead)
			return;
		
		if (mutating)
			return;
		
		if (!animationComponent.IsPlaying ("Move")) {
			animationComponent.CrossFade ("Move", 0.2f, PlayMode.StopAll);

		}
		
	}
	
	public void SpecialPowerLoopAnimation (float flameTime) {
		StartCoroutine ("SpecialPowerLoopSequence", flameTime);
	}
	
	/// <summary>
	/// Plays Flamethrower_1 for 0.6s, then Flamethrower_2 for flameTime seconds, then Move;
	/// flameTime 2 keeps mutating set for 2.6s.
	/// </summary>
	IEnumerator SpecialPowerLoopSequence (float flameTime) {
		
		mutating = true;
		
		
			animationComponent.Play ("Flamethrower_1");
			yield return new WaitForSeconds (0.6f);
			animationComponent.Play ("Flamethrower_2");
			yield return new WaitForSeconds (flameTime);
			animationComponent.Play ("Move");
		
		
		mutating = false;
	}
	
	public void SpecialPowerCharge () {
		StartCoroutine ("SPCharge");
	}
	
	IEnumerator SPCharge () {
		
		// In the normal form the charge clip is skipped and mutating is left untouched.
		if (activeShitake != Shitakes.NormalShitake) {
			mutating = true;
			
			animationComponent.Play ("Flamethrower_1");
			yield return new WaitForSeconds (0.5f);
			
			mutating = false;
		}
		
	}
	
	public void SpecialPowerInstantShot () {
		StartCoroutine ("SPShot");
	}
	
	IEnumerator SPShot () {
		
		if (activeShitake != Shitakes.NormalShitake) {
			mutating = true;
			
			animationComponent.Play ("Flamethrower_2");
			yield return new WaitForSeconds (0.5f);
			
			mutating = false;
		}
		
	}
	
	
	
	public void PlayHitAnimation (bool shakeShitake) {
		StartCoroutine (PlayHitSequence ("Hit", 0.3f, shakeShitake));		
	}
	
	/// <summary>
	/// Reverts any mutation first. When shaking, it returns the graphic to local zero after the
	/// 0.35s shake. It then levels the camera and plays Death_02 over everything.
	/// </summary>
	public void PlayDeathAnimation (bool shakeShitake) {
		if (activeShitake != Shitakes.NormalShitake)
			Mutation (Shitakes.NormalShitake);
		
		if (shakeShitake)
			iTween.ShakePosition (graphicObj, iTween.Hash ("amount", new Vector3 (-1.2f, -0.5f, -0.2f), "time", 0.35f));
		
		if (shakeShitake)
			iTween.MoveTo (graphicObj, iTween.Hash ("position", Vector3.zero, "isLocal", true, "delay", 0.35d, "time", 0.2f));
		
		iTween.RotateTo (Camera.mainCamera.gameObject, iTween.Hash ("rotation", new Vector3 (0, 0, 0), "time", 0.4f));
		animationComponent.Play ("Death_02", PlayMode.StopAll);
	}
	
	/// <summary>
	/// The clip plays for time seconds; after that the camera rotation is levelled and Move fades
	/// back in.
	/// </summary>
	IEnumerator PlayHitSequence (string clip, float time, bool shakePlayer) {
		
		Debug.Log ("GO HIT !!!!");
		
		if (activeShitake != Shitakes.NormalShitake)
			Mutation (Shitakes.NormalShitake);
		
		if (shakePlayer)
			iTween.ShakePosition (graphicObj, iTween.Hash ("amount", new Vector3 (-1.2f, -0.5f, -0.2f), "time", 0.35f));
		
		iTween.ShakePosition (Camera.mainCamera.gameObject, iTween.Hash ("amount", new Vector3 (0.5f, 0.5f, 0.5f), "time", 0.4f));
		iTween.ShakeRotation (Camera.mainCamera.gameObject, iTween.Hash ("amount", new Vector3 (0.8f, 0.8f, 0.8f), "time", 0.4f));
		
		if (shakePlayer)
			iTween.MoveTo (graphicObj, iTween.Hash ("position", Vector3.zero, "isLocal", true, "delay", 0.35d, "time", 0.2f));
		
		animationComponent.CrossFade (clip, 0.1f);	
		yield return new WaitForSeconds (time);
		
		iTween.RotateTo (Camera.mainCamera.gameObject, iTween.Hash ("rotation", new Vector3 (0, 0, 0), "time", 0.4f));
		
		animationComponent.CrossFade ("Move", 0.15f);
		
	}
	
	/// <summary>
	/// Non-normal targets go through the timed MutationSequence; the normal target swaps models at
	/// once and re-enables shooting.
	/// </summary>
	public void Mutation (Shitakes targetShitake) {
		if (dead)
			return;
		
		if (targetShitake != Shitakes.NormalShitake)
			StartCoroutine ("MutationSequence", targetShitake);
		
		else {
			GameObject fxObj = CFX_SpawnSystem.GetNextObject (shitakeMutationFx[0], true);
			fxObj.transform.parent = transform;
			fxObj.transform.localPosition = new Vector3 (0.5f, 0, 0);
			fxObj.transform.localEulerAngles = new Vector3 (0, 90, 0);
			
			// The current model is hidden before activeShitake changes, because its index comes
			// from that value.
			int activeInt = (int) activeShitake;
			shitakeModels[activeInt].SetActive (false);
			
			activeShitake = Shitakes.NormalShitake;
			
			activeInt = (int) activeShitake;
			
			shitakeModels[activeInt].SetActive (true);		
			animationComponent = shitakeModels[activeInt].GetComponent <Animation> ();
			animationComponent.CrossFade ("Move", 0.15f);		
			playerControl.EnableShooting ();
		}
		
	}
	
	/// <summary>
	/// Performs the same swap back to normal as Mutation, but without the dead check and without
	/// re-enabling shooting.
	/// </summary>
	public void DeathMutation () {
			GameObject fxObj = CFX_SpawnSystem.GetNextObject (shitakeMutationFx[0], true);
			fxObj.transform.parent = transform;
			fxObj.transform.localPosition = new Vector3 (0.5f, 0, 0);
			fxObj.transform.localEulerAngles = new Vector3 (0, 90, 0);
			
			int activeInt = (int) activeShitake;
			shitakeModels[activeInt].SetActive (false);
			
			activeShitake = Shitakes.NormalShitake;
			
			activeInt = (int) activeShitake;
			
			shitakeModels[activeInt].SetActive (true);		
			animationComponent = shitakeModels[activeInt].GetComponent <Animation> ();
			animationComponent.CrossFade ("Move", 0.15f);		
	}
	
	
	/// <summary>
	/// Shooting stays off and ghost stays on for the whole sequence. The old model plays
	/// Transformation for 0.5s before the swap, and the new model plays it again before Move is
	/// queued.
	/// </summary>
	IEnumerator MutationSequence (Shitakes targetShitake) {
		
		mutating = true;
		
		playerControl.DisableShooting ();
		collision.ActivateGhost ();
		
		animationComponent.Play ("Transformation");
		
		GameObject fxObj = CFX_SpawnSystem.GetNextObject (shitakeMutationFx[0], true);
		fxObj.transform.parent = transform;
		fxObj.transform.localPosition = new Vector3 (0.5f, 0, 0);
		fxObj.transform.localEulerAngles = new Vector3 (0, 90, 0);
				
		yield return new WaitForSeconds (0.5f);
		
		int activeInt = (int) activeShitake;
		shitakeModels[activeInt].SetActive (false);
		
		activeShitake = targetShitake;
		
		activeInt = (int) activeShitake;
		
		shitakeModels[activeInt].SetActive (true);		
		animationComponent = shitakeModels[activeInt].GetComponent <Animation> ();
		
		animationComponent.Play ("Transformation", PlayMode.StopAll);
		animationComponent.CrossFadeQueued ("Move");
		yield return new WaitForSeconds (0.2f);
		
		// This starts PlayerCollision's blink coroutine, so hits are still ignored for about 1.3s
		// more.
		collision.DeactivateGhost ();
		
		playerControl.EnableShooting ();
		animationComponent.CrossFade ("Move", 0.15f);
		
		// Cleared last, after Move is crossfaded, so idle and fire requests resume only once the
		// new form is settled.
		mutating = false;
	
	}
	
}
