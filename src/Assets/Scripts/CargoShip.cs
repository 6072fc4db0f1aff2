/*
 * Runs a cargo-ship encounter that dodges away from the player's lane a limited number of times
 * and then flees. Activate resets the counters, picks a reward and starts the Run coroutine by
 * name, so StopCoroutine("Run") can end it. Run and RecalculateRoute hand control back and forth
 * until timesRan exceeds timesToRun; then Deactivate flies the ship off screen. DeathCount grants
 * the reward when health reaches zero. Both the kill path and the escape path finish in
 * ResetSystem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//======================================================================
// CargoShip.cs 
//======================================================================
// Notes: Script that controls the behavior of the Cargo Ship 
//
//======================================================================

public class CargoShip : MonoBehaviour {

	public GameController    gameController  = null;
    public Transform         gameCamera      = null;
    public PlayerControl     playerControl   = null;
    public PowerupsManager   pUpManager      = null;
    public WeaponsManager    weaponsManager  = null;
    private bool             isPowerUp;
    private int              pUpType;

    public  GameObject      cargoShip;
    public  GameObject      powerUpGraphic;
    public  GameObject      upgradeGraphic;
    public  Material        powerUpMaterial;
    public  Material        upgradeMaterial;
    public  MeshRenderer    cargoMesh;
    public  Health          cargoHP;

    //These are the lanes the ship can be at. 
   // 0 = left, 1 = center, 2 = right
    public  Transform[] enemyLanes;
    public  Transform[] playerLanes;
    /// <summary>
    /// The value -1 means no lane has been recorded yet, so the first pass of Run always moves
    /// (unless dummy skips it).
    /// </summary>
    private int         lastPlayerActiveLane;
    private int         activeLane;
    public  float       refreshRate;
    public  float       runTime;
    public  float       delayBetweenEscapes;
    private int         timesRan;
    public  int         timesToRun      = 3;
    private int         deathCount      = 0;
    /// <summary>
    /// Gates only the tween in Run; RecalculateRoute clears it and then sets it again before
    /// restarting Run.
    /// </summary>
    private bool        canMove;
    /// <summary>
    /// Only DumbDown sets this, and Activate does not clear it; while it is set, each pass has a
    /// 20% chance to stay put.
    /// </summary>
    private bool        dummy;

	void Activate()
    {
        deathCount              = 0;
        timesRan                = 0;
        canMove                 = true;
        lastPlayerActiveLane    = -1;
        // Parenting to the camera makes the local-position lane targets follow the camera.
        cargoShip.transform.parent = gameCamera;

        GetComponent<ArcadePack>().Reset();     //resets cargo ship
        ChooseReward();                         //select what the cargoship will reward you

        StartCoroutine("Run");                  //begin ship running
    }

    void DumbDown()
    {
        dummy = true;
    }

    //chance to choose either a powerup or an upgrade
    void ChooseReward()
    {
        isPowerUp = true;
        //check chance
        if(Random.value > 0.5f)
            isPowerUp = false;

        //create a available powerups list that we can mess with. Once it passes the check, then choose a 
        //random powerup. The powerup stores information about the duration and the type. Activate that powerup
        //immediately if not, apply upgrades
        if(isPowerUp)
        {
            List<int> availablePowerups = pUpManager.GetAvailablePowerups();
            Debug.Log("PUPS LIST: " + availablePowerups);
            int availablePowerupsCount = availablePowerups.Count;
            Debug.Log("PUPS SIZE: " + availablePowerupsCount);
            // Scales Random.value into the range 0..count-1 and rounds. With count 3, index 0
            // comes up for about a quarter of values, 1 for half and 2 for a quarter.
            pUpType = availablePowerups[Mathf.RoundToInt(Random.value * (availablePowerupsCount - 1))];

            powerUpGraphic.SetActive(true);
            cargoMesh.material = powerUpMaterial;
        }
        else
        {
            cargoMesh.material = upgradeMaterial;
            upgradeGraphic.SetActive(true);
        }
    }

    //Ship Runs
    IEnumerator Run() 
    {
        while(true)
        {
            yield return new WaitForSeconds(refreshRate);
            int newLane = 0;
            int playerActiveLane = 0;
            // Picks the player lane whose local y is nearest the player. Starting at 1 and using a
            // strict less-than means ties keep the lower index.
            for(int i = 1; i < playerLanes.Length; i++)
                if(Mathf.Abs(playerLanes[i].localPosition.y - playerControl.transform.localPosition.y) < Mathf.Abs(playerLanes[playerActiveLane].localPosition.y - playerControl.transform.localPosition.y))
                    playerActiveLane = i;
            bool willMove = true;

            // If the player has not changed lane since the last move, the ship holds its position
            // this pass.
            if(lastPlayerActiveLane != -1)
                if(lastPlayerActiveLane == playerActiveLane)
                    willMove = false;

            if(dummy)
                if(Random.value < 0.2f)
                    willMove = false;

            if(willMove)
            {
                //if player is left lane
                if(playerActiveLane == 0)
                {
                    newLane = 1;
                    if(Random.value > 0.5f)
                        newLane = 2;
                }
                //if the player is the right lane
                else if(playerActiveLane == 2)
                {
                    if(Random.value > 0.5f)
                        newLane = 1;
                }
                //if the player is the middle lane
                else
                {
                    if(Random.value > 0.5f)
                        newLane = 2;
                }

                activeLane = newLane;
                lastPlayerActiveLane = playerActiveLane;

                //start running
                if(canMove)
                    iTween.MoveTo(cargoShip, iTween.Hash("position", enemyLanes[activeLane].localPosition, "islocal", true, "time", runTime));

                // Gives the tween time to play before the pass is counted.
                yield return new WaitForSeconds(delayBetweenEscapes);
                RecalculateRoute();                
            }
            else
            {
                RecalculateRoute();
            }            
        }
	}
    

    private void RecalculateRoute()
    {
        canMove = false;
        StopCoroutine("Run");
        // Counts every pass, whether or not the ship moved. With timesToRun = 3, the fourth call
        // stops the tween and starts the escape.
        timesRan ++;
        if(timesRan > timesToRun)
        {
            iTween.Stop(cargoShip);
            StartCoroutine("Deactivate");
        }
        else
        {
            canMove = true;
            StartCoroutine("Run");
        }
    }

    void DeathCount()
    {
        deathCount ++;
        if(cargoHP.currentHealth <= 0)
        {
            AudioManager.PlayFoley((int)AudioList.ship_dies);
            if(!isPowerUp)
                weaponsManager.SwitchWeapon();
            else
                pUpManager.ActivatePowerUp((PowerUpType)pUpType);
        }
        // deathCount is incremented just above and reset to 0 only in Activate, so this check
        // passes on every call.
        if(deathCount >= 1)
        {
            ResetSystem();
        }
    }

    IEnumerator Deactivate()
    {
        Vector3 deactivationPosition = new Vector3(0,0,0);
        int     randomSide = 0;
        if(Random.value > 0.5f)
            randomSide = 2;
        
        // A ship already in an edge lane leaves from that side; from the center lane the side is a
        // coin flip.
        if(activeLane == 0 || activeLane == 2)
            randomSide = activeLane;

        // Lane 0 exits 5 units up and lane 2 exits 5 units down, in local space.
        if(randomSide == 0)
            deactivationPosition = new Vector3(enemyLanes[0].localPosition.x, enemyLanes[0].localPosition.y + 5, (enemyLanes[0].localPosition.z));
        else if(randomSide == 2)
            deactivationPosition = new Vector3(enemyLanes[2].localPosition.x, enemyLanes[2].localPosition.y - 5, (enemyLanes[2].localPosition.z));


        iTween.MoveTo(cargoShip, iTween.Hash("position", deactivationPosition, "islocal", true, "time", runTime * 3));
        // Waits one second longer than the tween; for example, runTime 1 gives a 3 s move and a 4
        // s wait.
        yield return new WaitForSeconds(runTime * 3 + 1.0f);
        cargoShip.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        ResetSystem();
    }
    


    void ResetSystem()
    {
        powerUpGraphic.SetActive(false);
        upgradeGraphic.SetActive(false);
        StopCoroutine("Run");
        gameController.ActivateChallenges(false);
        // Sends Reset to every component in the ship's hierarchy, including children, unlike the
        // single-object SendMessage in Deactivate.
        cargoShip.BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
    }
}
