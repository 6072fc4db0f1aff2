/*
 * Drives the player ship. An entrance sequence and a respawn sequence tween the ship into place
 * under the game camera. After that, an input loop reads touch on devices or the mouse in the
 * editor, and lets the player drag the ship by pressing inside a grab circle near it. Grabbing
 * starts the active weapon and releasing stops it, while a second press within 0.3 seconds fires
 * the special gun. The input coroutines only record a target point; FixedUpdate moves the ship
 * there, offset by where it was grabbed and clamped to the X and Y limits. The sequences,
 * paralysis and release methods all switch the shared controllable, canMove, canShoot and grabbed
 * flags.
 */
using System.Collections;
using UnityEngine;

public class PlayerControl : MonoBehaviour {
    public float movementRange = 0.2f;
    public GameCamera gameCamera;
    public Transform lookAtTarget;
    private PlayerAnimation animationControl;
    public PlayerCollision collisionControl;
    [HideInInspector]
    private Transform thisTransform;
    public Transform initAnimPos;
    public Transform deathPos;
    /// <summary>
    /// Gates all input handling: the input coroutines keep running every frame but ignore input
    /// while this is false.
    /// </summary>
    private bool controllable;
    private bool canMove;
    private bool canShoot;
    private bool isMobile;
    public Transform grabAreaPoint;
    public float grabRange;
    private bool grabbed;
    /// <summary>
    /// Camera-local offset from the ship's origin to the point where it was grabbed, kept so the
    /// ship does not jump to centre itself on the finger.
    /// </summary>
    private Vector2 distanceFromGrab;

    //boundaries
    private bool positiveY;
    private bool positiveX;
    /// <summary>
    /// Clamp bounds in camera-local units: x is held to the range from -(XLimit-1) to XLimit, and y
    /// to the range from -YLimit to YLimit.
    /// </summary>
    public float XLimit;
    public float YLimit;


    private float xPos;
    private float yPos;

    //movement
    public float movementAnimationAmount;
    /// <summary>
    /// Latest camera-local target point set by the input loop and read by FixedUpdate while
    /// grabbed.
    /// </summary>
    private Vector3 movementPosition;
    private float xVelocity;
    private float yVelocity;
    public float boostSmoothTime = 0.08f;
    public float movementSmoothTime = 0.08f;

    private WeaponsManager weaponManager;

    //shooting
    private int fireCharge;
    private bool fatShot;
    public bool fireSpecialShot = false;
    private bool waitingForSpecialShot;
    public PlayerDeathTrigger deathTrigger;
    public GameObject grabGraphic;
    
	// Use this for initialization
	void Start () {
        animationControl = GetComponent<PlayerAnimation>();
        weaponManager = GetComponent<WeaponsManager>();
        thisTransform = transform;
        // Touch handling is used in every build run outside the editor, and inside the editor the
        // mouse stands in for it.
        isMobile = (!Application.isEditor);
        // Parenting to the camera makes localPosition camera-relative, and all the grab and clamp
        // arithmetic relies on that.
        thisTransform.parent = gameCamera.transform;
        fireSpecialShot = false;
        canMove = false;
	}

    //Getting in game
    public void Continue()
    {
        // On respawn, ghost mode is switched on and any open special-shot window is cleared before
        // the return sequence hands control back; the sequence turns ghost mode off again at the
        // end.
        collisionControl.ActivateGhost();
        StopCoroutine("WaitForSpecialShot");
        fireSpecialShot = false;
        animationControl.dead = false;
        collisionControl.Continue();
        StartCoroutine(PlayerReturnSequence());
    }
    public void ActivatePlayer()
    {
        StartCoroutine(PlayerInitialSequence());
    }

    public void ReleasePlayer()
    {
        
        // Stops any running tween so it cannot fight the exit move, which slides the ship to
        // deathPos on world x; input and movement are also cut, and the ship is detached from the
        // camera.
        iTween.Stop(gameObject);
        grabbed = false;
        grabGraphic.SetActive(false);
        iTween.MoveTo(gameObject,
                 iTween.Hash("x", deathPos.position.x,
                             "time", 2f, "delay", 0.2f));
        controllable = false;
        canMove = false;
        transform.parent = null;
    }
    private IEnumerator PlayerReturnSequence()
    {
        // After a 1-second pause the ship re-attaches to the camera and tweens back to initAnimPos
        // over 0.5 seconds. Control returns only once that tween has finished, and the idle
        // animation is applied again 1.5 seconds later.
        yield return new WaitForSeconds(1f);
        iTween.Stop(gameObject);
        animationControl.GoIdle();
        thisTransform.parent = gameCamera.transform;
        deathTrigger.triggered = false;
        deathTrigger.gameObject.SetActive(false);
        iTween.MoveTo(gameObject,
                 iTween.Hash("position", initAnimPos.localPosition,
                             "islocal", true,
                             "time", 0.5f));
        yield return new WaitForSeconds(0.5f);
        EnableShooting();
        deathTrigger.triggered = false;
        controllable = true;
        canMove = true;
        canShoot = true;
        grabGraphic.SetActive(true);
        collisionControl.DeactivateGhost();
        yield return new WaitForSeconds(1.5f);
        animationControl.GoIdle();
    }
    private IEnumerator PlayerInitialSequence()
    {
        // The entrance waits 2.5 seconds and then tweens in over 2.5 seconds, but it hands over
        // control after 1.5 seconds, while the tween is still running.
        yield return new WaitForSeconds(2.5f);
        animationControl.GoIdle();
        thisTransform.parent = gameCamera.transform;
        iTween.MoveTo(gameObject,
                 iTween.Hash("position", initAnimPos.localPosition,
                             "islocal", true,
                             "time", 2.5f));
        yield return new WaitForSeconds(1.5f);
        controllable = true;
        canMove = true;
        canShoot = true;

        // The input loop is started only here, so Continue depends on this loop already running.
        StartCoroutine(MovementControl());
    }

    private IEnumerator MovementControl()
    {
        while (true)
        {
            Screen.showCursor = true;
            // Waits until controllable is true, then enters one of two input loops; neither loop
            // ever returns, so the touch-or-mouse choice is made once.
            yield return StartCoroutine(WaitForInput());
            if (isMobile)
            {
                yield return StartCoroutine(MoveByTouch());
            }
            else
            {
                yield return StartCoroutine(KeyboardControl());
            }
        }
    }

    private IEnumerator WaitForInput()
    {
        while(!controllable)
        {
            yield return null;
        }
    }

    private IEnumerator MoveByTouch()
    {
        while(true)
        {
            // Restores camera parenting whenever the ship is controllable but detached, so that
            // local coordinates stay camera-relative.
            if(controllable && (thisTransform.parent != gameCamera.transform))
            {
                thisTransform.parent = gameCamera.transform;
            }
            if(controllable)
            {
                if (Input.touchCount > 0)
                {
                    //for touch use the finger as touch
                    Ray touchRay = gameCamera.gameObject.GetComponent<Camera>().ScreenPointToRay(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 20));
                    // The touch is projected 20 units along the camera ray and then converted into
                    // camera-local space, the same space as the ship's localPosition.
                    Vector3 touchPos = touchRay.GetPoint(20);
                    touchPos = gameCamera.transform.InverseTransformPoint(touchPos);
                    Vector3 rangePos = gameCamera.transform.InverseTransformPoint(grabAreaPoint.position);
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        //Only grap ship if you touch the grabbable area
                        if (Vector3.Distance(rangePos, touchPos) < grabRange)
                        {
                            //calculate distance from middle of player ship to grabbed point
                            distanceFromGrab.x = touchPos.x - thisTransform.localPosition.x;
                            distanceFromGrab.y = touchPos.y - thisTransform.localPosition.y;
                            grabbed = true;
                            // A press inside the grab circle starts the weapon at once if shooting
                            // is allowed, while a press outside it neither grabs nor fires.
                            if (canShoot)
                            {
                                FireWeapon();
                            }
                            grabGraphic.SetActive(false);
                            
                        }
                        //Special shot (after actiating powerbar)
                        if(fireSpecialShot && canShoot)
                        {
                            // This branch is reached only while the 0.3-second window opened by an
                            // earlier press is still open. The window is closed here so that one
                            // double press fires the special gun only once.
                            StopCoroutine("WaitForSpecialShot");
                            fireSpecialShot = false;
                            GetComponent<SpecialPowersManager>().FireActiveGun();
                        }
                        else
                        {
                            // Otherwise this press opens the window, so that the next press within
                            // 0.3 seconds counts as a special shot.
                            StartCoroutine("WaitForSpecialShot");
                        }
                    }
                    //StopFiring
                    if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                    {
                        StopFiring();
                        grabbed = false;
                        grabGraphic.SetActive(true);
                    }

                    //second touch 

                    if (Input.touchCount > 1)
                    {
                        // A second finger going down is also treated as a press for the
                        // special-shot window, so the special gun can be triggered while the first
                        // finger keeps dragging.
                        if(Input.GetTouch(1).phase == TouchPhase.Began)
                        {
                            if(fireSpecialShot && canShoot)
                            {
                                StopCoroutine("WaitForSpecialShot");
                                fireSpecialShot = false;
                                GetComponent<SpecialPowersManager>().FireActiveGun();
                            }
                            else
                            {
                                StartCoroutine("WaitForSpecialShot");
                            }
                        }
                    }


                    if (grabbed)
                    {
                        movementPosition = touchPos;
                    }
                    else
                    {
                        movementPosition = thisTransform.localPosition;
                    }
                }
                else
                {
                    // With no touches at all, only the grab is dropped; StopFiring runs only on an
                    // Ended or Canceled phase.
                    grabbed = false;
                    grabGraphic.SetActive(true);
                }
            }
            yield return null;
        }
    }
    
    private IEnumerator KeyboardControl()
    {
        while(true)
        {
            if (controllable)
            {
                // Mirrors MoveByTouch, with the held Fire1 button in place of the first touch;
                // there is only one press source here, so there is no second-touch case.
                if (Input.GetButton("Fire1"))
                {
                    //for touch use the finger as touch
                    Ray mouseRay = gameCamera.gameObject.GetComponent<Camera>().ScreenPointToRay(new Vector3(Input.mousePosition.x , Input.mousePosition.y, 20));
                    Vector3 mousePos = mouseRay.GetPoint(20);
                    mousePos = gameCamera.transform.InverseTransformPoint(mousePos);
                    Vector3 rangePos = gameCamera.transform.InverseTransformPoint(grabAreaPoint.position);


                    if (Input.GetButtonDown("Fire1"))
                    {
                        //Only grap ship if you touch the grabbable area
                        if (Vector3.Distance(rangePos, mousePos) < grabRange)
                        {
                            //calculate distance from middle of player ship to grabbed point
                            distanceFromGrab.x = mousePos.x - thisTransform.localPosition.x;
                            distanceFromGrab.y = mousePos.y - thisTransform.localPosition.y;
                            grabbed = true;
                            grabGraphic.SetActive(false);
                            if (canShoot)
                            {
                                FireWeapon();
                            }

                        }
                        if (fireSpecialShot && canShoot)
                        {
                            fireSpecialShot = false;
                            StopCoroutine("WaitForSpecialShot");
                            GetComponent<SpecialPowersManager>().FireActiveGun();
                        }
                        else
                        {
                            StartCoroutine("WaitForSpecialShot");
                        }
                    }


                    if (grabbed)
                    {
                        movementPosition = mousePos;
                    }
                    else
                    {
                        movementPosition = thisTransform.localPosition;
                    }

                }
                //StopFiring
                if (Input.GetButtonUp("Fire1"))
                {
                    // The release check sits outside the held-button block because GetButton is
                    // already false on the frame GetButtonUp reports the release.
                    grabbed = false;
                    grabGraphic.SetActive(true);
                    StopFiring();
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Callers that use up the window stop this coroutine and clear the flag themselves; otherwise
    /// it clears itself after 0.3 seconds.
    /// </summary>
    private IEnumerator WaitForSpecialShot()
    {
        fireSpecialShot = true;
        yield return new WaitForSeconds(0.3f);
        fireSpecialShot = false;
    }

    void FixedUpdate()
    {
        if (canMove)
        {
            if(grabbed)
            {


                // For example, a finger at x = 3 that grabbed 0.5 to the right of the ship's
                // origin gives xPos = 2.5. With XLimit 4 the allowed range is -3 to 4, so 2.5 is
                // kept. The left bound is one unit tighter than the right one.
                xPos = movementPosition.x - distanceFromGrab.x;
                yPos = movementPosition.y - distanceFromGrab.y;

                //keeps ship in bounds
                if (xPos <= -(XLimit-1))
                {
                    xPos = -(XLimit-1);
                }
                else if (xPos >= XLimit)
                {
                    xPos = XLimit;
                }
                if (yPos <= -YLimit)
                {
                    yPos = -YLimit;
                }
                else if (yPos >= YLimit)
                {
                    yPos = YLimit;
                }
                // Only x and y change, and z keeps the ship's depth in camera space.
                thisTransform.localPosition = new Vector3(xPos, yPos, thisTransform.localPosition.z);
            }
        }
    }

    private void FireWeapon()
    {
        animationControl.FireAnimation();
        weaponManager.FireActiveWeapon();
    }

    public void StopFiring()
    {
        animationControl.GoIdle();
        weaponManager.StopActiveWeapon(true);
    }

    public void ActivateFatShot()
    {
        fireCharge = 2;
        fatShot = true;
        animationControl.FireAnimation();
    }

    public void DeactivateFatShot()
    {
        fireCharge = 0;
        fatShot = false;
        StartCoroutine("StoppedFiring");
    }

    /// <summary>
    /// Unlike StopFiring, this leaves the animation as it is and passes false to StopActiveWeapon.
    /// New grabs stop firing until EnableShooting is called.
    /// </summary>
    public void DisableShooting()
    {
        weaponManager.StopActiveWeapon(false);
        canShoot = false;
    }

    /// <summary>
    /// If the player is still holding the ship when shooting comes back, firing resumes at once
    /// without a new press.
    /// </summary>
    public void EnableShooting()
    {
        canShoot = true;
        if (grabbed)
        {
            FireWeapon();
        }
        else
        {
            animationControl.GoIdle();
        }
    }

    /// <summary>
    /// Freezes input with no time limit and drops the grab; free restores control and also
    /// re-enables movement.
    /// </summary>
    public void paralyse()
    {
        StopCoroutine("FireSequence");
        StopFiring();
        fireSpecialShot = false;
        grabGraphic.SetActive(false);
        controllable = false;
        grabbed = false;
    }
    public void free()
    {
        controllable = true;
        canMove = true;
    }

    /// <summary>
    /// The timed variant toggles only controllable. The grab flag is kept, so FixedUpdate holds the
    /// ship at its last target until control returns.
    /// </summary>
    public void paralysePlayer(float time)
    {
        StopCoroutine("FireSequence");
        StartCoroutine("StoppedFiring");
        StartCoroutine(TemporaryParalysis(time));
    }

    private IEnumerator TemporaryParalysis(float paralysisTime) 
    {
        controllable = false;
        yield return new WaitForSeconds(paralysisTime);
        controllable = true;
    }

    void OnDrawGizmos()
    {
        if (lookAtTarget != null) {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, lookAtTarget.position);
        }
        // Draws the circle that decides whether a press picks up the ship.
        Gizmos.DrawWireSphere(this.grabAreaPoint.position, this.grabRange);
    }
}
