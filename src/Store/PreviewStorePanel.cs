/*
 * Runs a store preview panel. On Start it hides the navigation buttons and shows extraPanel. It
 * then finds StoreManager on the "[Store]" child and GameSettings on the GameSettings-tagged
 * object, fills the currency labels and sets up each item. ClosePopUp reloads the same data, and
 * the cash, system and loading popup requests are passed on to storeGUIController.
 */
using UnityEngine;

public class PreviewStorePanel : MonoBehaviour
{
    private GameSettings gameSettings;
    public StoreGUIController storeGUIController;
    private StoreManager store;

    public StoreItemManager[] itemManagers;
    public UILabel tpLabel;
    public UILabel rubyLabel;
    public GameObject nextButton;
    public GameObject previousButton;
    public UICheckbox[] itemCheckboxes;
    public GameObject popup;
    public GameObject extraPanel;

    // Use this for initialization
    void Start()
    {
        SetupPanel();
    }

    void SetupPanel()
    {
        if(nextButton != null)
        {

            nextButton.SetActive(false);
        }
        if(previousButton != null)
        {
            previousButton.SetActive(false);
        }
        if(extraPanel != null)
        {
            extraPanel.SetActive(true);
        }
		// These lookups come before UpdateItems, which reads store; if ClosePopUp runs before
		// Start, store is still unset.
		store = GameObject.FindWithTag("GameSettings").transform.Find("[Store]").gameObject.GetComponent<StoreManager>();
        gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();

        UpdateItems();
       
    }
    void ClosePanel()
    {
        if(extraPanel != null)
        {
            extraPanel.SetActive(false);
        }
        this.gameObject.SetActive(false);

    }
    void UpdateActiveItem(int child)
    {
        // With no checkboxes nothing is marked; otherwise child must be a valid checkbox index.
        if(itemCheckboxes.Length <= 0)
        {
            return;
        }
        itemCheckboxes[child].isChecked = true;
        
    }
    void UpdateItems()
    {
        tpLabel.text = store.GetTechpoints();
        rubyLabel.text = store.GetRubies();

        foreach (StoreItemManager item in itemManagers)
        {

            item.Setup();
        }
    }

    public void ClosePopUp()
    {
        popup.SetActive(false);
        UpdateItems();
        
    }
    void UpgradePopUp(GameObject btn)
    {
        popup.SetActive(true);
        // The clicked button goes to the popup's Setup; if the popup has no such receiver, the
        // message is skipped without an error.
        popup.SendMessage("Setup", btn, SendMessageOptions.DontRequireReceiver);
    }
    public void RequestCashPopUp()
    {
        storeGUIController.OpenCashPopUp();
    }
    public void SystemPop(bool error)
    {
        storeGUIController.ShowSystemPopup(error);
    }
    public void SwitchLoadingPop(bool show)
    {

        storeGUIController.SwitchLoadingPopup(show);
    }



}
