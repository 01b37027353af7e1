/*
 * A wheel turned by dragging horizontally. Its output is proportional and reaches full strength
 * once the drag covers maxDistDrag of the screen width. The same -1..1 value sets the tilt angle
 * and scales the machine part's movement on each drag callback. Release restores only the saved
 * rotation.
 */
using UnityEngine;
// temp test controller script
public class controllerWheel : controllerButton
{
    public Vector3 rotationAxis;
    public float rotationMulti = 1f;
    public float maxDistDrag = 0.03f;

    private float rotationAmount;
    private float clickPos;

    public override void OnMouseDown()
    {
        clickPos = Input.mousePosition.x / Screen.width;
    }

    public override void OnMouseDrag()
    {
        onClickHold();
        rotationAmount = (Input.mousePosition.x / Screen.width) - clickPos;
        // For example, with maxDistDrag 0.03, a drag of 0.015 of the screen width gives 0.5, and
        // anything beyond 0.03 clamps to 1.
        rotationAmount = Mathf.Clamp((rotationAmount * (1/maxDistDrag)), -1, 1);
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
