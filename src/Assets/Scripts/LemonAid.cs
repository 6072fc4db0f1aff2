/*
 * Powerup that applies the weapon manager's LemonAid effect once and reports back at once for
 * cleanup.
 */
using UnityEngine;

public class LemonAid : MonoBehaviour {
	private PowerupsManager pUpManager;
	public WeaponsManager weaponManager;
	
	void Activate(PowerupsManager _pUpManager){
		pUpManager = _pUpManager;
		weaponManager.LemonAid ();
		ReportToManager();
	}
	
	void ReportToManager(){
		pUpManager.CleanUpPowerUps (false);
	}
	
}
