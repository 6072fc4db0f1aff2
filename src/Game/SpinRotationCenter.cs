/*
 * Only stores four transforms: top, bottom, left and right.
 */
using UnityEngine;

public class SpinRotationCenter : MonoBehaviour {

	public Transform top;
	public Transform bottom;
	public Transform left;
	public Transform right;
	
}
