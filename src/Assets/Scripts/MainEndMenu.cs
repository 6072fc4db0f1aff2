/*
 * End-of-run menu. Activate finds settings and store on first use, counts the game and shows the
 * panel. Only on the first activation it runs EndMenuChecks, which fills the score, coin, ruby and
 * kill labels and shows the store badge with the purchase count. After 1.5 s it flags a new best
 * and reveals the missions button.
 */
using UnityEngine;
using System.Collections;

public class MainEndMenu : MonoBehaviour {

	public GameController gameController;
	private StoreManager store;
	private GameSettings gameSettings;
	public UILabel scoreLabel;
	public UILabel coinsLabel;
    public UILabel rubiesLabel;
	public UILabel killsLabel;
    public GameObject storeNotification;
    public GameObject newBestNotification;
    public Animation panelAnimation;
    public GameObject missionsButton;
    private bool menuChecksDone;
	
	void Activate(){	
		if(gameSettings == null)
		{
			gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
		}
		if(store == null){
            store = GameObject.FindWithTag("GameSettings").transform.Find("[Store]").GetComponent<StoreManager>();
		}
		
		// Checked before the counter is increased: counts 1, 5, 10 and 15 request content, while 2
		// to 4 do not.
		if(gameSettings.gamesThisSession == 1 || (gameSettings.gamesThisSession % 5 == 0)){
			SendMessage("RequestPlayHavenContent");
		}
        gameSettings.gamesThisSession++;
        panelAnimation.Play("endMenu_show"); 
        // menuChecksDone is not cleared in this class, so the checks run once per component
        // lifetime; the missions button stays hidden until they finish.
        if (!menuChecksDone)
        {
            missionsButton.SetActive(false);
            menuChecksDone = true;
            StartCoroutine(EndMenuChecks());
        }

	}

    IEnumerator EndMenuChecks()
    {
        scoreLabel.text = FormatNumber(gameController.score);
        coinsLabel.text = FormatNumber(gameController.coinsCollected);
        rubiesLabel.text = FormatNumber(gameController.rubiesCollected);
        killsLabel.text = FormatNumber(gameController.kills);

        int availablePurchases = store.CheckForAvailablePurchases();
        if (availablePurchases > 0)
        {
            storeNotification.SetActive(true);
            storeNotification.transform.Find("Label").gameObject.GetComponent<UILabel>().text = availablePurchases.ToString();
        }
        else
        {
            storeNotification.SetActive(false);
        }

        yield return new WaitForSeconds(1.5f);

        // A score equal to the stored best also triggers the new-best animation.
        if (gameSettings.bestScore <= gameController.score)
        {
            newBestNotification.SetActive(true);
            panelAnimation.Play("endMenu_newBest");
        }
        else
        {
            newBestNotification.SetActive(false);
        }
        missionsButton.SetActive(true);
    }

    /// <summary>
    /// Left-pads to seven characters by magnitude: 42 gives 0000042 and 123456 gives 0123456.
    /// Values of 1,000,000 or more are left as is, and fractions keep their decimals, so 3.5 gives
    /// 0000003.5.
    /// </summary>
    string FormatNumber(float n)
    {
        string formatNumber = n.ToString();
        if (n < 10)
        {
            formatNumber = "000000" + formatNumber;
        }
        else if (n >= 10 && n < 100)
        {
            formatNumber = "00000" + formatNumber;
        }
        else if (n >= 100 && n < 1000)
        {
            formatNumber = "0000" + formatNumber;
        }
        else if (n >= 1000 && n < 10000)
        {
            formatNumber = "000" + formatNumber;
        }
        else if (n >= 10000 && n < 100000)
        {
            formatNumber = "00" + formatNumber;
        }
        else if (n >= 100000 && n < 1000000)
        {
            formatNumber = "0" + formatNumber;
        }
        return formatNumber;
    }
    
    void LoadStore() {        
        gameSettings.LoadNewLevel(Levels.Store);        
    }
}
