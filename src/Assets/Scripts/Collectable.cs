/*
 * Fires once per pickup. The first trigger entry sends Collect to the object's other components
 * and spawns the collection effect under the player's effect transform. Reset re-arms it.
 * PlayExtraFX spawns a second, optional effect the same way.
 */
using UnityEngine;

public class Collectable : MonoBehaviour {
	
	public Transform playerFxTransform;
	private bool triggered;
	private GameObject collectedFX;
    public GameObject collectionFX;
	public GameObject extraFX;
	
	public GameObject packController;
	
	void ResetCollectable()
	{
		
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(!triggered)
		{
            triggered = true;
            SendMessage("Collect", SendMessageOptions.DontRequireReceiver);
            PlayFX();
		}
	}

	public void PlayFX()
	{
		if(collectionFX != null)
		{
			// Takes a pooled effect, parents it at the player's effect origin so it follows, then
			// activates it by message.
			collectedFX = CFX_SpawnSystem.GetNextObject(collectionFX, true);
	        collectedFX.transform.parent = playerFxTransform;
	        collectedFX.transform.localPosition = new Vector3(0, 0, 0);
			collectedFX.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void PlayExtraFX()
	{
		if(extraFX != null)
		{
			GameObject fx = CFX_SpawnSystem.GetNextObject(extraFX, true);
	        fx.transform.parent = playerFxTransform;
	        fx.transform.localPosition = new Vector3(0, 0, 0);
			fx.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Reset()
	{
		triggered = false;
	}
}
