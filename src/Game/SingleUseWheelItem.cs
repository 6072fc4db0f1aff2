/*
 * Shows how many of a single-use store item are left on a wheel, blocks the item when none remain,
 * and uses one up on Activate.
 */
using UnityEngine;

public class SingleUseWheelItem : MonoBehaviour {

	public string itemName;
	public StoreItem connectedItem;
	public UILabel numberLabel;
	public GameObject blockObj;
	public SpecialPowersManager specialPowersManager;
	public GameObject[] specialPowerIcons;
	
	void Setup () {
		
		connectedItem = GameObject.FindWithTag ("GameSettings").transform.Find ("[Store]/[SingleUse]/" + itemName).gameObject.GetComponent <StoreItem>();
		// A quantity of 3 shows "x3"; a quantity of 0 also turns on the block overlay.
		numberLabel.text = "x" + connectedItem.quantity.ToString ();
		
		if (connectedItem.quantity == 0) {
		
			blockObj.SetActive (true);
			
		}
		
		if (specialPowersManager != null) {
			
			for (int i=0; i<specialPowerIcons.Length; i++)
				specialPowerIcons[i].SetActive (false);
			
			// The icon array is indexed by the special power's enum value, so it needs one entry
			// for each value.
			specialPowerIcons[(int)specialPowersManager.specialPower].SetActive (true);
			
		}
		
	}
	
	void Activate () {
		connectedItem.quantity --;
	}
	
}
