/*
 * On each enable, plays the named clip at slowDownRate; 0.5 plays it at half speed.
 */
using UnityEngine;

public class SlowDownAnimaation : MonoBehaviour {

	Animation animation;
	public string animationToPlay;
	public float slowDownRate;
	
	void OnEnable () {
		
		animation = GetComponent <Animation>();
		animation[animationToPlay].speed = slowDownRate;
		animation.Play (animationToPlay);
		
	}
		
}
