/*
 * Decides what a pickup gives and delivers it when the pickup is collected. Activate flips a coin
 * between a weapon switch (0) and a powerup (1), and forces a powerup while SpreadShot is the
 * active weapon. For a powerup it picks one of the available ones, excluding the one already
 * active and excluding LemonAid during SpreadShot. Collect plays a sound, then either switches the
 * weapon or activates the chosen powerup, and both paths send Reset to this object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RandomDrop : MonoBehaviour {
    public WeaponsManager weaponManager;
    public PowerupsManager pUpManager;
    
    private int type;
    private int randomDrop;

    private void Activate()
    {
        randomDrop = 0;
        if (UnityEngine.Random.value > 0.5f)
        {
            randomDrop = 1;
        }

       

        UnityEngine.Debug.Log("RANDOM DROP TYPE: " + randomDrop);
        if(weaponManager.activeWeapon == WeaponType.SpreadShot)
        {
            randomDrop = 1;
        }

        UnityEngine.Debug.Log("RANDOM DROP TYPE: " + randomDrop);

        if(randomDrop > 0)
        { 

            int n = 0;
            List<int> available = pUpManager.GetAvailablePowerups();
            List<int> results = new List<int>();
            foreach (int i in available)
            {

                bool canAdd = true;
                UnityEngine.Debug.Log("i: " + i);
                UnityEngine.Debug.Log("CAN ADD: " + canAdd);
                if(i == pUpManager.activePowerup)
                {
                    canAdd = false;
                }
                UnityEngine.Debug.Log("CAN ADD: " + canAdd);
                if (weaponManager.activeWeapon == WeaponType.SpreadShot && i == (int)PowerUpType.LemonAid )
                {
                    canAdd = false;
                }
                UnityEngine.Debug.Log("CAN ADD: " + canAdd);

                if(canAdd)
                {
                    results.Add(i);
                }
            }

            foreach (int i in results)
                ++n;

            UnityEngine.Debug.Log("Size: " + n);
            // If every available powerup is excluded, Reset is sent straight away instead of
            // picking one.
            if (n == 0)
            {
                this.gameObject.SendMessage("Reset");
                return;
            }
            // Rounding gives the two end entries half the weight of the others. With n = 3, values
            // below 0.25 pick index 0, values from 0.25 to 0.75 pick index 1, and values above
            // 0.75 pick index 2.
            type = results[(int)Mathf.Round(UnityEngine.Random.value * (n - 1))];
        }

    }
    private void Collect()
    {
        AudioManager.PlayFoley(4);
        if (randomDrop == 0)
        {
            weaponManager.SwitchWeapon();

            this.gameObject.SendMessage("Reset");
        }
        else
        {
           

            pUpManager.ActivatePowerUp((PowerUpType)type);
            this.gameObject.SendMessage("Reset");
        }
    }
}
