/*
 * Slides, scales, or both, a GUI element between an on-screen pose and a hidden pose using iTween.
 * Start works out both poses once: the shown position, a hidden coordinate on one axis (taken from
 * an anchor's y for up and down, or from the GUI camera's screen edge for left and right), and the
 * shown scale taken from the current localScale.x. Show tweens back to the shown pose, Hide tweens
 * to the hidden one, and Lock makes both do nothing. Start must run before either is called, since
 * both read the cached axis and poses.
 */
using UnityEngine;

public class GUIElementAnimation : MonoBehaviour {

    private Transform thisTransform;

    private Camera gameCam;

    private Camera GUICam;

    public iTween.EaseType animationEasing = iTween.EaseType.easeOutExpo;

    public bool anchored;

    public Transform anchor;

    public Transform sizeReference;

    private Vector3 pointAtCam;

    private float hidingMovementAmount;

    private Vector3 initPosition;

    public float animationDuration;

    public float animationShowDelay;

    public float animationHideDelay;

    public bool initallyOnScreen;

    public bool locked;

    public bool move;

    private string axis;

    public Directions direction;

    private float objSize;

    public bool scale;

    public float scaleAmount;

    void Start()
    {
        GUICam = GameObject.FindWithTag("GUICamera").GetComponent<Camera>();
        thisTransform = transform;
        // When the element both moves and is anchored, the shown position is set per direction
        // below instead of being taken from the current position.
        if ((!move ) || ( !anchored  ))
        {
            initPosition = thisTransform.position;
        }
        // Any inspector value of scaleAmount is replaced by the current x scale, which becomes the
        // shown scale.
        scaleAmount = thisTransform.localScale.x;
        // With no size reference the element measures against itself, so objSize is 0 and the
        // anchored hidden coordinate sits exactly on the anchor or the screen edge.
        if (sizeReference == null)
        {
            sizeReference = thisTransform;
        }

        if (move)
        {
            switch (direction)
            {
                case Directions.up:
                    axis = "y";
                    Vector3 cameraPos = ( GUICam.ScreenToWorldPoint(new Vector3 ( 0, 0, GUICam.nearClipPlane ) ));
                    // Up and down read anchor.position.y whether anchored or not, so anchor must
                    // be set for these directions.
                    if (anchored)
                    {
                        initPosition = new Vector3 (thisTransform.position.x, anchor.position.y, thisTransform.position.z);
                        objSize = thisTransform.position.y - sizeReference.position.y;
                        // An anchor y of 5, an element y of 3 and a size reference y of 2 give
                        // objSize 1 and a hidden y of 6.
                        hidingMovementAmount = anchor.position.y + objSize;
                    }
                    else
                    {
                        hidingMovementAmount = anchor.position.y;
                    }

                    if (!initallyOnScreen)
                    {
                        thisTransform.position = new Vector3(thisTransform.position.x, hidingMovementAmount, thisTransform.position.z);
                    }
                    break;
                case Directions.down:
                    axis = "y";
                    cameraPos = (GUICam.ScreenToWorldPoint(new Vector3(GUICam.pixelWidth, 0, GUICam.nearClipPlane)));
                    if (anchored)
                    {
                        initPosition = new Vector3(thisTransform.position.x, anchor.position.y, thisTransform.position.z);
                        objSize = sizeReference.position.y - thisTransform.position.y;
                        hidingMovementAmount = anchor.position.y;
                    }
                    else
                    {
                        hidingMovementAmount = anchor.position.y;
                    }
                    if (!initallyOnScreen)
                    {
                        thisTransform.position = new Vector3(thisTransform.position.x, hidingMovementAmount, thisTransform.position.z);
                    }
                    break;
                case Directions.left:
                    axis = "x";
                    // Screen point (0,0) at the near clip plane gives the world x of the GUI
                    // camera's left edge.
                    cameraPos = (GUICam.ScreenToWorldPoint(new Vector3(0, 0, GUICam.nearClipPlane)));
                    if (anchored)
                    {
                        // Anchored left and right place the shown x on the screen edge and the
                        // hidden x one objSize further by subtraction. They do not read anchor.
                        initPosition = new Vector3(cameraPos.x, thisTransform.position.y, thisTransform.position.z);
                        objSize = sizeReference.position.x - thisTransform.position.x;
                        hidingMovementAmount = cameraPos.x - objSize;
                    }
                    else
                    {
                        hidingMovementAmount = cameraPos.x;
                    }
                    if (!initallyOnScreen)
                    {
                        thisTransform.position = new Vector3(hidingMovementAmount, thisTransform.position.y, thisTransform.position.z);
                    }
                    break;
                case Directions.right:
                    axis = "x";
                    cameraPos = (GUICam.ScreenToWorldPoint(new Vector3(GUICam.pixelWidth, 0, GUICam.nearClipPlane)));
                    if (anchored)
                    {
                        initPosition = new Vector3(cameraPos.x, thisTransform.position.y, thisTransform.position.z);
                        objSize = sizeReference.position.x - thisTransform.position.x;
                        // A right edge at x 10, a size reference at x 12 and an element at x 11
                        // give objSize 1 and a hidden x of 9.
                        hidingMovementAmount = cameraPos.x - objSize;
                    }
                    else
                    {
                        hidingMovementAmount = cameraPos.x;
                    }
                    if (!initallyOnScreen)
                    {
                        thisTransform.position = new Vector3(hidingMovementAmount, thisTransform.position.y, thisTransform.position.z);
                    }
                    break;
                default:
                    break;
            }
        }

        // Elements that start off screen stay at the hidden coordinate set above, and at zero
        // scale, until Show is called.
        if (initallyOnScreen)
        {
            if (move)
            {
                thisTransform.position = initPosition;
            }
            if (scale)
            {
                thisTransform.localScale = new Vector3(scaleAmount, scaleAmount, scaleAmount);
            }
        }
        else
        {
            if (scale)
            {
                thisTransform.localScale = new Vector3(0, 0, 0);
            }
        }
    }

	public void Show()
    {
        if (locked)
        {
            return;
        }
        if (move)
        {
            // Show returns to the full cached position and uses the configurable easing.
            iTween.MoveTo ( gameObject, iTween.Hash ( "position", initPosition, "time", animationDuration,
                                                          "delay", animationShowDelay, "easetype", animationEasing ) );
        }

        if (scale)
        {
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(scaleAmount, scaleAmount, 1 ), "time", animationDuration,
                                                          "delay", animationShowDelay, "easetype", animationEasing));
        }
    }

    public void Hide()
    {
        if (locked)
        {
            return;
        }
        if (move)
        {
            // Hide tweens only the single axis chosen in Start, leaves the other coordinates as
            // they are, and always uses easeOutExpo.
            iTween.MoveTo ( gameObject, iTween.Hash ( axis, hidingMovementAmount, "time", animationDuration, "delay",
                                                                        animationHideDelay, "easetype", iTween.EaseType.easeOutExpo ) );
        }

        if (scale)
        {

            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3 ( 0, 0, 0 ), "time", animationDuration, "delay",
                                                                        animationHideDelay, "easetype", iTween.EaseType.easeOutExpo));
        }
    }

    /// <summary>
    /// Lock blocks later Show and Hide calls only, so tweens already started keep running.
    /// </summary>
    public void Lock()
    {
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }
}
