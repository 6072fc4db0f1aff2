/*
 * Holds one mission's completion and notification flags, saved progress and its descriptions,
 * indexed by GameSettings.language. Progress and reset are passed by message to other components
 * on the same object.
 */
using UnityEngine;

public class MissionConfig : MonoBehaviour {

	public bool completed;
	public bool notified;
	public bool oneShot;
	public RewardType rewardType;
	public float reward;

	public string[] description;
	public Transform originalParent;

	private GameSettings gameSettings;

	public int missionProgress;

    public string progress = string.Empty;

	void Start(){
		gameSettings =  GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
		// Lets MissionsManager.Delete return the mission to its pool.
		originalParent = transform.parent;
	}

	public void CompleteMission(){
		completed = true;
	}


	/// <summary>
	/// An unfinished one-shot mission is reset, while ordinary missions keep their progress.
	/// </summary>
	public void ClearIfOneShot(){
		if(oneShot && !completed){
			SendMessage("ResetMission", SendMessageOptions.DontRequireReceiver);
		}
	}

    public string GetProgress()
    {
        return progress;
    }

    public void SetMissionProgress(int savedProgress)
    {
        missionProgress = savedProgress;
        SendMessage("SetProgress", SendMessageOptions.DontRequireReceiver);
    }

	public string GetDescription(){
		return description[gameSettings.language];
	}

}
