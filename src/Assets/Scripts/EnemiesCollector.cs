/*
 * Sends Reset and then TrashCollect to anything entering the trigger.
 */
using UnityEngine;

public class EnemiesCollector : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		col.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		col.gameObject.SendMessage("TrashCollect", SendMessageOptions.DontRequireReceiver);
	}
}
