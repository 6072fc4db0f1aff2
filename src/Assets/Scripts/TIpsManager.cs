using UnityEngine;

// Tips shown by the loading screen
public class TIpsManager : MonoBehaviour {

	public string[] titles;
	public string[] descriptions;

	// returns {title, description} of a random tip
	public string[] GetTip () {
		// descriptions needs as many entries as titles; the first and last tips come up half as
		// often.
		int tip = Mathf.RoundToInt (Random.value * (titles.Length - 1));
		return new string[] { titles[tip], descriptions[tip] };
	}

}
