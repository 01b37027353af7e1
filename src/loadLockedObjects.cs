/*
 * On goldOn, moves the machine parts listed in partsToMove to the gold standard's stored local
 * position, rotation and scale. It then copies the gold surgeon position and the head, leg and
 * foot section flags into cArmSettings.
 */
using UnityEngine;

public class loadLockedObjects : goldMachineParts
{

    public machinePart[] partsToMove;

    public cArmStandard cGold;

    public override void goldOn()
    {
        // Index i is shared by cGold.machinePos, machineRot, machineScale and
        // machine.machineParts, so these arrays must line up by index; the loop runs over
        // machinePos's length.
        for (int i = 0; i < cGold.machinePos.Length; i++)
        {
            for (int j = 0; j < partsToMove.Length; j++)
            {
                if (partsToMove[j] == machine.machineParts[i])
                {
                    machine.machineParts[i].transform.localPosition = cGold.machinePos[i];
                    machine.machineParts[i].transform.localRotation = cGold.machineRot[i];
                    machine.machineParts[i].transform.localScale = cGold.machineScale[i];
                }

            }
        }

        cArmSettings.Instance().surgeonPosition = cGold.surgeonPosition;
        cArmSettings.Instance().legSection = cGold.legSection;
        cArmSettings.Instance().footSection = cGold.footSection;
        cArmSettings.Instance().headSection = cGold.headSection;

    }
}
