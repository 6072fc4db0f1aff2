/*
 * Power-up that fills the game's multiplier at once through GameController, then immediately asks
 * the PowerupsManager to clean up.
 */
using UnityEngine;

public class FullMultiplier : MonoBehaviour {

    public GameController gameController;

    private PowerupsManager pUpManager;

    void Activate ( PowerupsManager _pUpManager )
    {
        pUpManager = _pUpManager;

        gameController.FullMultiplier();
        ReportToManager();
    }

    void ReportToManager()
    {
        pUpManager.CleanUpPowerUps(false);
    }
}
