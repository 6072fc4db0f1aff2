/*
 * Holds a shot's settings and remembers where it started and its parent, so Reset can hide it and
 * put it back there for reuse.
 */
using UnityEngine;

public class ShotConfig : MonoBehaviour {

	[HideInInspector]
	public bool playerShot;
	[HideInInspector]
	public bool passThrough;
	[HideInInspector]
	public float damage;
	[HideInInspector]
	public float shotSpeed;
	[HideInInspector]
	public float initShotSpeed;
	[HideInInspector]
	public float shotRange;
	[HideInInspector]
	public float shotScaleAmount;
	Vector3 initPosition;
	[HideInInspector]
	public Vector3 initScale;
	[HideInInspector]
	public int bounces;
	Quaternion initRotation;
	Transform originalParent;
	
	void Start () {
		
		// Start runs only once, so this is the pose from scene placement; the object then hides
		// itself until it is used.
		initPosition = transform.position;
		initRotation = transform.rotation;
		
		originalParent = transform.parent;
		
		gameObject.SetActive (false);
		
	}
		
	void SlowDown () {
		
		// Speed is always derived from initShotSpeed, so repeated calls don't compound: 10 gives
		// 5.
		shotSpeed = initShotSpeed/2;
		
	}
	
	void SpeedUp () {
		
		shotSpeed = initShotSpeed;
		
	}
	
	public void Reset () {
		
		gameObject.SetActive (false);
		
		transform.position = initPosition;
		transform.rotation = initRotation;
		transform.parent = originalParent;
		
		
	}
	
}
