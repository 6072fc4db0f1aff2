/*
 * Scrolls its object left along local x in an endless coroutine. The speed follows the game
 * camera's current speed, scaled by a multiplier that is varied at random once in Start; when the
 * camera is not moving forward, the fixed stopSpeed is used instead.
 */
using UnityEngine;
using System.Collections;

public class MoveCloud : MonoBehaviour {

	public float speedMultiplier;
	public float randomness;
	public float movementSmoothTime = 0.02F;
	public float stopSpeed;
	
	private float cloudSpeed;
	public GameCamera gameCam;
	
	private float xVelocity;
	private float xPos;
	
	private Transform thisTransform;
	
	
	void Start () {
		thisTransform = transform;
		
		// The multiplier moves down or up by up to randomness; with speedMultiplier 1 and
		// randomness 0.2 it ends between 0.8 and 1.2.
		if (Random.value > 0.5f)
			speedMultiplier -= Random.value * randomness;
		
		else
			speedMultiplier += Random.value * randomness;
		
		StartCoroutine("MoveThisCloud");
			
	}
	
	IEnumerator MoveThisCloud () {
		while (true) {
			yield return new WaitForSeconds (0.001f);
			
			if (gameCam.currentSpeed > 0)
				cloudSpeed = gameCam.currentSpeed * (speedMultiplier * Time.deltaTime);
			
			else
				cloudSpeed = stopSpeed;
			
			// SmoothDamp eases x toward a target cloudSpeed units further left, and xVelocity
			// carries the damping state from one pass to the next.
			xPos = Mathf.SmoothDamp (thisTransform.localPosition.x, thisTransform.localPosition.x - (cloudSpeed), ref xVelocity, movementSmoothTime);
			
			thisTransform.localPosition = new Vector3 (xPos, thisTransform.localPosition.y, thisTransform.localPosition.z);

		}
	}
}
