/*
 * Moves the view to a fixed spot by switching to camera 0 and setting its position and yaw.
 */
using UnityEngine;

public class jumpToRoom : MonoBehaviour
{
    public Vector3 pos;
    public float rot;

    public void toRoom()
    {
        cameraManager cmInst = cameraManager.Instance();
        // Returns quietly when no camera manager instance is found.
        if (!cmInst)
        {
            return;
        }
        cmInst.switchCamera(0);
        cmInst.cameraMovement.SetPosition(pos);
        cmInst.cameraRotation.SetRotation(new Vector2(0, rot));


    }
}
