/*
 * Button that steps the dose by speed on release and changes it continuously while held; a
 * negative speed lowers it.
 */
using UnityEngine;

public class doseUp : controllerButton
{
    private doseManager doseM;

    public float speed = 1;

    void Start()
    {
        doseM = machinePart.GetComponent<doseManager>();
    }

    public override void onClickUp()
    {
        doseM.doseAdd(speed);
    }

    public override void onClickHold()
    {
        doseM.doseHold(speed);
    }
}
