using UnityEngine;

// Completes Challenges
[RequireComponent(typeof(MissionConfig))]
public class ChallengeMission : MonoBehaviour 
{
	public int wins;
	public int currentWins;

	private MissionConfig config;
	/// <summary>
	/// Only IncrementMission calls with this id count as a win.
	/// </summary>
	private string type = "challengeHasBeenWon";

	void Start ()
	{
		//Get the mission config
		config = GetComponent<MissionConfig>();
		// The label is clamped at wins, e.g. wins 5 and currentWins 7 show "5/5".
		if(currentWins < wins)
		{
			config.progress = currentWins +"/"+ wins;
		}
		else
		{
			config.progress = wins +"/"+ wins;
		}
	}

	void IncrementMission(string missionID)
	{
		if(missionID == type)
		{
			currentWins ++;
			//Set the progress
			if(currentWins < wins)
			{
				config.progress = currentWins +"/"+ wins;
			}
			else
			{
				config.progress = wins +"/"+ wins;
			}

			//Completes the Challenges mission if won enough times
			if(currentWins >= wins)
			{
				config.CompleteMission();
			}
			// missionProgress stops updating past wins, so this path never stores more than wins.
			if(currentWins <= wins)
			{
				config.missionProgress = currentWins;
			}
		}
	}
	
	void SetProgress()
	{
		if(config == null)
		{
			config = GetComponent<MissionConfig>();
		}
		currentWins = config.missionProgress;

		if(currentWins < wins)
		{
			config.progress = currentWins +"/"+ wins;
		}
		else
		{
			config.progress = wins +"/"+ wins;
		}
	}
	
	// set the number of challenge wins back to 0
	void ResetMission()
	{
		// Only the counter is cleared. progress and missionProgress keep their values.
		currentWins = 0;
	}

}
