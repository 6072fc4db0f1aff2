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
        if (pUpManager.buffed)
        {
            duration = duration * 1.5f;
        }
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
        yield return new WaitForSeconds(duration);
        SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
        ReportToManager();
    }
}
