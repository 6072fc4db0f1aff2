/*
 * Spins the object about its own axes in small steps driven by a coroutine. The spinning starts in
 * Start when onStart is set, or when Activate runs, and is skipped entirely when GameSettings
 * marks a low-end machine. SlowDown saves the speeds and divides them by five, and SpeedUp
 * restores the saved values. Reset or DeactivateArea stop the loop.
 */
using UnityEngine;
using System.Collections;

public class RotateInPlace : MonoBehaviour {

    public float x;
    public float y;
    public float z;

    Vector3 originalSpeed;

    Transform rotationTransform;
    public bool random = false;
    public bool onStart = false;

    GameSettings gameSettings;

	// Use this for initialization
	void Start () {
        gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
        rotationTransform = transform;
        if (random)
        {
            // With random set, each nonzero axis has an even chance of doubling, so x = 30 may
            // become 60, while zero axes stay still.
            if (x != 0 && Random.value > 0.5f)
            {
                x = x * 2;
            }
            if (y != 0 && Random.value > 0.5f)
            {
                y = y * 2;
            }
            if (z != 0 && Random.value > 0.5f)
            {
                z = z * 2;
            }
        }

        if(onStart)
        {
            Activate();
        }
	}

    void Activate()
    {
        if (!gameSettings.lowEndMachine)
        {

            StartCoroutine("RotateSelf");
        }
    }

    public void Reset()
    {
        StopCoroutine("RotateSelf");
    }

    IEnumerator RotateSelf()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            // Each step turns a tenth of x, y and z every 0.1 seconds, so the fields read roughly
            // as degrees per second.
            rotationTransform.Rotate(new Vector3(x * 0.1f, y * 0.1f, z * 0.1f));
        }
    }

    void SlowDown()
    {
        originalSpeed.x = x;
        originalSpeed.y = y;
        originalSpeed.z = z;
        x = x / 5;
        y = y / 5;
        z = z / 5;
    }

    void SpeedUp()
    {
        x = originalSpeed.x;
        y = originalSpeed.y;
        z = originalSpeed.z;
    }
    void DeactivateArea()
    {
        StopCoroutine("RotateSelf");
    }

}
