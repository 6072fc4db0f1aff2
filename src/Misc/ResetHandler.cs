/*
 * Saves the transform's starting position, rotation and parent in Awake, and puts them back on
 * Reset, which RepositionTrigger can broadcast.
 */
using UnityEngine;

public class ResetHandler : MonoBehaviour {

    Vector3 initPos;
    Vector3 iniLocalPos;
    Quaternion initRotation;
    Transform originalParent;

    void Awake()
    {
        initPos = transform.position;
        iniLocalPos = transform.localPosition;

        initRotation = transform.rotation;
        originalParent = transform.parent;

    }

    public void LocalReset()
    {
        transform.localPosition = iniLocalPos;
    }

    public void Reset()
    {
        transform.rotation = initRotation;
        // The saved local position only fits the original parent, so a reparented object is moved
        // back under it and placed locally; otherwise the world position is restored.
        if (transform.parent != originalParent)
        {
            transform.parent = originalParent;
            transform.localPosition = iniLocalPos;
        }
        else
        {
            transform.position = initPos;
        }
    }

}
