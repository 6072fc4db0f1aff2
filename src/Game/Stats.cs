/*
 * Fills the statistics screen from GameSettings. Setup writes zero-padded counters, the formatted
 * play time and the current level's name and number, and hides the erase popup. The popup is shown
 * and hidden by ErasePopup and CancelErase. RequestEraseData wipes the player data and runs Setup
 * again to show the cleared values.
 */
using UnityEngine;

public class Stats : MonoBehaviour {
	
	GameSettings gameSettings;
	public GameObject erasePopup;
	public UILabel bestScore;
	public UILabel fortuneCollected;
	public UILabel enemiesDefeated;
	public UILabel journeyTime;
	public UILabel gamesPlayed;
	
	public UILabel levelLabel;
	public UILabel levelNumber;

	void Setup () {
		
		// Looked up on first use only, then reused.
		if (gameSettings == null)
			gameSettings = GameObject.FindWithTag ("GameSettings").GetComponent <GameSettings>();

		bestScore.text = FormatNumber (gameSettings.bestScore);
		fortuneCollected.text = FormatNumber (gameSettings.coinsCollected);
		enemiesDefeated.text = FormatNumber (gameSettings.enemiesDefeated);
		
		journeyTime.text = FormatTime (gameSettings.journeyTime);
		
		gamesPlayed.text = FormatNumber (gameSettings.gamesPlayed);
		
		// Language 1 selects the PT level label list; any other value uses the default list.
		if (gameSettings.language == 1) {
			levelLabel.text = gameSettings.levelLabelsPT[gameSettings.currentLevel];
		}
		else {
			levelLabel.text = gameSettings.levelLabels[gameSettings.currentLevel];
		}
		
		// currentLevel is zero-based, so it is shown plus one.
		int levelN = gameSettings.currentLevel + 1;
		levelNumber.text = levelN.ToString();
		
		if (erasePopup.activeSelf)
			erasePopup.SetActive (false); 

	}
	
	
	string FormatTime (float time) {
		
		// Example: 3725.4 seconds gives 5 seconds and 62 minutes, so hours becomes 1.
		int seconds = Mathf.FloorToInt(time % 60);
		int minutes = Mathf.FloorToInt(time / 60);
		int hours = Mathf.FloorToInt(minutes / 60);

		// Keeps minutes within 0 to 59 once they have spilled into hours, so 62 becomes 2 and the
		// result reads 01:02:05.
		if (minutes >= 60) {
			minutes = Mathf.FloorToInt (minutes % 60);
		}
		
		int tenths = Mathf.FloorToInt(time * 10 % 10);
		
		return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds, tenths);

	}
	
	string FormatNumber (int n) {
		
		string number = n.ToString();
		
		// Pads to six digits, for example 42 becomes 000042; values from 100000 up are returned
		// unchanged.
		if (n < 10) {
			number = "00000" + number;
		}
		else if (n >= 10 && n < 100) {
			number = "0000" + number;
		}
		else if (n >=100 && n < 1000) {
			number = "000" + number;
		}
		else if (n >= 1000 && n < 10000) {
			number = "00" + number;
		}
		else if (n >= 10000 && n < 100000) {
			number = "0" + number;
		}
		
		return number;
		
	}
	
	void ErasePopup () {
		erasePopup.SetActive (true);
	}
	
	void CancelErase () {
		erasePopup.SetActive (false);
	}
	
	void RequestEraseData () {
		
		gameSettings.ErasePlayerData ();
		// Reloads the labels so they show the erased values, which also closes the popup.
		Setup ();
		
	}
	
}
