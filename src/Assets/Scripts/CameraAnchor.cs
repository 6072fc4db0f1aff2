using UnityEngine;

//======================================================================
// CameraAnchor.cs 
//======================================================================
// Notes: Allows objects to be anchored to the camera locked vertical and
// horizontal, at a fixed depth in front of the camera.
//======================================================================

[ExecuteInEditMode]
public class CameraAnchor : MonoBehaviour 
{
    //---------------------------
    // Anchor position reference
    //---------------------------  
    public enum CameraPositions
    {
        Left,//0
        Right,//1
        Top,//2
        Bottom//3
    }
    public CameraPositions camPosition;

    Vector3 pointAtCam = new Vector3(0,0,0);

    void Start()
    {
        SetAnchorPosition();
    }


    // Sets the position of the anchor in the camera space
    void SetAnchorPosition()
    {
        switch (camPosition)
        {
            case CameraPositions.Left:
                pointAtCam = (Camera.main.ScreenToWorldPoint (new Vector3 (0, Camera.main.pixelHeight / 2, 20)));
            break;
            case CameraPositions.Right:
                pointAtCam = (Camera.main.ScreenToWorldPoint (new Vector3 (Camera.main.pixelWidth, Camera.main.pixelHeight / 2, 20)));
            break;
            case CameraPositions.Top:
                pointAtCam = (Camera.main.ScreenToWorldPoint (new Vector3 (Camera.main.pixelWidth / 2, Camera.main.pixelHeight, 20)));
            break;
            case CameraPositions.Bottom:
                pointAtCam = (Camera.main.ScreenToWorldPoint (new Vector3 (Camera.main.pixelWidth / 2, 0, 20)));
            break;
        }

        transform.position = pointAtCam;
    }

    void OnDrawGizmos()
    {
        SetAnchorPosition();
    }
}
