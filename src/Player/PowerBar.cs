/*
 * Holds a power percentage that drains over time and fills from pickups. Reaching 100 stops the
 * drain and fires the current special power, until ResetPowerBar zeroes the bar and restarts the
 * drain.
 */
using UnityEngine;
using System.Collections;

public class PowerBar : MonoBehaviour {

    public float percent = 0.0f;

    public float consuptionPercent;
    public float consuptionSpeed;

    public HudController hud;
    public SpecialPowersManager specialPowersManager;
	// Use this for initialization
	public void Activate () {
        // Started by name so that LockPowerBar can stop it with StopCoroutine and the same string.
        StartCoroutine("UpdatePowerBar");
	}

    public void IncreaseBarPercent(float plusPercent)
    {
        // Gains are scaled up, so adding 10 raises percent by 12.
        percent += plusPercent * 1.2f;
        hud.UpdatePowerBar(percent);
        if(percent >= 100)
        {
            hud.PowerBarFull();
            LockPowerBar();
            specialPowersManager.ActivateCurrentPower();
        }
    }

    public void LockPowerBar()
    {
        StopCoroutine("UpdatePowerBar");
        
    }

    public void ResetPowerBar()
    {
        percent = 0;
        hud.ResetPowerBar();
        hud.UpdatePowerBar(percent);
        Activate();
    }

    IEnumerator UpdatePowerBar()
    {
        while (true)
        {
            yield return new WaitForSeconds(consuptionSpeed);

            percent -= consuptionPercent;
            if (percent <= 0)
            {
                percent = 0;
            }
            hud.UpdatePowerBar(percent);
        }
    }


}
