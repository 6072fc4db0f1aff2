/*
 * Finds the missions manager at Start; Activate then reports progress on the mission named by id.
 */
using UnityEngine;

public class SingleUseReportMission : MonoBehaviour {

	MissionsManager missions;
	public string id;
	
	void Start () {
		
		missions = GameObject.FindWithTag ("GameSettings").transform.Find ("[Missions]").GetComponent <MissionsManager>();
		
	}
	
	void Activate () {
		missions.PlayerProcceededOnMission (id);
	}
		
}
