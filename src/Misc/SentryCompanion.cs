/*
 * Aims a companion turret at objects tagged Destructable that lie more than 5 units ahead of it on
 * x, and fires at them. Activate starts a search coroutine that polls an overlap sphere every 0.4
 * seconds and locks one target. FixedUpdate then turns the graphic toward the locked target and
 * broadcasts Fire to the weapon once fireDelay has passed since the lock. When the target falls
 * behind that line, the lock is dropped and searching pauses for rechargeDelay seconds before it
 * resumes. With no target, the graphic snaps back to the rotation captured on activation.
 */
using UnityEngine;
using System.Collections;

public class SentryCompanion : MonoBehaviour {
    private bool activated = false;
    public float range;
    public float fireDelay;
    public LayerMask affectedLayer;
    public float rechargeDelay;
    float ranEmptyTime;
    public bool recharged = false;

    public GameObject sentryWeapon;
    public Transform graphic;
	public Transform playerTransform;
    public bool debug = false;

    Collider[] targets;
    Transform target;

    float targetLockTime;

    Quaternion initRotation;

	// Use this for initialization
	void Activate () {
        activated = true;
        // Captures the rest pose that FixedUpdate restores whenever no target is held.
        initRotation = graphic.rotation;
        recharged = true;
        StartCoroutine("SearchAndDestroy");
	}

    void Deactivate()
    {
        activated = false;
        StopCoroutine("SearchAndDestroy");
    }

    IEnumerator SearchAndDestroy()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.4f);
            
            targets = Physics.OverlapSphere(transform.position, range, affectedLayer);
            foreach (Collider col in targets)
            {
                if (target == null)
                {
                    // Only colliders more than 5 units past the sentry on x qualify, which is the
                    // same line FixedUpdate uses to drop the lock.
                    if (col.transform.position.x > transform.position.x + 5)
                    {
                        if (col.gameObject.tag == "Destructable")
                        {
                            target = col.transform;
                            targetLockTime = Time.time;
                        }

                    }
                }
                else
                {
                    break;
                }
            }
        }
    }
	
	void FixedUpdate () {
        if (!activated) return;
        if (target != null)
        {
            if (target.position.x > transform.position.x + 5)
            {
                Quaternion lookRotation = Quaternion.LookRotation(target.position - graphic.position);
                graphic.rotation = Quaternion.Slerp(graphic.rotation, lookRotation, Time.deltaTime * 40);
                // Once the delay has passed, Fire is broadcast on every physics step while the
                // lock holds, not just once per lock.
                if (Time.time > targetLockTime + fireDelay)
                {
                    sentryWeapon.BroadcastMessage("Fire", null, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                target = null;
                recharged = false;
                StopCoroutine("SearchAndDestroy");
                ranEmptyTime = Time.time;
            }
        }
        else if (graphic.rotation != initRotation)
        {
            graphic.rotation = initRotation;
        }
        if (!recharged)
        {
            // For example, with rechargeDelay 2, a target lost at t = 10 lets searching resume
            // after t = 12.
            if (Time.time > ranEmptyTime + rechargeDelay)
            {
                recharged = true;
                StartCoroutine("SearchAndDestroy");
            }
        }
	}

    void OnDrawGizmos()
    {
        if (debug)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, range);
        }
    }

}
