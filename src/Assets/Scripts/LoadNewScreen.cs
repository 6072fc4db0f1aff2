/*
 * Loading screen: shows a random tip in the chosen language, waits two seconds so it can be read,
 * then loads the level GameSettings names asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadNewScreen : MonoBehaviour {
	private GameSettings gameSettings;
	public GameObject gameLogo;
	public UILabel tipsTitle;
	public UILabel tipsDescription;
	public TIpsManager tipsManager;
	public TIpsManager tipsManagerPT;

	// Use this for initialization
	IEnumerator Start () {
		// WaitForSeconds does not advance at time scale zero, so a paused game would stall here.
		if(Time.timeScale <= 0f){
			Time.timeScale = 1f;
		}
		gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
		string[] randomTip;

		if(gameSettings.language == 1){
			randomTip = tipsManagerPT.GetTip ();
		}
		else{
			randomTip = tipsManager.GetTip ();
		}
	
		// GetTip returns the title at index 0 and the description at index 1.
		tipsTitle.text = randomTip[0];
		tipsDescription.text = randomTip[1];

		yield return new WaitForSeconds(2f);
		Debug.Log("SOMETHING HAS BEEN LOADED");

		AsyncOperation async = Application.LoadLevelAsync( gameSettings.getLevelToLoad());

		yield return async;
	}
}
