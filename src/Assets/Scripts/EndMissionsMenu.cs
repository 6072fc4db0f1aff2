/*
 * Shows mission results at the end of a run. Activate plays the show animation, fetches missions
 * and either shows an empty-state label or runs MissionsSequence. That sequence fills each row,
 * ticks completed missions one by one with a sound, then either shows the OK button or, at three
 * or more completions, levels up and shows the reward popup. Hiding the popup starts
 * GetNextMissions, which flushes the old missions, refills the rows with new ones and shows OK
 * again. LoadEndMenu returns to the main end HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndMissionsMenu : MonoBehaviour {
	
	public EndMenu endMenu;
	
	private MissionsManager missionsManager;
	
	private List<MissionConfig> missions;
	
	private GameSettings gameSettings;
	
	public GameObject noMissionsLabel;
	public GameObject allMissionsLabel;
	public GameObject[] missionObjs;
	public GameObject okButton;
	
	public Animation missionsAnimation;
	
	public GameObject rewardPopup;
	
	void Activate()
	{	
		gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
		
		missionsAnimation.Play("endMissions_show");
		
		if(missionsManager == null)
		{
			missionsManager = GameObject.FindWithTag("GameSettings").transform.Find("[Missions]").GetComponent<MissionsManager>();
		}
		
		missions = missionsManager.GetAllMissions();
		
		CheckForMissions();	
	}
	
	void CheckForMissions()
	{
		// A null first entry is treated as having no active missions.
		if(missions[0] == null)
		{
			foreach(GameObject obj in missionObjs)
			{
				obj.SetActive(false);
			}
			
			// Any completed missions mean the player has finished them all; otherwise there were
			// none to show.
			if(missionsManager.completedMissions.childCount > 0)
			{
				noMissionsLabel.SetActive(false);
				allMissionsLabel.SetActive(true);
			}
			else
			{
				noMissionsLabel.SetActive(true);
				allMissionsLabel.SetActive(false);
			}
		}
		else
		{
			for(int i = 0; i < missionObjs.Length; i++)
			{
				// Clears old ticks before the sequence animates them.
				missionObjs[i].transform.Find("Checkbox").GetComponent<UICheckbox>().isChecked = false;
			}
			
			StartCoroutine(MissionsSequence());
		}
	}
	
	IEnumerator MissionsSequence()
	{
		okButton.SetActive(false);
		
		// With no completions OK appears at once; otherwise it stays hidden until the ticks
		// finish.
		int completedMissions = 0;
		
		foreach(MissionConfig mission in missions)
		{
			if(mission.completed)
			{
				completedMissions++;
			}
		}
		
		if(completedMissions <= 0)
		{
			okButton.SetActive(true);
		}
		
		foreach(GameObject m in missionObjs)
		{
			m.SetActive(true);	
		}
		
		// Each row reads active mission i, so activeMissions needs at least as many children as
		// there are rows.
		for(int i = 0; i < missionObjs.Length; i++)
		{
			missionObjs[i].transform.Find("Checkbox/Label").gameObject.GetComponent<UILabel>().text = missionsManager.activeMissions.GetChild(i).GetComponent<MissionConfig>().GetDescription();
			missionObjs[i].transform.Find("Checkbox/ProgressLabel").gameObject.GetComponent<UILabel>().text = missionsManager.activeMissions.GetChild(i).GetComponent<MissionConfig>().GetProgress();
		}
		
		yield return new WaitForSeconds(1f);
		
        // Ticks one mission every 0.4 seconds after a 1-second pause; missions beyond the row
        // count are skipped.
        for (int i = 0; i < missionsManager.activeMissions.childCount; i++)
        {
            yield return new WaitForSeconds(0.4f);

            if (i < missionObjs.Length)
            {
                missionObjs[i].transform.Find("Checkbox").GetComponent<UICheckbox>().isChecked = missionsManager.activeMissions.GetChild(i).GetComponent<MissionConfig>().completed;

                if (missionObjs[i].transform.Find("Checkbox").GetComponent<UICheckbox>().isChecked)
                {
                    AudioManager.PlayFoley(6);
                }
            }
        }
		
		// Three or more completions earn the reward; with two, only the OK button appears.
		if(completedMissions >= 3)
		{
			yield return new WaitForSeconds(0.6f);
			ShowReward();
		}
		else
		{
			okButton.SetActive(true);
		}
	}
	
	IEnumerator GetNextMissions()
	{
		// Old missions are flushed before the completion animation, then the new ones are read
		// after it.
		missionsManager.FlushMissions();
		
		yield return new WaitForSeconds(1f);
		
		missionsAnimation.Play("endMission_completed");
		
		yield return new WaitForSeconds(1f);
		
		missions = missionsManager.GetAllMissions();
		
		// Indexes rows by active mission count, so there must be no more active missions than
		// rows.
		for(int i = 0; i < missionsManager.activeMissions.childCount; i++)
		{
			missionObjs[i].transform.Find("Checkbox/Label").gameObject.GetComponent<UILabel>().text = missionsManager.activeMissions.GetChild(i).GetComponent<MissionConfig>().GetDescription();
			missionObjs[i].transform.Find("Checkbox/ProgressLabel").gameObject.GetComponent<UILabel>().text = missionsManager.activeMissions.GetChild(i).GetComponent<MissionConfig>().GetProgress();
		}
		
		for(int i = 0; i < missionsManager.activeMissions.childCount; i++)
		{
			missionObjs[i].transform.Find("Checkbox").GetComponent<UICheckbox>().isChecked = false;
		}
		
		missionsAnimation.Play("endMissions_newMissions");
		
		yield return new WaitForSeconds(1f);
		
		okButton.SetActive(true);
	}
	
	void LoadEndMenu()
	{
		endMenu.LoadMainEndHud();
	}
	
	void ShowReward()
	{
		// Level-up happens before the popup opens; closing it through HideReward brings in the
		// next missions.
		gameSettings.LevelUp();
		AudioManager.PlayFoley(13);
		rewardPopup.SetActive(true);
		rewardPopup.SendMessage("Activate");
	}
	
	void HideReward()
	{
		rewardPopup.SetActive(false);
		StartCoroutine(GetNextMissions());
	}
}
