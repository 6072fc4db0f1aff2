/*
 * A component whose Start and Update are both empty, so it does nothing.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
