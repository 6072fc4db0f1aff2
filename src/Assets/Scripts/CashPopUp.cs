using UnityEngine;
using System.Collections;

public class CashPopUp : MonoBehaviour 
{
	// reference to the store controller
	public StoreGUIController storeController = null;

	void RequestStore()
	{
		// invoking store controller to open up
		StartCoroutine(OpenStoreSequence());
	}

	IEnumerator OpenStoreSequence()
	{
		storeController.LoadCashStore();
		yield return (new WaitForSeconds(0.01f));
		ClosePopUp();
	}

	void ClosePopUp()
	{
		this.gameObject.SetActive(false);
	}

}
