/*
 * A dial turned by dragging vertically. The rotation is clamped to minRot..maxRot, and outValue is
 * derived from it through valueOperators.setRange. Every LateUpdate rotates the dial from
 * outValue, so writing outValue from elsewhere also turns the dial. Its handlers replace the base
 * ones, so there is no tint, offset, message or machine-part movement.
 */
using UnityEngine;
// temp test controller script

public class controllerDial : controllerButton
{
    public Vector3 rotationAxis;
    public float rotationMulti = 1f;
    public float minRot;
    public float maxRot = 180;
    public float outMin;
    public float outMax = 1;
    public float outValue;

    private Vector3 startRot;
    public float rotationAmount;
    private float clickPos;
    private float prevRot;


    // Use this for initialization
    void Start()
    {
        updateDialRot();
        startRot = transform.localRotation.eulerAngles;
        rotationAmount = 0;
        prevRot = 0;
    }

    void LateUpdate()
    {
        updateDialRot();
    }

    void updateDialRot()
    {
        float outVal = valueOperators.setRange(outValue, minRot, maxRot, outMin, outMax);
        rotationAmount = outVal;
        transform.localRotation = Quaternion.Euler(rotationAmount * rotationAxis);
    }

    public override void OnMouseDown()
    {
        clickPos = Input.mousePosition.y / Screen.height;
        prevRot = rotationAmount;
    }

    public override void OnMouseDrag()
    {
        onClickHold();
        // Drag distance is a fraction of screen height. For example, with rotationMulti 180 and
        // prevRot 0, dragging up half the screen gives 90, within the default 0..180 clamp.
        rotationAmount = Mathf.Clamp(((((Input.mousePosition.y / Screen.height) - clickPos) * rotationMulti) + prevRot), minRot, maxRot);

        Vector3 newRot = rotationAmount * rotationAxis;
        // LateUpdate runs after this in the same frame and sets the rotation again from outValue
        // alone.
        newRot += startRot;
        transform.localRotation = Quaternion.Euler(newRot);

        outValue = valueOperators.setRange(rotationAmount, outMin, outMax, minRot, maxRot);
    }
}
