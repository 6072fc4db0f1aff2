/*
 * Drives the in-game HUD from GameController state and from calls made by other objects. While the
 * HUD is enabled, a coroutine keeps refreshing the coin and score labels, or the active player's
 * label in challenge mode, with each number zero-padded. Other methods switch buff icons, power
 * bar LEDs, life icons, the pause menu, special power buttons and the mission notification.
 * ShowNormalHUD sets up the standard layout and shows a single-use wheel after a delay when the
 * store reports single-use items. A challenger portrait can be loaded from a local file path into
 * a texture.
 */
using System.Collections;
using UnityEngine;

public class HudController : MonoBehaviour {

    private GameSettings gameSettings;
    private StoreManager store;
    public GameController gameController;

    public GameObject specialPowerButton;
    public GameObject[] specialPowers;
    public PlayerHealth playerHP;
    public GameObject pauseButton;
    private bool hadSpecialPower;
    public GameObject pauseMenu;

	public UILabel coinsCounter;
	public UILabel scoreCounter;

    public GameObject score;
    public GameObject coins;
    public GameObject challengeScore;

    public GameObject challengerPortrait;
    private Renderer challengerPic;
    private string picturePath;
    private bool loadingPic;

    private UILabel activePlayerLabel;
    public UILabel challengerLabel;

    public GameObject missionNotification;

    private bool challengeMode;
    private string challengeType;
    public GameObject singleUseWheel;

    public GameObject[] buffIcons;

    public GameObject[] lifeIcons;
    public GameObject[] leds;
    /// <summary>
    /// Share of the power bar percentage that each LED stands for.
    /// </summary>
    private float percentTrigger;


    public PowerBar powerBar;
    public GameObject powerBarBlock;

    public UILabel multiplierLabel;

    public GameObject doubleTapInfo;

	void Start () {        
        gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
        // For example, 5 LEDs give 20 percent per LED.
        percentTrigger = 100f / leds.Length;
	}

    void OnEnable()
    {
        // Started by name so that it can also be stopped by name.
        StartCoroutine("UpdateHUD");
    }

    void Disable()
    {
        StopCoroutine("UpdateHUD");
    }

    IEnumerator UpdateHUD()
    {
        while (true)
        {
            // The wait is so short that the labels refresh about once per frame.
            yield return new WaitForSeconds(.002f);
            if (!challengeMode)
            {
                UpdateCoins(gameController.coinsCollected);  
                UpdateScore(gameController.score);
            } else {
                activePlayerLabel.text = FormatHUDNumber(gameController.score);
            }
        }
    }

    public void ShowBuffIcon(int id)
    {
        // All buff icons are hidden first, so only one is shown at a time.
        HideBuffIcons();
        buffIcons[id].SetActive(true);
    }

    public void HideBuffIcon(int id)
    {
        buffIcons[id].SetActive(false);
    }

    public void HideBuffIcons()
    {
        foreach (GameObject icon in buffIcons)
        {
            icon.SetActive(false);
        }
    }

    public void UpdatePowerBar(float percent)
    {
        // For example, 50 percent with 20 percent per LED gives 2.5, which lights LEDs 0, 1 and 2
        // because each index is below 2.5; 100 percent lights all five.
        float leds2Activate = percent / percentTrigger;
        // A zero or negative percentage turns every LED off.
        if (leds2Activate > 0)
        {
            for (int i = 0; i < leds.Length; i++)
            {
                if (i < leds2Activate)
                {
                    leds[i].SetActive(true);
                }
                else
                {
                    leds[i].SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < leds.Length; i++)
            {
                leds[i].SetActive(false);
            }
        }
    }

    public void UpdateScoreMultipliers()
    {
        multiplierLabel.text = gameController.scoreMultiplier.ToString() + "x";
    }

    public void PowerBarFull()
    {
        if (gameSettings.isTutorial == 1)
        {
            doubleTapInfo.SetActive(true);
        }
        // Removes the overlay that blocks the power bar; ResetPowerBar shows it again.
        powerBarBlock.SetActive(false);
    }

    public void ResetPowerBar()
    {
        powerBarBlock.SetActive(true);
    }

    public void ShowNormalHUD()
    {
        score.SetActive(true);
        coins.SetActive(true);
        challengeScore.SetActive(false);
        challengerPortrait.SetActive(false);

        CheckForWheel();

        ShowLifes(playerHP.currentLifes);

        powerBar.Activate();
        // Looked up again under the score object each time the normal HUD is shown.
        multiplierLabel = score.transform.Find("Multiplier").GetComponent<UILabel>();
        UpdateScoreMultipliers();
    }

    /// <summary>
    /// Icons below the life count are opaque, the rest are dimmed, and the last one is hidden. For
    /// example, 5 icons and 2 lives give opaque icons 0 and 1, dimmed icons 2 and 3, and an
    /// invisible icon 4.
    /// </summary>
    public void ShowLifes(int _lifes)
    {
        for (int i = 0; i < lifeIcons.Length; i++)
        {
            if (i < _lifes)
            {
                lifeIcons[i].GetComponent<UISprite>().color = new Color(1, 1, 1, 1f);
            }
            else if (i < lifeIcons.Length - 1)
            {
                lifeIcons[i].GetComponent<UISprite>().color = new Color(1, 1, 1, 0.2f);
            }
            else
            {
                lifeIcons[i].GetComponent<UISprite>().color = new Color(1, 1, 1, 0f);
            }
        }
    }

    private void CheckForWheel()
    {
        // The store is found under the GameSettings object's "[Store]" child on first use and then
        // cached.
        if (store == null) {
            store = GameObject.FindWithTag("GameSettings").transform.Find("[Store]").gameObject.GetComponent<StoreManager>();
        }
        if (store.CheckSingleUseItems() > 0)
        {
            StartCoroutine(ShowWheel());
        }
    }

    /// <summary>
    /// The wheel appears 2 s after the HUD, stays for 4 s, and is turned off 0.2 s after its hide
    /// animation starts.
    /// </summary>
    IEnumerator ShowWheel()
    {
        yield return new WaitForSeconds(2f);
        singleUseWheel.SetActive(true);
        singleUseWheel.BroadcastMessage("Setup", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(4f);
        singleUseWheel.GetComponent<Animation>().Play("hud_SingleUseWheel_hide");
        yield return new WaitForSeconds(0.2f);
        singleUseWheel.SetActive(false);
    }

    void profilePhotoLoaded(string photoPath)
    {
        challengerPic = challengerPortrait.transform.Find("Portrait").gameObject.renderer;
        picturePath = "file://" + photoPath;
        // A call made while a load is running only updates picturePath and does not start another
        // load.
        if (!loadingPic)
        {
            StartCoroutine("LoadImgIntoPortrait");
        }
    }
    IEnumerator LoadImgIntoPortrait () {
        loadingPic = true;
        Debug.Log("LOADING PICTURE INTO TEXTURE");
        // A small placeholder texture; LoadImageIntoTexture replaces its size and contents once
        // the file arrives.
        challengerPic.material.mainTexture = new Texture2D(4, 4, TextureFormat.PVRTC_RGBA4, false);
        WWW conn = new WWW(picturePath);
        yield return conn;
        if(conn.error == null) {
            Debug.Log("APPPLYING PICTURE INTO TEXTURE2D");
            conn.LoadImageIntoTexture((Texture2D) challengerPic.material.mainTexture);
        } else {
            Debug.Log("Error loading texture: " + conn.error);
        }
        // Disposed after both success and failure.
        conn.Dispose();
        loadingPic = false;
    }

    public void UpdateCoins(float coins) {
        coinsCounter.text = FormatHUDNumber(coins);
    }

    public void UpdateScore(float score) {
        scoreCounter.text = FormatHUDNumber(score);
    }

    /// <summary>
    /// Pads values below one million to seven characters, e.g. 42 becomes "0000042"; values of one
    /// million or more are returned without padding.
    /// </summary>
    private string FormatHUDNumber(float n) {
        string formattedScore = n.ToString();
        if(n < 10) {
            formattedScore = "000000" + formattedScore;
        }else if(n >= 10 && n < 100) {
            formattedScore = "00000" + formattedScore;
        }else if(n >= 100 && n < 1000) {
            formattedScore = "0000" + formattedScore;
        }else if(n >= 1000 && n < 10000) {
            formattedScore = "000" + formattedScore;
        }else if(n >= 10000 && n < 100000) {
            formattedScore = "00" + formattedScore;
        }else if(n >= 100000 && n < 1000000) {
            formattedScore = "0" + formattedScore;
        }

        return formattedScore;
    }

    public void showSpecialPower (SpecialPowerType power) {
        // Power indices with no matching button are ignored.
        if(((int) power) < specialPowers.Length) {
            specialPowers[((int) power)].SetActive(true);
        }
    }

    public void ShowPauseMenu() {
        pauseMenu.SetActive(true);
        pauseMenu.SendMessage("CheckMissions");
    }

    public void HidePauseMenu() {
        pauseMenu.SetActive(false);
    }

    public void DisplayCompletedMissionNotification (string description) {
        AudioManager.PlayFoley(6);
        missionNotification.SetActive(true);
        // The description is set before the animation plays so that it is visible from the first
        // frame.
        missionNotification.transform.Find("Checkbox/Label").GetComponent<UILabel>().text = description;
        missionNotification.GetComponent<Animation>().Play();
    }
}
