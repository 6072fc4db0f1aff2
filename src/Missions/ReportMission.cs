/*
 * In Start, finds the MissionsManager on the "[Missions]" child of the GameSettings-tagged object;
 * Activate then reports missionType to it.
 */
using UnityEngine;

public class ReportMission : MonoBehaviour {
    private MissionsManager missions;

    public string missionType;
	// Use this for initialization
	void Start () {
        missions = GameObject.FindWithTag("GameSettings").transform.Find("[Missions]").GetComponent<MissionsManager>();
		
	}
    void Activate()
    {
        missions.PlayerProcceededOnMission(missionType);
    }
}
