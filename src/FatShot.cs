/*
 * Runs a timed power-up. Activate switches the player's fat shot on and starts a coroutine that
 * waits, sends Deactivate to this object's components, then tells the stored PowerupsManager to
 * clean up. fatOn marks the wait as running, so an early Deactivate can stop it.
 */
using UnityEngine;
using System.Collections;

public class FatShot : MonoBehaviour {

    private PowerupsManager pUpManager;

    public PlayerControl playerControl;

    public float duration;

    private bool fatOn;

    void Activate(PowerupsManager _pUpManager)
    {
        pUpManager = _pUpManager;
        playerControl.ActivateFatShot();
        StartCoroutine("DeactivationSequence");
    }

    void Deactivate()
    {
        if (fatOn)
        {
            StopCoroutine("DeactivationSequence");
            fatOn = false;
        }
        playerControl.DeactivateFatShot();
    }

    void ReportToManager()
    {
        pUpManager.CleanUpPowerUps(false);
    }

    IEnumerator DeactivationSequence()
    {
        fatOn = true;
        // Buffed runs last half as long again, so a duration of 8 keeps the shot on for 12
        // seconds.
        yield return new WaitForSeconds(pUpManager.buffed ? duration * 1.5f : duration);
        SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
        ReportToManager();
    }
}
