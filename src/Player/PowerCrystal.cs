/*
 * On collection, fires the current special power, then sends Reset to this object to put the
 * crystal back.
 */
using UnityEngine;

public class PowerCrystal : MonoBehaviour {
    public SpecialPowersManager specialPowerManager;

    //called when player collects pickup

    public void Collect()
    {
        specialPowerManager.ActivateCurrentPower();
        this.gameObject.SendMessage("Reset");
    }

    
	
}
