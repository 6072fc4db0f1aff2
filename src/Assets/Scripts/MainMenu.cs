/*
 * Main menu setup. Activate finds GameSettings and its store and shows the black panels only the
 * first time the menu opens. It broadcasts Show to children, syncs the sound checkbox and shows
 * the store badge with the purchase count. Before the first game it requests content once. Update
 * quits on Escape, which Unity also reports for the Android back key.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	GameSettings gameSettings;
	StoreManager store;
	bool waitingAuth;
    public GUIController guiController;

    public UICheckbox soundCheckbox;

    public GameObject storeNotification;
    public GameObject blackPanels;


    void Activate()
    {
        waitingAuth = false;
		gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();

		if (store == null) {
            store = gameSettings.transform.Find("[Store]").GetComponent<StoreManager>();
        }
        // menuOpened lives on GameSettings, so the panels appear only on the first opening.
        if(!gameSettings.menuOpened){
            gameSettings.menuOpened = true;
            blackPanels.SetActive(true);
        }
        else{
            blackPanels.SetActive(false);
        }

        BroadcastMessage("Show", SendMessageOptions.DontRequireReceiver);

        soundCheckbox.isChecked = AudioManager.soundON;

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

        // Raising the counter here keeps this request from repeating on later openings.
        if (gameSettings.gamesThisSession == 0)
        {           
            SendMessage("RequestPlayHavenContent");
            gameSettings.gamesThisSession++;
        }

        
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }

    void LoadStore()
    {
        gameSettings.LoadNewLevel(Levels.Store);
    }

}
