/*
 * On collection, plays a sound, picks one available powerup at random, activates it and resets
 * this object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collectable))]
public class Powerup : MonoBehaviour {
    public PowerupsManager pUpManager;
    private int type;

    private void Collect()
    {
        AudioManager.PlayFoley(4);
        List<int> results = pUpManager.GetAvailablePowerups();
        int n = 0;
        foreach (int i in results)
            ++n;
        // Scaling by n - 1 and rounding gives an index from 0 to n-1; with three entries, values
        // under 0.25 pick 0 and values over 0.75 pick 2.
        type = results[(int)Mathf.Round(UnityEngine.Random.value * (n - 1))];
      
        pUpManager.ActivatePowerUp ((PowerUpType)type);
        this.gameObject.SendMessage ("Reset");
        
		
	}
}
