/*
 * Draws an editor line from this object to target, and draws nothing while target is unset.
 */
using UnityEngine;

public class ShowGizmoLine : MonoBehaviour {

	public Transform target;
	public Color lineColor = Color.green;

	void OnDrawGizmos () {
		
		if (target != null) {
			
			Gizmos.color = lineColor;
			Gizmos.DrawLine (transform.position, target.position);
			
		}
		
	}
	
}
