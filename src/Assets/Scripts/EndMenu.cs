/*
 * Chooses the end-of-run screen. Activate shows the missions menu if any mission was completed,
 * otherwise the main end HUD.
 */
using UnityEngine;

public class EndMenu : MonoBehaviour
{	
	private MissionsManager missions;
	
	public GameObject MainEndHub;
	public GameObject EndMissionsMenu;
	public GameObject ChallengeRewardPopup;
	
	public bool missionsLoaded;
	
	void Activate()
	{
		// Cleared on each activation so the missions menu gets exactly one Activate per end
		// screen.
		missionsLoaded = false;

		if(missions == null)
		{
			// The missions manager is found under the tagged settings object on first use and
			// kept.
			missions = GameObject.FindWithTag("GameSettings").transform.Find("[Missions]").GetComponent<MissionsManager>();
		}
		
		if(missions.PlayerHasCompletedMissions())
		{
			LoadEndMissionsMenu();
		}
		else
		{
			LoadMainEndHud();
		}
		
	}
	
	void LoadEndMissionsMenu()
	{
		EndMissionsMenu.SetActive(true);
		
		if(!missionsLoaded)
		{
			EndMissionsMenu.SendMessage("Activate");
			missionsLoaded = true;
		}
	}
	
	public void LoadMainEndHud()
	{
		MainEndHub.SetActive(true);
		MainEndHub.SendMessage("Activate");
	}
	
}
