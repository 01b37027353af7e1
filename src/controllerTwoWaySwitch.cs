/*
 * A switch that tilts to one of three positions as it is dragged vertically. Past a small dead
 * zone, it drives the linked machine part forward or backward at moveSpeed and rotateSpeed on each
 * drag callback. Releasing restores the saved rotation only. Because its handlers replace the base
 * ones, there is no tint, offset or message.
 */
using UnityEngine;
// temp test controller script
public class controllerTwoWaySwitch : controllerButton
{
    public Vector3 rotationAxis;
    public float rotationMulti = 1;

    public float minDistDrag = 0.01f;

    private float rotationAmount;
    private float clickPos;

    public override void OnMouseDown()
    {
        clickPos = Input.mousePosition.y / Screen.height;
    }

    public override void OnMouseDrag()
    {
        onClickHold();
        rotationAmount = (Input.mousePosition.y / Screen.height) - clickPos;
        // The result is snapped to -1, 0 or +1. For example, with minDistDrag 0.01, dragging up 2%
        // of the screen height gives +1, while 0.5% stays 0.
        if (rotationAmount > minDistDrag)
        {
            rotationAmount = 1;
        } else if (rotationAmount < -minDistDrag)
        {
            rotationAmount = -1;
        } else
        {
            rotationAmount = 0;
        }

        // The tilt is rotationMulti degrees about rotationAxis, with its sign taken from the drag
        // direction.
        Vector3 newRot = (rotationMulti * rotationAxis) * (rotationAmount);
        transform.localRotation = Quaternion.Euler(newRot);

        if (machinePartScript != null)
        {
            machinePartScript.moveX(moveSpeed.x * rotationAmount);
            machinePartScript.moveY(moveSpeed.y * rotationAmount);
            machinePartScript.moveZ(moveSpeed.z * rotationAmount);
            machinePartScript.rotateX(rotateSpeed.x * rotationAmount);
            machinePartScript.rotateY(rotateSpeed.y * rotationAmount);
            machinePartScript.rotateZ(rotateSpeed.z * rotationAmount);
        }
    }

    public override void OnMouseUp()
    {
        transform.localRotation = originalRotation;
    }
}
