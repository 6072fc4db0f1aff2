/*
 * Fills menu rows from MissionsManager.allMissions by index: row i of missionsParent shows mission
 * i's localized description, completion checkbox and progress text, so there must be at least as
 * many rows as missions.
 */
using UnityEngine;

public class MissionsMenu : MonoBehaviour {

	MissionsManager missions;
	public Transform missionsParent;

	void Setup(){
        missions = GameObject.FindWithTag("GameSettings").transform.Find("[Missions]").GetComponent<MissionsManager>();

		
		for(int i = 0; i < missions.allMissions.Length; i++){
			missionsParent.GetChild(i).Find("Description").gameObject.GetComponent<UILabel>().text = missions.allMissions[i].gameObject.GetComponent<MissionConfig>().GetDescription();
			missionsParent.GetChild(i).Find("Checkbox").gameObject.GetComponent<UICheckbox>().isChecked = missions.allMissions[i].gameObject.GetComponent<MissionConfig>().completed;
			missionsParent.GetChild(i).Find("ProgressLabel").gameObject.GetComponent<UILabel>().text = missions.allMissions[i].gameObject.GetComponent<MissionConfig>().GetProgress();
		}
	}

}
