/*
 * Sends DamageOverdrive with 1.2 to playerGuns and all of its children.
 */
using UnityEngine;

public class PumpkinEffect : MonoBehaviour {
    public GameObject playerGuns;
    private void ApplyVanityEffect()
    {
       playerGuns.BroadcastMessage("DamageOverdrive", 1.2f, SendMessageOptions.DontRequireReceiver);
    }
}
