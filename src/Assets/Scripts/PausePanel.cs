/*
 * Refreshes the pause panel. CheckMissions syncs the sound checkbox and then shows either one row
 * per active mission or a status label. With no active missions, the rows are hidden and a label
 * says whether all missions are done or none exist.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {

	public GUIController guiController;
	
	
	GameSettings gameSettings;
	MissionsManager missions;
	
	public UICheckbox soundCheckbox;
	public GameObject noMissionsLabel;
	public GameObject allMissionsLabel;
	public GameObject[] missionCheckboxes;

	void CheckMissions () {
		
		noMissionsLabel.SetActive (false);
		allMissionsLabel.SetActive (false);
		
		soundCheckbox.isChecked = AudioManager.soundON;
		
		// The MissionsManager is looked up on the first call and cached for later calls.
		if (missions == null) {
			gameSettings = GameObject.FindWithTag ("GameSettings").GetComponent <GameSettings> ();
			missions = gameSettings.transform.Find ("[Missions]").GetComponent <MissionsManager> ();
		}
		
		
		if (missions.activeMissions.childCount <= 0) {
			
			foreach (GameObject go in missionCheckboxes)
				go.SetActive (false);
			
			// Completed missions with none active means everything is finished; no missions at all
			// shows the other label.
			if (missions.completedMissions.childCount > 0) {				
				noMissionsLabel.SetActive (false);
				allMissionsLabel.SetActive (true);
			}
			
			else {
				noMissionsLabel.SetActive (true);
				allMissionsLabel.SetActive (false);		
			}
			
		}
		
		else {
			foreach (GameObject go in missionCheckboxes)
				go.SetActive (true);
			
			// Row i reads child i of activeMissions, so there must be at least as many active
			// missions as checkboxes for GetChild to succeed.
			for (int i = 0; i < missionCheckboxes.Length; i++) {
				missionCheckboxes[i].GetComponent <UICheckbox> ().isChecked = missions.activeMissions.GetChild (i).GetComponent <MissionConfig> ().completed;
				missionCheckboxes[i].transform.Find ("Label").gameObject.GetComponent <UILabel> ().text = missions.activeMissions.GetChild (i).GetComponent <MissionConfig> ().GetDescription ();
				missionCheckboxes[i].transform.Find ("ProgressLabel").gameObject.GetComponent <UILabel> ().text = missions.activeMissions.GetChild (i).GetComponent <MissionConfig> ().GetProgress ();
			}	
			
		}	
		
	}
	
}
