/*
 * DoFX records the camera's current speed and starts a sequence that waits duration / 1.5 seconds,
 * for example 2 seconds when duration is 3.
 */
using UnityEngine;
using System.Collections;

public class PowerFX : MonoBehaviour {
    public GameCamera gameCamera;
    public float duration;
    private float currCamSpeed;
    public void DoFX()
    {
        currCamSpeed = gameCamera.currentSpeed;
        StartCoroutine(FxSequence());
    }

    private IEnumerator FxSequence()
    {
        yield return new WaitForSeconds(duration / 1.5f);
     
    }
}
