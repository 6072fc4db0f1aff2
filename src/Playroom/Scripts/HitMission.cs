/*
 * Counts messages whose mission ID is "gotHit" toward a MissionConfig and keeps its progress text
 * as hits/necessaryHits, capped at the target. Start and SetProgress build the text from the local
 * or stored count. IncrementMission advances the count and completes the mission, while
 * ResetMission zeroes only the local count.
 */
using UnityEngine;

[RequireComponent (typeof(MissionConfig))] 

public class HitMission : MonoBehaviour {

    private MissionConfig config;
    public int necessaryHits;
    public int hits;
    private string type = "gotHit";

	void Start () {
        config = GetComponent<MissionConfig>();
        // The text is capped: with necessaryHits 3 and hits 5 it reads 3/3.
        if (hits < necessaryHits)
        {
            config.progress = hits.ToString() + "/" + necessaryHits.ToString();
        }
        else
        {
            config.progress = necessaryHits.ToString() + "/" + necessaryHits.ToString();
        }
	}
	
    private void IncrementMission(string missionID)
    {
        if (missionID == type)
        {
            hits++;
            if (hits < necessaryHits)
            {
                config.progress = hits.ToString() + "/" + necessaryHits.ToString();
            }
            else
            {
                config.progress = necessaryHits.ToString() + "/" + necessaryHits.ToString();
            }

            // Completion is requested on every matching increment at or past the target, while the
            // stored count stops at necessaryHits.
            if (hits >= necessaryHits)
            {
                config.CompleteMission();
            }
            if (hits <= necessaryHits)
            {
                config.missionProgress = hits;
            }
        }
    }

    private void SetProgress()
    {
        if (config == null)
        {
            config = GetComponent<MissionConfig>();
        }
        hits = config.missionProgress;
        if (hits < necessaryHits)
        {
            config.progress = hits.ToString() + "/" + necessaryHits.ToString();
        }
        else
        {
            config.progress = necessaryHits.ToString() + "/" + necessaryHits.ToString();
        }
    }

    private void ResetMission()
    {
        // config.missionProgress keeps its old value here; only the local count and the text are
        // cleared.
        hits = 0;
        if (config == null)
        {
            config = GetComponent<MissionConfig>();
        }
        if (hits < necessaryHits)
        {
            config.progress = hits.ToString() + "/" + necessaryHits.ToString();
        }
        else
        {
            config.progress = necessaryHits.ToString() + "/" + necessaryHits.ToString();
        }
    }
}
