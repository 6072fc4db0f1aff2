/*
 * Tracks missions as child transforms, where the parent is the state: a pool in missionsParents,
 * activeMissions or completedMissions. Start flattens the pools into allMissions and loads saved
 * state from PlayerPrefs keyed by object name; SaveInfo writes it back the same way, so names must
 * differ. SetNewMissions fills activeMissions up to three, at most one per pool. Progress is
 * forwarded to active missions, and a completed but unnotified one is shown on the HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionsManager : MonoBehaviour {

	public Transform completedMissions;
	public Transform activeMissions;
	public Transform[] missionsParents;
	public Transform[] allMissions;
	public HudController hudController;

	void Start(){
		int count = 0;

		foreach(Transform parent in missionsParents){
			count += parent.childCount;
		}

		// allMissions is gathered before LoadMissions reparents anything, so each mission is
		// listed once from its pool.
		allMissions = new Transform[count];
		int k = 0;
		foreach(Transform parent in missionsParents){
			foreach(Transform miss in parent){
				allMissions[k] = miss;
				k++;
			}
		}
		LoadMissions();
	}

	void SaveInfo(){
		Debug.Log("SAVE MISSIONS");
		// Completed and under completedMissions is COMPLETED; completed elsewhere is
		// COMPLETED_BUT_NOT_CLEARED; unfinished under activeMissions is ACTIVE; otherwise
		// NOT_COMPLETED.
		foreach(Transform miss in allMissions){
			if(miss.GetComponent<MissionConfig>().completed){
				if(miss.parent == completedMissions){
					PlayerPrefs.SetString(miss.gameObject.name, "COMPLETED");
				}
				else{
					PlayerPrefs.SetString(miss.gameObject.name, "COMPLETED_BUT_NOT_CLEARED");
				}
			}
			else{
				if(miss.parent == activeMissions){
					PlayerPrefs.SetString(miss.gameObject.name, "ACTIVE");
				}
				else{
					PlayerPrefs.SetString(miss.gameObject.name, "NOT_COMPLETED");
				}
			}
			if(miss.GetComponent<MissionConfig>().notified){
				PlayerPrefs.SetString(miss.gameObject.name+"_NOTIFIED", "YES");
			}
			else{
				PlayerPrefs.SetString(miss.gameObject.name+"_NOTIFIED", "NO");
			}

            PlayerPrefs.SetInt(miss.gameObject.name + "_PROGRESS", miss.GetComponent<MissionConfig>().missionProgress);
		}
	}

	void LoadMissions(){
		Debug.Log("LOAD MISSIONS");
		foreach(Transform miss in allMissions){
			// A missing key reads as NOT_COMPLETED, which leaves the mission in its pool.
			if(PlayerPrefs.GetString(miss.gameObject.name, "NOT_COMPLETED") == "COMPLETED"){
				miss.parent = completedMissions;
				miss.GetComponent<MissionConfig>().completed = true;
			}
			else if(PlayerPrefs.GetString(miss.gameObject.name, "NOT_COMPLETED") == "ACTIVE"){
				miss.parent = activeMissions;
			}
			else if(PlayerPrefs.GetString(miss.gameObject.name, "NOT_COMPLETED") == "COMPLETED_BUT_NOT_CLEARED"){
				miss.parent = activeMissions;
				miss.GetComponent<MissionConfig>().completed = true;
			}

			if(PlayerPrefs.GetString(miss.gameObject.name + "_NOTIFIED", "NO") == "YES"){
				miss.GetComponent<MissionConfig>().notified = true;
			}
			else{
				miss.GetComponent<MissionConfig>().notified = false;
			}

            int savedProgress = PlayerPrefs.GetInt(miss.gameObject.name + "_PROGRESS", 0);
            if (savedProgress > 0)
            {
                miss.GetComponent<MissionConfig>().SetMissionProgress(savedProgress);
            }
		}

		// New missions are drawn only when none was saved as active or awaiting clearing.
		if(activeMissions.childCount <= 0){
			StartCoroutine("SetNewMissions");
		}
	}
	
	/// <summary>
	/// Returns every mission to its pool with flags and progress cleared, saves that, then draws a
	/// fresh set.
	/// </summary>
	void Delete(){
		foreach(Transform miss in allMissions){
			miss.parent = miss.GetComponent<MissionConfig>().originalParent;
			miss.GetComponent<MissionConfig>().completed = false;
			miss.GetComponent<MissionConfig>().notified = false;
            miss.GetComponent<MissionConfig>().SetMissionProgress(0);
		}
		SaveInfo();
		StartCoroutine("SetNewMissions");
	}

	IEnumerator SetNewMissions(){
		// lastParents holds pool indices already used in this fill. The loop ends at three active
		// missions or once each non-empty pool has given one, so two non-empty pools and none
		// active leave two.
		List<int> lastParents = new List<int>();
		int parentsLeft = 0;
		foreach(Transform parent in missionsParents){
			if(parent.childCount > 0){
				parentsLeft++;
			}
		}
		while(activeMissions.childCount < 3 && lastParents.Count < parentsLeft){
			// The pause applies to every draw, rejected ones included.
			yield return new WaitForSeconds(.02f);
			// Rounds Random.value times (length minus 1): with 4 pools the range 0 to 3 gives
			// indices 0 and 3 half the width of 1 and 2.
			int randomMissionType = Mathf.RoundToInt(Random.value * (missionsParents.Length-1));

			bool validParent = missionsParents[randomMissionType].childCount > 0;
			foreach(int i in lastParents){
				if(i == randomMissionType){
					validParent = false;
				}
			}
			if(validParent){
				missionsParents[randomMissionType].GetChild(0).parent = activeMissions;
				lastParents.Add (randomMissionType);
			}

		}
		AllMissionsSet();
	}

	void AllMissionsSet(){
		StopCoroutine("SetNewMissions");
	}

	public void PlayerProcceededOnMission(string type){
		foreach(Transform miss in activeMissions){
			miss.gameObject.SendMessage("IncrementMission", type, SendMessageOptions.DontRequireReceiver);
		}
		CheckForNotification();
	}

	void CheckForNotification(){
		foreach(Transform miss in activeMissions){
			if(miss.GetComponent<MissionConfig>().completed && !miss.GetComponent<MissionConfig>().notified){
				hudController.DisplayCompletedMissionNotification(miss.GetComponent<MissionConfig>().GetDescription());
				miss.GetComponent<MissionConfig>().notified = true;
				// One notification per call: the break stops at the first new completion.
				break;
			}
		}
	}

	public void ClearOneShotMissions(){
		foreach(Transform miss in allMissions){
			if(!miss.gameObject.GetComponent<MissionConfig>().completed){
				miss.gameObject.GetComponent<MissionConfig>().ClearIfOneShot();
			}
		}
	}

	/// <summary>
	/// True if any active mission is completed.
	/// </summary>
	public bool PlayerHasCompletedMissions(){
		bool hasCompleted = false;
		foreach(Transform miss in activeMissions){
			if(miss.gameObject.GetComponent<MissionConfig>().completed){
				hasCompleted = true;
			}
		}
		return hasCompleted;
	}

	public List<MissionConfig> GetAllMissions(){
		List<MissionConfig> missions = new List<MissionConfig>();
		
		foreach(Transform miss in activeMissions){
			missions.Add(miss.gameObject.GetComponent<MissionConfig>());
		}
		return missions;
	}

	/// <summary>
	/// Moves the active missions to completedMissions, then starts SetNewMissions to draw
	/// replacements.
	/// </summary>
	public void FlushMissions(){
		for(int i = 0; i < activeMissions.childCount; i++){
			Debug.Log ("REMOVE CHILD: "+activeMissions.GetChild(i).gameObject.name);
			activeMissions.GetChild(i).parent = completedMissions;
		}
		if(activeMissions.childCount > 0){
			activeMissions.GetChild(0).parent = completedMissions;
		}
		StartCoroutine("SetNewMissions");
		Debug.Log ("CHILDS: "+activeMissions.childCount);
	}
		
}
