/*
 * Forwards an Activate message to the assigned weapons manager's LemonAid call.
 */
using UnityEngine;

public class InstaLemonaid : MonoBehaviour {
    public WeaponsManager weaponsManager;
    private void Activate() {
        weaponsManager.LemonAid();
    }
}
