/*
 * Runs the startup screen: starts audio and music, loads saved settings and caps the frame rate at
 * 60 outside the editor. A timed fade sequence in ShowLogos ends by loading the game level.
 */
using UnityEngine;
using System.Collections;

public class Intro : MonoBehaviour {

	public UISprite blackSprite;
	public UISprite logo;
	private UISprite currentImg;
    private GameSettings gameSettings;

	void Start () {

        // Load game settings
        gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();

		StartCoroutine(ShowLogos());

        AudioManager.Init();
        AudioManager.PlayMusic(0);

        Debug.Log("INTRO LOAD");
        gameSettings.Load();

        if (!Application.isEditor) {
            Application.targetFrameRate = 60;
        }
		
	}
	
	/// <summary>
	/// Timeline: a 1 s wait, then the logo fades in over 1 s within a 5 s hold, then black fades in
	/// over 1 s within 1.5 s, so the level loads about 7.5 s after Start.
	/// </summary>
	IEnumerator ShowLogos() {

		yield return new WaitForSeconds(1);
		currentImg = logo;
		iTween.ValueTo(gameObject, iTween.Hash(
		        "from", 0,
		        "to", 1,
				"time", 1,
				"onupdatetarget", gameObject,
				"onupdate", "UpdateAlpha"
		    ));
		yield return new WaitForSeconds(5);

		
		currentImg = blackSprite;
		iTween.ValueTo(gameObject, iTween.Hash(
		        "from", 0,
		        "to", 1,
				"time", 1,
				"onupdatetarget", gameObject,
				"onupdate", "UpdateAlpha"
		    ));
        yield return new WaitForSeconds(1.5f);

        gameSettings.LoadNewLevel(Levels.Game);
	}
	
	void UpdateAlpha(float newAlpha) {
		
		currentImg.color = new Color(currentImg.color.r, currentImg.color.g, currentImg.color.b, newAlpha);
		
	}
}
