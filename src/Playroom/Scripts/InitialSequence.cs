/*
 * Plays the opening cutscene and then starts the game. Start shows only the scene character that
 * matches the equipped vanity ID and hides the background bots. StartScene runs PlayScene only on
 * its first call. PlayScene moves the camera in, shatters the orb, starts random music, flashes
 * the screen through iTween alpha callbacks, swaps the backgrounds and moves the camera back. It
 * then calls gameController.StartGame and hides the intro objects 4 s later.
 */
using UnityEngine;
using System.Collections;

public class InitialSequence : MonoBehaviour {

	public GameObject initScene;
	public GameController gameController;
    public GameCamera gameCamera;
    private StoreManager store;
    public Animation sceneShitakeAnimation;
    public GameObject sceneBG;
    public GameObject gameBG;
    public UISprite sceneFlash;

    public GameObject orbShatter;
    public GameObject orb;

    public GameObject initFX;

    public GameObject[] sceneShitakes;

    /// <summary>
    /// Set on the first StartScene call so the cutscene cannot play twice.
    /// </summary>
    private bool initialized;

    public GameObject BGBots;
	
	void Start () {
        initialized = false;
        store = GameObject.FindWithTag("GameSettings").transform.Find("[Store]").GetComponent<StoreManager>();
        int vanityID = store.GetEquippedVanity();
        Debug.Log("Active Vanity: " + vanityID);
        foreach (GameObject sceneShitake in sceneShitakes)
        {
            sceneShitake.SetActive(false);
        }
        BGBots.SetActive(false);
        // The equipped vanity ID is used directly as an index, so it must be within sceneShitakes.
        sceneShitakes[vanityID].SetActive(true);
        sceneShitakeAnimation = sceneShitakes[vanityID].GetComponent<Animation>();
	}

    public void StartScene(bool restart)
    {
        if (!initialized)
        {
            initialized = true;
            StartCoroutine(PlayScene(restart));
        }
    }
	
	IEnumerator PlayScene(bool restart) {
       if(restart) {
            // On a restart the scene waits an extra 0.6 s before it begins.
            yield return new WaitForSeconds(.6f);
       } 
            AudioManager.PlayFoley(24);
            sceneShitakeAnimation.Play("shitake_scene_action");
            iTween.RotateTo(gameCamera.gameObject, iTween.Hash(
                    "x", 5,
                    "time", 0.8f,
                    "easetype", iTween.EaseType.linear
                ));
            iTween.MoveBy(gameCamera.gameObject, iTween.Hash(
                    "z", 8,
                    "time", 0.8f,
                    "easetype", iTween.EaseType.linear
                ));
            initFX.SetActive(true);

            yield return new WaitForSeconds(0.8f);
            // Picks a random track by rounding; with 3 tracks, a value of 0.3 gives 0.6, which
            // rounds to 1. The first and last tracks get half the chance of the others.
            int musicToPlay = Mathf.RoundToInt(Random.value * (gameController.gameMusics.Length - 1));
            AudioManager.PlayMusic(gameController.gameMusics[musicToPlay]);
            AudioManager.StopFoley(25);
            orbShatter.SetActive(true);
            orb.SetActive(false);
            sceneFlash.gameObject.SetActive(true);

            // Fades the flash alpha from 0 to 1 over 0.1 s through UpdateFlashAlpha.
            iTween.ValueTo(gameObject, iTween.Hash(
                    "from", 0,
                    "to", 1,
                    "time", 0.1f,
                    "onupdatetarget", gameObject,
                    "onupdate", "UpdateFlashAlpha"
                ));

            yield return new WaitForSeconds(0.3f);
            sceneBG.SetActive(false);
            gameBG.SetActive(true);
            BGBots.SetActive(true);
            iTween.RotateTo(gameCamera.gameObject, iTween.Hash(
                    "x", 0,
                    "time", 0.8f,
                    "delay", 0.1f,
                    "easetype", iTween.EaseType.linear
                ));
            // Moves the camera back by the same 8 units it moved forward, and the rotation above
            // returns x to 0.
            iTween.MoveBy(gameCamera.gameObject, iTween.Hash(
                    "z", -8,
                    "time", 0.8f,
                    "delay", 0.1f,
                    "easetype", iTween.EaseType.linear
                ));
            // The flash fades out over 2 s, starting 1.7 s later.
            iTween.ValueTo(gameObject, iTween.Hash(
                    "from", 1,
                    "to", 0,
                    "time", 2f,
                    "delay", 1.7f,
                    "onupdatetarget", gameObject,
                    "onupdate", "UpdateFlashAlpha"
                ));
            yield return new WaitForSeconds(0.2f);
        
        // Runs about 1.3 s after the scene starts (0.8 + 0.3 + 0.2 s), plus 0.6 s on a restart.
        gameController.StartGame();
        yield return new WaitForSeconds(4f);
        sceneShitakeAnimation.gameObject.SetActive(false);
        initScene.SetActive(false);
        sceneFlash.gameObject.SetActive(false);
    }

    void UpdateFlashAlpha(float newAlpha)
    {
        // Only alpha changes; the current RGB values are kept.
        sceneFlash.color = new Color(sceneFlash.color.r, sceneFlash.color.g, sceneFlash.color.b, newAlpha);
    }
}
