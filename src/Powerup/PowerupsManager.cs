/*
 * Keeps one active powerup at a time, stored as an index into powerUps that is used
 * interchangeably with PowerUpType values. ActivatePowerUp records the new index and, if another
 * powerup was active, first sends Deactivate to that powerup's object. It then reports the
 * matching mission progress and broadcasts Activate to the new object, passing this manager as the
 * argument. The list of available powerups is fetched from the store in Start and handed out
 * through GetAvailablePowerups.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupsManager : MonoBehaviour {

    private StoreManager store;
    private MissionsManager missions;

    public GameObject[] powerUps;
    bool changePowerup = false;
    /// <summary>
    /// A value of -1 means no powerup is active; any other value indexes powerUps.
    /// </summary>
    public int activePowerup = -1;

    public List<int> availablePowerups;
    [HideInInspector]
    public bool buffed;

    // Use this for initialization
    void Start () {
			store = GameObject.FindWithTag("GameSettings").transform.Find("[Store]").gameObject.GetComponent<StoreManager>();
			missions = GameObject.FindWithTag("GameSettings").transform.Find("[Missions]").GetComponent<MissionsManager>();
			availablePowerups = store.GetUtilities();
    }


    public void ActivatePowerUp(PowerUpType pUp)
    {
		changePowerup = true;
        //if its first powerup taken
        if (activePowerup == -1)
        {
			activePowerup = (int)pUp;
			changePowerup = true;
        }
		//if there is already a powerup activated
		else
        {
			changePowerup = ProcessNewPowerup ((int)pUp);
            
		}

		if (changePowerup) {
			if(activePowerup == (int)PowerUpType.Shield)
            {
				missions.PlayerProcceededOnMission("supershield");
            }
			else if(activePowerup == (int)PowerUpType.IronSkin)
            {
				missions.PlayerProcceededOnMission("ironskin");
			}
			else if(activePowerup == (int)PowerUpType.Magnetic)
            {
				missions.PlayerProcceededOnMission("magnetic");
			}
			else if(activePowerup == (int)PowerUpType.LemonAid)
            {
				missions.PlayerProcceededOnMission("lemonaid");
			}
			else if(activePowerup == (int)PowerUpType.FullMultiplier)
            {
				missions.PlayerProcceededOnMission("instamultiplier");
			}


		}
        
        if (changePowerup)
        {
            powerUps[activePowerup].BroadcastMessage("Activate", this, SendMessageOptions.DontRequireReceiver);          
        }
    }

	public void CleanUpPowerUps(bool deactivate)
	{

		// When deactivate is false, only the index is cleared and no Deactivate message is sent.
		if (activePowerup > -1) {
			if (deactivate) {
				DeactiveActivePup ();
			}
			activePowerup = -1;
		}
	}

	public List<int> GetAvailablePowerups ()
	{
		return availablePowerups;
	}

    private bool ProcessNewPowerup(int newPUp)
    {
		// Picking up ExtraLife while Shield is active restarts the shield: it is deactivated, kept
		// as the active index and then activated again by the caller, and the supershield mission
		// step is reported again.
		if (newPUp == (int)PowerUpType.ExtraLife && activePowerup == (int)PowerUpType.Shield) {
			DeactiveActivePup();
			activePowerup = (int)PowerUpType.Shield;
            return true;
        }
        
        DeactiveActivePup();
        activePowerup = newPUp; 
       
		return true;
    }

    private void DeactiveActivePup ()
    {
		powerUps [activePowerup].BroadcastMessage ("Deactivate", null, SendMessageOptions.DontRequireReceiver);
    }

}
