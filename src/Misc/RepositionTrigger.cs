/*
 * When any collider enters this trigger, every object in resetObjects and each of its children is
 * asked to run Reset.
 */
using UnityEngine;

public class RepositionTrigger : MonoBehaviour {
    public GameObject[] resetObjects;

    

    void OnTriggerEnter(Collider col)
    {
        foreach(GameObject _gameObject in resetObjects)
        {
            _gameObject.BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
        }
    }
}
