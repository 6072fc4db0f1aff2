/*
 * Moves a shot every physics step and bounces it off whatever it touches until its bounce
 * allowance from ShotConfig runs out. Activate must run first: it caches the config and transform,
 * and FixedUpdate does nothing until it has. Each step, FixedUpdate moves the shot and raycasts
 * ahead to precompute a reflected heading. OnTriggerEnter then applies that heading, or resets the
 * shot.
 */
using UnityEngine;

//======================================================================
// BounceShot.cs
//======================================================================
// Notes: Designed as a re-usable script for generic shot types.
//           Attach as a custom component to the desired shot prefab.
//           Requires the following components:
//              ShotConfig, Sphere collider
//======================================================================
[RequireComponent(typeof(ShotConfig))]
[RequireComponent(typeof(SphereCollider))]
public class BounceShot : MonoBehaviour 
{
    //---------
	// Fields
    //---------
    ShotConfig config;
    Vector3 fwd;
    Transform thisTransform;

    int bouncedTimes;
    int bounces;
    bool activated = false;

    GameCamera gameCam;
    RaycastHit hit;
    Vector3 reflectVector;

    //-------------------
    // Preset functions
    //-------------------
    void Start()
    {
        // Looked up by object name; its currentSpeed is added to the shot speed so shots keep pace
        // with the moving camera.
        gameCam = GameObject.Find("_GameCamera").GetComponent<GameCamera>();
    }
    

    void Activate()
    {
        config = GetComponent<ShotConfig>();
        bounces = config.bounces;
        // Restarts the bounce count, so a pooled shot gets its full allowance again.
        bouncedTimes = 0;
        thisTransform = transform;
        activated = true;         

    }

    void FixedUpdate()
    {
        if (activated)
        {
            fwd = thisTransform.TransformDirection(Vector3.forward);
            // Player shots fly along their own forward axis, while all other shots move toward
            // negative world x regardless of rotation.
            if (config.playerShot)
                thisTransform.position += (fwd * (config.shotSpeed + gameCam.currentSpeed));
            else
                thisTransform.position -= (Vector3.right * (config.shotSpeed + gameCam.currentSpeed));
                
            if (Physics.Raycast(thisTransform.position, fwd, out hit, 50))
            {
                // Mirror reflection d - 2n(d·n): forward (1,0,0) against normal (-1,0,0) gives dot
                // -1 and result (-1,0,0). If the ray hits nothing, the value from an earlier step
                // is kept.
                reflectVector = thisTransform.forward - 2 * hit.normal * Vector3.Dot(thisTransform.forward, hit.normal);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {

        if (col.tag == "SafeZone")
        {
            config.Reset();
            return;
        }

        if (col.tag == "Destructable")
        {
            col.gameObject.GetComponent<CollisionHandler>().ApplyDamage(config.damage);
        }

        // This applies to any collider, not only Destructable ones. With bounces = 2, the first
        // two contacts reflect the shot and the third resets it.
        if (bouncedTimes < bounces)
        {
            AudioManager.PlayFoley((int)AudioList.mortar_deflected);
            bouncedTimes++;
            thisTransform.forward = reflectVector;          
        }
        else
            config.Reset();
    }
}
