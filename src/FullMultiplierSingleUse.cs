/*
 * Fills the game's multiplier through GameController whenever Activate is received.
 */
using UnityEngine;

public class FullMultiplierSingleUse : MonoBehaviour {

    public GameController gameController;

    void Activate()
    {
        gameController.FullMultiplier();
    }
}
