/*
 * Shows the HUD buff icon for iconID 1.2 seconds after Activate, and hides it at once on
 * Deactivate.
 */
using UnityEngine;
using System.Collections;

public class ShowHudIcon : MonoBehaviour {

	public int iconID;
	public HudController hud;

	public void Activate () {
		StartCoroutine (Activation ());
	}
	
	IEnumerator Activation () {
		
		yield return new WaitForSeconds (1.2F);
		
		hud.ShowBuffIcon (iconID);
	
	}
	
	public void Deactivate () {
		
		hud.HideBuffIcon (iconID);
		
	}
	
}
