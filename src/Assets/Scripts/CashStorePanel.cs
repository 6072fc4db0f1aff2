/*
 * Shows the player's tech point and ruby balances, read from a StoreManager found under the
 * GameSettings-tagged object. It refreshes them on request and tells sibling panels to update
 * their items. It drives the purchase-restore popups through the StoreGUIController.
 */
using UnityEngine;

public class CashStorePanel : MonoBehaviour 
{
	// controller
	public StoreGUIController   storeController     = null;
    
	
	// cached references
	private GameSettings	gameSettings			= null;
	private StoreManager	store					= null;
	
	//Store Labels
	public  UILabel  tpLabel        		= null;
	public  UILabel  rubyLabel      		= null;
    
    public  GameObject extraPanel           = null;


    void Start(){ SetupPanel(); }

	void SetupPanel()
    {
        if(extraPanel != null)
            extraPanel.SetActive(true);
            
		// Expects a child named "[Store]" under the GameSettings-tagged object.
		store		   = GameObject.FindWithTag("GameSettings").transform.Find("[Store]").gameObject.GetComponent<StoreManager>();
		gameSettings   = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();


        tpLabel.text    = store.GetTechpoints();
		rubyLabel.text  = store.GetRubies();
	}
	
	void UpdateCashStore()
	{
	    Debug.Log("UPDATE CASH STORE !!!");
		tpLabel.text    = store.GetTechpoints();
		rubyLabel.text  = store.GetRubies();
        // Broadcasting from the parent reaches this panel and every sibling panel under the same
        // parent.
        transform.parent.gameObject.BroadcastMessage("UpdateItems", SendMessageOptions.DontRequireReceiver);
	}

    void RedeeemPurchases()
    {
        SwitchLoadingPop(true);
        // In the editor, the loading popup is closed at once and SystemPop(true) is shown.
        if (Application.isEditor)
        {
            SwitchLoadingPop(false);
            SystemPop(true);
        }
    }
    
    /// <summary>
    /// Failure passes false to SystemPop, while restoreTransactionsFinishedEvent passes true.
    /// </summary>
    void restoreTransactionsFailedEvent( string error )
    {
        SwitchLoadingPop(false);
        SystemPop(false);
    }
    
    void restoreTransactionsFinishedEvent()
    {
        SwitchLoadingPop(false);
		SystemPop(true);
    }

	void ClosePanel()
	{
	    extraPanel.SetActive(false);
	    gameObject.SetActive(false);
	}
	
	public void SystemPop(bool error)
	{
	    storeController.ShowSystemPopup(error);
	}
	
	public void SwitchLoadingPop(bool show)
	{
	    storeController.SwitchLoadingPopup(show);
	}
	
}
