/*
 * Runs a four-piece arcade challenge. Activate attaches four spinning pieces to the camera and
 * starts a loop that, every delayBetweenSpins, moves each piece one slot clockwise, pushing the
 * slots further left with each full lap. DeathCount counts pieces that are removed and, on the
 * fourth, calls ActivateChallenges(false).
 */
using UnityEngine;
using System.Collections;

public class Spins : MonoBehaviour {

	public GameController gameController;
	public Transform cameraTransform;
	public int deathCount;
	
	bool desabled;
	float multiplier;
	public Transform top_spin;
	public Transform bottom_spin;
	public Transform right_spin;
	public Transform left_spin;
	/// <summary>
	/// Leftward x offset for each slot, indexed left 0, top 1, right 2, bottom 3, as Spin reads
	/// them.
	/// </summary>
	public float[] states;
	int activeState;
	bool entered;
	Vector3 top_o_pos;
	Vector3 bottom_o_pos;
	Vector3 right_o_pos;
	Vector3 left_o_pos;
	public float spinTime;
	public float delayBetweenSpins;
	public float moveDistance;
	float originalMoveDistance;
	public float enterScreenDistance;

	void Start () {
		states = new float[4];
		originalMoveDistance = moveDistance;		
	}
	
	void Activate () {
		
		entered = false;
		multiplier = 0f;
		desabled = false;
		
		activeState = 0;
			
		deathCount = 0;
		
		moveDistance = originalMoveDistance;
		
		states[0] = 0;
		states[1] = 0;
		states[2] = 0;
		states[3] = 0;
		
		
		top_spin.parent = cameraTransform;
		bottom_spin.parent = cameraTransform;
		right_spin.parent = cameraTransform;
		left_spin.parent = cameraTransform;
		
		// These positions are captured after reparenting, so they are relative to the camera,
		// which matches the islocal tweens.
		top_o_pos = top_spin.localPosition;
		bottom_o_pos = bottom_spin.localPosition;
		right_o_pos = right_spin.localPosition;
		left_o_pos = left_spin.localPosition;
		
		GetComponent <ArcadePack>().Reset();
		
		top_spin.gameObject.GetComponent <Animation>().Play ();
		bottom_spin.gameObject.GetComponent <Animation>().Play ();
		right_spin.gameObject.GetComponent <Animation>().Play ();
		left_spin.gameObject.GetComponent <Animation>().Play ();
		
		DoSpin ();
		
	}

	void Reset() {
		
		top_spin.gameObject.GetComponent <Animation>().Stop ();
		bottom_spin.gameObject.GetComponent <Animation>().Stop ();
		right_spin.gameObject.GetComponent <Animation>().Stop ();
		left_spin.gameObject.GetComponent <Animation>().Stop ();
		
	}
	
	void DoSpin () {
		
		// Stopping by name first keeps a repeated Activate from running two Spin loops at once.
		StopCoroutine("Spin");
		StartCoroutine("Spin");
		
	}
	
	IEnumerator Spin () {
		
		// Only the slot filled at this step gets a new offset; the other slots keep the offsets
		// from earlier steps.
		if (entered) {
			states [activeState] = moveDistance;
		}
		else {
			states [activeState] = enterScreenDistance;
		}
		
		Vector3 top_position = new Vector3 (top_o_pos.x - states [1], top_o_pos.y, 20);
		Vector3 bottom_position = new Vector3 (bottom_o_pos.x - states [3], bottom_o_pos.y, 20);
		Vector3 left_position = new Vector3 (left_o_pos.x - states [0], left_o_pos.y, 20);
		Vector3 right_position = new Vector3 (right_o_pos.x - states [2], right_o_pos.y, 20);
		
		if (desabled) {
			
			top_position = new Vector3 (top_o_pos.x - 20f, top_o_pos.y * 3, 20);
			bottom_position = new Vector3 (bottom_o_pos.x - 10f, -bottom_o_pos.y *3, 20);
			left_position = new Vector3 (left_o_pos.x - 10f, -left_o_pos.y *3, 20);
			right_position = new Vector3 (right_o_pos.x - 10f, right_o_pos.y * 3, 20);
			
		}
		
		Transform local_top = top_spin;
		Transform local_bottom = bottom_spin;
		Transform local_right = right_spin;
		Transform local_left = left_spin;
		
		// Each piece tweens one slot clockwise (top to right, right to bottom, left to top, bottom
		// to left), but only while its world x is greater than its slot's original local x.
		if (top_spin.position.x > top_o_pos.x)
			iTween.MoveTo (top_spin.gameObject, iTween.Hash ("position", right_position, "islocal", true, "time", spinTime));
		
		if (right_spin.position.x > right_o_pos.x)
			iTween.MoveTo (right_spin.gameObject, iTween.Hash ("position", bottom_position, "islocal", true, "time", spinTime));
		
		if (left_spin.position.x > left_o_pos.x)
			iTween.MoveTo (left_spin.gameObject, iTween.Hash ("position", top_position, "islocal", true, "time", spinTime));
			
		if (bottom_spin.position.x > bottom_o_pos.x)
			iTween.MoveTo (bottom_spin.gameObject, iTween.Hash ("position", left_position, "islocal", true, "time", spinTime));
		
		// The references rotate in the same way, so each name points again at the piece that now
		// sits in that slot.
		top_spin = local_left;
		right_spin = local_top;
		left_spin = local_bottom;
		bottom_spin = local_right;
		
		activeState ++;
		
		if (activeState >= 4) {
			
			// With an original distance of 2 and an enter distance of 10, the first lap fills
			// every slot with 10; moveDistance then becomes 12 and entered is set, and later laps
			// use 14, 16 and so on.
			moveDistance += originalMoveDistance;
			
			if (!entered) {
			
				moveDistance = enterScreenDistance + originalMoveDistance;
				entered = true;
			
			}
			
			activeState = 0;
			
		}
		
		yield return new WaitForSeconds (delayBetweenSpins);
		
		DoSpin ();
		
	}
	
	void DeathCount (bool killed) {
		
		// killed counts pieces that were destroyed rather than collected; the fourth call of
		// either kind ends the challenges.
		deathCount ++;
		
		if (killed) {
			multiplier ++;
		}
		
		if (deathCount >= 4) {
			gameController.ActivateChallenges (false);
		}
		
	}
	
	void TrashCollect() {
		DeathCount (false);
	}
		
}
