/*
 * Drives the game camera along world x in a coroutine loop. The loop eases the speed toward a
 * target and widens the field of view as speed rises above a base speed. Speed and FOV changes
 * arrive through small delayed coroutines that only set the targets the loop eases toward.
 * ActivateGameCamera starts the loop and plays a short intro burst. Reset moves the camera back
 * beside the transition tunnel after adding the distance covered to GameController.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour
{
    public GameController gameController;

    private GameSettings gameSettings;

    private Vector3 initPosition;

    private Vector3 resetPosition;

    public TransitionTunnel tunnel;

    private Transform thisTransform;

    public float baseSpeed;

    public float currentSpeed;

    private float newSpeed;

    private float speedChangeVelocity;

    private float speedChangeSmoothTime = .3f;

    private bool autoFOV;

    private float fovChangeVelocity;

    public float basefovSmoothTime = .5f;

    [HideInInspector]
    public float currentFOV = 30;

    private float newFOV = 30;

    private float fovChangeSmoothTime = .3f;

    public float gameZPosition;

    private float helperLength = 100000;

    void Start()
    {
        gameSettings = GameObject.FindWithTag("GameSettings").GetComponent<GameSettings>();
        thisTransform = transform;
        initPosition = new Vector3(0, 0, 0);
        // When the menu was not opened, the position reset waits 0.1 seconds in a coroutine
        // instead of happening here.
        if (!gameSettings.menuOpened)
        {
            StartCoroutine("LoadObjectsStart");
        }
        else
        {
            thisTransform.position = new Vector3(0, 0f, 0);
        }

    }

    IEnumerator LoadObjectsStart()
    {
        yield return new WaitForSeconds(0.1f);
        thisTransform.position = new Vector3(0, 0f, 0);
    }

    public void ActivateGameCamera ( float _baseSpeed )
    {
        Debug.Log ( "ACTIVATE CAMERA AT: " + _baseSpeed );
        // Each call starts another CameraUpdate loop, and every running loop moves the camera each
        // frame, so this should run once per activation.
        StartCoroutine ( "CameraUpdate" );
        autoFOV = true;
        baseSpeed = _baseSpeed;
        StartCoroutine(StartActivation());
    }

    IEnumerator StartActivation()
    {
        // With a baseSpeed of 5, the target becomes 20 from 0.2 s, 40 from 1.1 s and 5 again from
        // 2.3 s. SetAnchorPosition is then broadcast to this object and its children at 3.3 s.
        iTween.ShakeRotation(gameObject, iTween.Hash("amount", new Vector3(.5f, .5f, .5f), "time", 6f, "delay", .1f));

        SetCameraSpeed ( baseSpeed * 4, .3f, .2f );

        yield return new WaitForSeconds(1.1f);

        SetCameraSpeed(baseSpeed * 8, .4f);

        yield return new WaitForSeconds(1.2f);

        SetCameraSpeed(baseSpeed, .4f);

        yield return new WaitForSeconds(1f);

        gameObject.BroadcastMessage ( "SetAnchorPosition", SendMessageOptions.DontRequireReceiver );

    }

    void Reset()
    {

        gameController.IncreaseDistanceBase(thisTransform.position.x);
        // The camera keeps its x offset from the tunnel. A camera at 500 and a tunnel at 480 give
        // an offset of 20, so if the tunnel moves to 0 the camera lands at 20.
        float distHelper = thisTransform.position.x - tunnel.transform.position.x;
        tunnel.SwitchPos ( false );
        resetPosition = new Vector3 ( tunnel.transform.position.x + distHelper, initPosition.y, initPosition.z );
        thisTransform.position  = resetPosition;
    }

    IEnumerator CameraUpdate()
    {

       while ( true )
       {
           // A 0.001 s wait resumes about once per frame. Movement is scaled by Time.deltaTime, so
           // speed stays in units per second.
           yield return new WaitForSeconds(0.001f);

           if (newSpeed != currentSpeed)
           {
               currentSpeed = Mathf.SmoothDamp(currentSpeed, newSpeed, ref speedChangeVelocity, speedChangeSmoothTime);
           }

            thisTransform.position += Vector3.right * (currentSpeed * Time.deltaTime);

            if (autoFOV)
            {
                // Each unit above base speed adds 52 degrees. Base 5 and current 5.1 give 35.2,
                // from about 5.19 upward the value clamps at 40, and at or below base it stays at
                // 30.
                currentFOV = 30 + ((currentSpeed - baseSpeed) * 52f);
                currentFOV = Mathf.Clamp(currentFOV, 30, 40);
            }
            else
            {
                // newFOV, set through SetCamFOV, takes effect only when autoFOV is off.
                currentFOV = newFOV;
            }
            camera.fieldOfView = Mathf.SmoothDamp(camera.fieldOfView, currentFOV, ref fovChangeVelocity, fovChangeSmoothTime);
       }

    }

    public void SetCameraSpeed(float targetSpeed, float changeTime, float changeDelay = 0, bool definitive = false )
    {
        // definitive also moves baseSpeed at once, shifting the FOV baseline before the speed
        // target itself changes.
        if (definitive)
        {
            baseSpeed = targetSpeed;
        }
        StartCoroutine ( ChangeCameraSpeed ( targetSpeed, changeTime, changeDelay ) );
    }

    public void ResetCameraSpeed()
    {
        SetCameraSpeed(baseSpeed, 1f, 0, true);
    }

    /// <summary>
    /// This coroutine only changes the targets, and CameraUpdate does the easing. When delays
    /// overlap, the last coroutine to finish wins.
    /// </summary>
    IEnumerator ChangeCameraSpeed ( float _newSpeed, float smooth, float delay = 0 )
    {
        yield return new WaitForSeconds(delay);
        speedChangeSmoothTime = smooth;
        newSpeed = _newSpeed;
    }

    public void SetCamFOV(float targetFOV, float changeTime, float changeDelay = 0)
    {
        StartCoroutine(ChangeCameraFOV(targetFOV, changeTime, changeDelay));
    }

    IEnumerator ChangeCameraFOV(float targetFOV, float changeTime, float changeDelay)
    {
        yield return new WaitForSeconds(changeDelay);
        fovChangeSmoothTime = changeTime;
        newFOV = targetFOV;
    }

    /// <summary>
    /// Draws editor guides at depth gameZPosition: the screen's left and right edges, plus lines
    /// from the two left corners running along x to helperLength.
    /// </summary>
    void OnDrawGizmos()
    {
        Camera GCamera = gameObject.GetComponent<Camera>();
        Vector3 topLeftP = GCamera.ScreenToWorldPoint(new Vector3(0, 0, gameZPosition));
        Vector3 topRightP = GCamera.ScreenToWorldPoint(new Vector3(0, GCamera.pixelHeight, gameZPosition));
        Vector3 bottomLeftP = GCamera.ScreenToWorldPoint(new Vector3(GCamera.pixelWidth, 0, gameZPosition));
        Vector3 bottomRightP = GCamera.ScreenToWorldPoint(new Vector3(GCamera.pixelWidth, GCamera.pixelHeight, gameZPosition));
        Vector3 topRightHelperP = new Vector3(helperLength, topRightP.y, topRightP.z);
        Vector3 topLeftHelperP = new Vector3(helperLength, topLeftP.y, topRightP.z);
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(topLeftP, topRightP);
        Gizmos.DrawLine(bottomLeftP, bottomRightP);
        Gizmos.DrawLine(topRightP, topRightHelperP);
        Gizmos.DrawLine(topLeftP, topLeftHelperP);
    }
}
