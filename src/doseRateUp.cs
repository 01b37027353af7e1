/*
 * Button that steps the dose rate by speed on release and changes it continuously while held; a
 * negative speed lowers it.
 */
using UnityEngine;

public class doseRateUp : controllerButton
{
    private doseManager doseM;

    public float speed = 1;

    void Start()
    {
        doseM = machinePart.GetComponent<doseManager>();
    }

    public override void onClickUp()
    {
        doseM.doseRateAdd(speed);
    }

    public override void onClickHold()
    {
        doseM.doseRateHold(speed);
    }
}
