/*
 * On a "distanceMission" message, completes the mission once the distance run reaches
 * necessaryDistance. The GameController is found by tag on first use and kept.
 */
using UnityEngine;

[RequireComponent (typeof(MissionConfig))]
public class DistanceMission : MonoBehaviour {

	private MissionConfig config;
	
	public int necessaryDistance;

	private GameController controller;
	
	private string type = "distanceMission";

	void Start () {
		config = GetComponent<MissionConfig>();
	}

	void IncrementMission(string missionID)
	{	
		if(missionID == type)
		{
			if(controller == null)
			{
				controller = GameObject.FindWithTag("GameController").GetComponent<GameController>();
			}
			
			if(controller.distanceRan >= necessaryDistance)
			{
				config.CompleteMission();
			}
		}
	}
}
