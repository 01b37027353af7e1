/*
 * A machineGeneral subclass with two private receiver flags and two private toggle methods.
 */
using UnityEngine;

public class rtMachineGeneral : machineGeneral
{
    bool receiver1;
    bool receiver2;

    void toggleReceiver1()
    {
    }

    void toggleReceiver2()
    {
    }
}
