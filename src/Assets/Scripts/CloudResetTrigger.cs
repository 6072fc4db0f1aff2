/*
 * Moves the entering collider's parent back to the reset point's x, keeping its y and z.
 */
using UnityEngine;

public class CloudResetTrigger : MonoBehaviour {
	
	public Transform resetPosition;
	
	void OnTriggerEnter(Collider col)
	{
		col.transform.parent.position = new Vector3(resetPosition.position.x, col.transform.parent.position.y, col.transform.parent.position.z);
	}
}
