/*
 * On a "lostMission" message, completes the mission if the distance run is within minDistance to
 * maxDistance inclusive. With 100 and 200, 200 completes but 201 does not.
 */
using UnityEngine;

[RequireComponent (typeof(MissionConfig))]
public class DeathMission : MonoBehaviour {
	
	public int minDistance;
	public int maxDistance;
	
	private GameController controller;
	
	private MissionConfig config;

	private string type = "lostMission";
	
	void Start()
	{
		config = GetComponent<MissionConfig>();
	}
	
	void IncrementMission(string missionID)
	{
		if(missionID == type)
		{
			if(controller == null)
			{
				// The controller is looked up by tag on first use and kept.
				controller = GameObject.FindWithTag("GameController").GetComponent<GameController>();
			}
			
			int playerDistance = controller.distanceRan;
			
			if(playerDistance >= minDistance && playerDistance <= maxDistance)
			{
				config.CompleteMission();
			}
		}
	}
}
