/*
 * Returns the index of the last equipped companion, or -1 when none is equipped.
 */
using UnityEngine;

public class CompanionItems : MonoBehaviour {

	public Transform[] companions;
	
	public int GetEquippedCompanion()
	{
		int indexEquiped = -1;
		
		for(int i = 0; i < companions.Length; i++)
		{
			if(companions[i].gameObject.GetComponent<StoreItem>().equiped)
			{
				indexEquiped = i;
			}	
		}
		
		return indexEquiped;
	}
}
