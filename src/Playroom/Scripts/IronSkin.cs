/*
 * Runs a timed power-up that switches the player to the iron look and iron-skin collision mode.
 * Activate, which is private and so is reached by message, stores the manager, applies the changes
 * and starts a timer. The timer waits for the duration, scaled by 1.5 when the manager is buffed,
 * and then sends Deactivate. Deactivate reverts the changes and tells the manager to clean up.
 */
using UnityEngine;
using System.Collections;

public class IronSkin : MonoBehaviour {
    public PlayerCollision collisionControl;
    public PowerupsManager pUpManager;
    public PlayerAnimation animationControl;

    public float duration;
    private bool ironSkinON;

    private void Activate(PowerupsManager _pUpManager)
    {
        pUpManager = _pUpManager;
        animationControl.Mutation(Shitakes.IronShitake);
        collisionControl.ActivateIronSkin();
        StartCoroutine("DeactivationSequence");
    }

    private void Deactivate()
    {
        // An early Deactivate stops the pending timer so that it cannot deactivate a second time.
        if (ironSkinON)
        {
            StopCoroutine("DeactivationSequence");
            ironSkinON = false;
        }

        animationControl.Mutation(Shitakes.NormalShitake);
        collisionControl.DeactivateIronSkin();
        ReportToManager();
    }

    private void ReportToManager()
    {
        pUpManager.CleanUpPowerUps(false);
    }

    IEnumerator DeactivationSequence()
    {
        ironSkinON = true;
        // For example, a duration of 10 lasts 15 s while the manager is buffed.
        yield return new WaitForSeconds(pUpManager.buffed ? duration * 1.5f : duration);
        SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
    }
}
