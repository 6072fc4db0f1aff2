/*
 * Ghost power-up for the player. Activate swaps the player mesh to ghostMaterial, puts
 * PlayerCollision into ghost mode and starts a timer. The timer waits the duration (1.5 times
 * longer when the PowerupsManager is buffed) minus 2 s, then flips between ghost and original
 * material six times at 0.2 s intervals. Finally it sends Deactivate and tells the manager to
 * clean up.
 */
using UnityEngine;
using System.Collections;

public class GhostShell : MonoBehaviour
{
    public PlayerCollision playerCollision;
    
    PowerupsManager pUpManager;
    
    public SkinnedMeshRenderer playerMesh;

    Material originalPlayerMaterial;
    public Material ghostMaterial;

    bool ghostOn;

    public float duration;

    void Activate (PowerupsManager _pUpManager)
    {   
    	pUpManager = _pUpManager;
    	
        // The material in use at activation is the one that the flashing and Deactivate restore.
        originalPlayerMaterial = playerMesh.material;

        GhostMaterial(true);

        playerCollision.ActivateGhost();

        StartCoroutine("DeactivationSequence");
    }

    void GhostMaterial (bool on)
    {
        if (on)
        {
            playerMesh.material = ghostMaterial;
        }
        else
        {
            playerMesh.material = originalPlayerMaterial;
        }
    }

    void Deactivate ()
    {
        GhostMaterial(false);

        if (ghostOn)
        {
            StopCoroutine("DeactivationSequence");
            ghostOn = false;
        }

        playerCollision.DeactivateGhost();
    }

    void ReportToManager ()
    {
        pUpManager.CleanUpPowerUps(false);
    }

    IEnumerator DeactivationSequence ()
    {
        ghostOn = true;

        // Example: a duration of 10 while buffed waits 15 - 2 = 13 s, and the flashes then add 1.2
        // s.
        yield return new WaitForSeconds((pUpManager.buffed ? duration * 1.5f : duration)-2);

        GhostMaterial(false);

        yield return new WaitForSeconds(0.2f);

        GhostMaterial(true);

        yield return new WaitForSeconds(0.2f);

        GhostMaterial(false);

        yield return new WaitForSeconds(0.2f);

        GhostMaterial(true);

        yield return new WaitForSeconds(0.2f);

        GhostMaterial(false);
        
         yield return new WaitForSeconds(0.2f);

        GhostMaterial(true);

        yield return new WaitForSeconds(0.2f);

        // SendMessage reaches every component on this object, including this Deactivate, which
        // restores the material and ends ghost collision.
        SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);

        ReportToManager();
    }
}
