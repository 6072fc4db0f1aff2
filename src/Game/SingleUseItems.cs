/*
 * Counts the listed store items that are available and still in stock.
 */
using UnityEngine;

public class SingleUseItems : MonoBehaviour {

	public Transform[] singleUseItems;

	public int GetSingleUseItems () {
		
		int count = 0;
		
		for (int i=0; i<singleUseItems.Length; i++) {
		
			StoreItem item = singleUseItems[i].gameObject.GetComponent <StoreItem>();
			
			// Both conditions are needed: an item counts only if it is available and its quantity
			// is above zero.
			if (item.state == StoreItemState.AVAILABLE && item.quantity > 0) {
				count ++;
			}
		}
		
		return count;
	}
	
	void CheckSingleUse () {
		
		GetSingleUseItems();
		
	}
		
}
