/*
 * Draws the BoxCollider outline in the editor, using the matrix so it follows rotation and scale.
 */
using UnityEngine;

public class ShowCubeGizmo : MonoBehaviour {

	public Color gizmoColor;
	
	void OnDrawGizmos () {
		
		Gizmos.color = gizmoColor;
		Gizmos.matrix = transform.localToWorldMatrix;
		
		BoxCollider collider = gameObject.GetComponent <BoxCollider>();
		
		Gizmos.DrawWireCube (collider.center, collider.size);
		
	}
	
}
