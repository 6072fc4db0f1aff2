/*
 * Activate fills the reward popup using the GameSettings-tagged object: the level name, the
 * one-based level number and the level's multiplier from gameController.
 */
using UnityEngine;

public class RewardPopup : MonoBehaviour {

	public UILabel rewardLabel;
	MissionsManager missionsManager;
    GameSettings gameSettings;
    public GameController gameController;
    public UILabel levelLabel;
    public UILabel levelNumber;
	void Activate () {
		missionsManager = GameObject.FindWithTag ("GameSettings").transform.Find ("[Missions]").GetComponent<MissionsManager> ();
        gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
        // Language 1 selects levelLabelsPT; any other value uses levelLabels, and both are indexed
        // by currentLevel.
        if(gameSettings.language == 1)
        {
            levelLabel.text = gameSettings.levelLabelsPT[gameSettings.currentLevel];
        }
        else
        {
            levelLabel.text = gameSettings.levelLabels[gameSettings.currentLevel];
        }
        // currentLevel is zero-based, so level 0 shows "1"; a multiplier of 3 then shows as "x3".
        int levelNum = gameSettings.currentLevel + 1;
		levelNumber.text = levelNum.ToString ();
        rewardLabel.text = "x" + gameController.maxMultipliers[gameSettings.currentLevel].ToString();
	}

}
