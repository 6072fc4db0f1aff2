/*
 * Counts kills whose mission ID equals the configurable type and keeps config.progress as
 * killsMade/necessaryKills, capped at the target. IncrementMission advances the count and
 * completes the mission once the target is reached. SetProgress restores the count from
 * config.missionProgress, and ResetMission zeroes the local count.
 */
using UnityEngine;

[RequireComponent (typeof(MissionConfig))] 

public class KillingMission : MonoBehaviour {

    private MissionConfig config;
    public int necessaryKills;
    public int killsMade;
    public string type;

	void Start () {
        config = GetComponent<MissionConfig>();
        if (killsMade < necessaryKills)
        {
            config.progress = killsMade.ToString() + "/" + necessaryKills.ToString();
        }
        else
        {
            config.progress = necessaryKills.ToString() + "/" + necessaryKills.ToString();
        }
	}
	
    private void IncrementMission(string missionID)
    {
        if (missionID == type)
        {
            killsMade++;
            if (killsMade < necessaryKills)
            {
                config.progress = killsMade.ToString() + "/" + necessaryKills.ToString();
            }
            else
            {
                config.progress = necessaryKills.ToString() + "/" + necessaryKills.ToString();
            }

            // CompleteMission is called again on each further matching kill, but missionProgress
            // stops at necessaryKills, so a restore never shows more than the target.
            if (killsMade >= necessaryKills)
            {
                config.CompleteMission();
            }
            if (killsMade <= necessaryKills)
            {
                config.missionProgress = killsMade;
            }
        }
    }

    private void SetProgress()
    {
        // Unlike ResetMission, this does not fetch config when it is null, so it needs Start to
        // have run first.
        killsMade = config.missionProgress;
        if (killsMade < necessaryKills) {
            config.progress = killsMade.ToString() + "/" + necessaryKills.ToString();
        } else {
            config.progress = necessaryKills.ToString() + "/" + necessaryKills.ToString();
        }
    }

    private void ResetMission()
    {
        Debug.Log("Resetting Mission: " + gameObject.name);
        // The stored missionProgress is left as it was.
        killsMade = 0;
        if (config == null)
        {
            config = GetComponent<MissionConfig>();
        }
        if (killsMade < necessaryKills)
        {
            config.progress = killsMade.ToString() + "/" + necessaryKills.ToString();
        }
        else
        {
            config.progress = necessaryKills.ToString() + "/" + necessaryKills.ToString();
        }
    }
}
