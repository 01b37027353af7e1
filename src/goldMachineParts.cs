/*
 * Poses the machine parts as the loaded technical standard records them, then puts back the user's
 * poses afterwards. Awake creates one machinePosition per machine part. goldOn and GoldOnInstant
 * copy the standard's pose and the part's current pose into it, then either snap each part or
 * start one moveToGold coroutine per part. goldOff stops those coroutines and restores the copied
 * poses. The loops run to gold.machinePos.Length and use it to index machineParts and
 * machinePositions, so the standard must not hold more entries than the machine has parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class goldMachineParts : showGold
{
    List<machinePosition> machinePositions;

    public machineGeneral machine;

    private void Awake()
    {
        base.Awake();

        // A machineGeneral on the same object takes precedence; otherwise the inspector-assigned
        // machine is kept.
        if (GetComponent<machineGeneral>() != null)
        {
            machine = GetComponent<machineGeneral>();
        }

        machinePositions = new List<machinePosition>();


        for (int i = 0; i < machine.machineParts.Length; i++)
        {
            machinePositions.Add(new machinePosition());
        }
    }

    public override void GoldOnInstant()
    {

        for (int i = 0; i < gold.machinePos.Length; i++)
        {
            machinePositions[i].goldPos = gold.machinePos[i];
            machinePositions[i].goldRot = gold.machineRot[i];
            machinePositions[i].goldScale = gold.machineScale[i];

            machinePositions[i].userPos = machine.machineParts[i].transform.localPosition;
            machinePositions[i].userRot = machine.machineParts[i].transform.localRotation;
            machinePositions[i].userScale = machine.machineParts[i].transform.localScale;

            machine.machineParts[i].transform.localPosition = machinePositions[i].goldPos;
            machine.machineParts[i].transform.localRotation = machinePositions[i].goldRot;
            machine.machineParts[i].transform.localScale = machinePositions[i].goldScale;
        }
    }

    public override void goldOn()
    {
        // This override zeroes the shared static timer but does not start goldTimer, so the moves
        // advance only as far as some showGold's goldTimer advances that timer.
        elapsedTime = 0;

        for (int i = 0; i < gold.machinePos.Length; i++)
        {
            machinePositions[i].goldPos = gold.machinePos[i];
            machinePositions[i].goldRot = gold.machineRot[i];
            machinePositions[i].goldScale = gold.machineScale[i];

            machinePositions[i].userPos = machine.machineParts[i].transform.localPosition;
            machinePositions[i].userRot = machine.machineParts[i].transform.localRotation;
            machinePositions[i].userScale = machine.machineParts[i].transform.localScale;

            StartCoroutine("moveToGold", i);
        }
    }

    /// <summary>
    /// Stops the moves still running, then restores only parts covered by the saved arrays, using
    /// poses stored by the last goldOn or GoldOnInstant.
    /// </summary>
    public override void goldOff()
    {
        StopCoroutine("moveToGold");
        for (int i = 0; i < gold.machinePos.Length; i++)
        {
            machine.machineParts[i].transform.localPosition = machinePositions[i].userPos;
            machine.machineParts[i].transform.localRotation = machinePositions[i].userRot;
            machine.machineParts[i].transform.localScale = machinePositions[i].userScale;
        }
    }

    IEnumerator moveToGold(int i)
    {
        // t = elapsedTime / moveTime; with moveTime 0.5 and 0.25 s elapsed, each part sits halfway
        // between its user and gold pose.
        while (elapsedTime < moveTime)
        {

            machine.machineParts[i].transform.localPosition = Vector3.Lerp(machinePositions[i].userPos, machinePositions[i].goldPos, elapsedTime / moveTime);
            machine.machineParts[i].transform.localRotation = Quaternion.Lerp(machinePositions[i].userRot, machinePositions[i].goldRot, elapsedTime / moveTime);
            machine.machineParts[i].transform.localScale = Vector3.Lerp(machinePositions[i].userScale, machinePositions[i].goldScale, elapsedTime / moveTime);

            yield return null;
        }

        // The loop exits before t reaches 1, so the exact gold pose is set at the end.
        machine.machineParts[i].transform.localPosition = machinePositions[i].goldPos;
        machine.machineParts[i].transform.localRotation = machinePositions[i].goldRot;
        machine.machineParts[i].transform.localScale = machinePositions[i].goldScale;
    }

    /// <summary>
    /// Per-part record holding the standard's target pose and the user's pose to restore.
    /// </summary>
    class machinePosition
    {
        public Vector3 goldPos;
        public Quaternion goldRot;
        public Vector3 goldScale;

        public Vector3 userPos;
        public Quaternion userRot;
        public Vector3 userScale;
    }
}
