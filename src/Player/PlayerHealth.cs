/*
 * Tracks the player's lives, capped at maxLifes. Each lost life locks the power bar and clears the
 * multiplier kill streak, then either ends the game or resets the bar and lets the player
 * continue; the HUD shows the count after every change.
 */
using UnityEngine;


public class PlayerHealth : MonoBehaviour {
    public int maxLifes;
    public int currentLifes;
    public GameController gameController;
    private PlayerControl playerControl;
    public HudController hud;
    public PowerBar powerBar;

	// Use this for initialization
	void Start () {
        playerControl = GetComponent<PlayerControl>();
	}
    public void OneUp(int _lifes)
    {
        currentLifes += _lifes;
        // With 2 lives and maxLifes 3, OneUp(5) leaves 3.
        if(currentLifes > maxLifes)
        {
            currentLifes = maxLifes;
        }
        hud.ShowLifes(currentLifes);
    }
    public void LoseLife()
    {
        
        powerBar.LockPowerBar();
        gameController.multiplierKillCount = 0;
        hud.UpdateScoreMultipliers();
        

        currentLifes--;
        //if there are no lifes left, go to menu
        if (currentLifes <= 0)
        {

            gameController.EndGame();
        }
        else
        {
            powerBar.ResetPowerBar();

            playerControl.Continue();
        }
        hud.ShowLifes(currentLifes);
    }
}
