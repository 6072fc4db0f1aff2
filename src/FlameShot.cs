/*
 * Moves an activated shot along its local forward axis each physics step and hands it back through
 * ShotConfig.Reset once it has travelled its range along world x. Activate must run first, because
 * it caches the transform and config and sets the starting scale, range and start x. Trigger hits
 * damage tagged obstacles or send Reset to Evil objects.
 */
using UnityEngine;

[RequireComponent(typeof(ShotConfig), typeof(SphereCollider))]
public class FlameShot : MonoBehaviour {

    private ShotConfig config;

    private Vector3 fwd;
    private Transform thisTransform;
    private float range;
    private float initXPosition;
    private float scaleIncreaseAmount;
    private bool activated;
    private GameCamera gameCam;


    void Activate()
    {
        thisTransform = transform;
        config = GetComponent<ShotConfig>();
        thisTransform.localScale = config.initScale;
        range = config.shotRange;
        scaleIncreaseAmount = config.shotScaleAmount;
        fwd = thisTransform.TransformDirection(Vector3.forward);
        gameCam = GameObject.Find("_GameCamera").GetComponent<GameCamera>();
        activated = true;
        initXPosition = thisTransform.position.x;
    }

    void FixedUpdate()
    {
        if (activated)
        {
            // Moves along local forward at shotSpeed units per second, but the range check below
            // measures only world x.
            thisTransform.Translate(Vector3.forward * (config.shotSpeed * Time.deltaTime));
            // With a start x of 5 and a range of 20, the shot resets once x reaches 25.
            if (thisTransform.position.x - initXPosition >=  range)
            {
                config.Reset();
            }
        }
    }

    void OnTriggerEnter (Collider col)
    {
        // Destructable objects are damaged only when they carry a CollisionHandler, while the two
        // NonDestructable tags are damaged directly.
        if (col.tag == "Destructable")
        {
            if (col.gameObject.GetComponent<CollisionHandler>())
            {
                col.gameObject.GetComponent<CollisionHandler>().ApplyAllDamage(false);
            }
        }
        else if ((col.tag == "NonDestructableLethal") || (col.tag == "NonDestructable"))
        {
            col.gameObject.GetComponent<CollisionHandler>().ApplyAllDamage(false);
        }
        else if (col.tag == "Evil")
        {
            col.gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        }
    }

}
