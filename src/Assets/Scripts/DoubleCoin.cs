/*
 * CheckForGolden finds a store item by path under the tagged settings object and turns on double
 * coins if it is bought.
 */
using UnityEngine;

public class DoubleCoin : MonoBehaviour {
	
	public GameController gameController;
	
	private StoreItem goldeneye;
	public string goldeneyePath;
	
	public void CheckForGolden()
	{
		goldeneye = GameObject.FindWithTag("GameSettings").transform.Find("[Store]" + goldeneyePath).GetComponent<StoreItem>();
		
		if(goldeneye.state == StoreItemState.BOUGHT)
		{
			Activate();
		}
	}
	
	void Activate()
	{
		gameController.ActivateDoubleCoin();
	}
}
