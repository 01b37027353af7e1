// Build index 1, the X-ray room: built in code as its absent scene would hold it.
using UnityEngine;

public static partial class Scenes
{
    static void XRayRoom()
    {
        Room r = BuildRoom("xrays", typeof(xrayMenus), typeof(xRayStandard), typeof(xRayAdmin), null, "Camera 2", "Camera 3");
        machineGeneral machine = Build.Add<machineGeneral>("machineGeneral");
        machine.machineParts = new machinePart[0];
        machine.controllers = new controller[0];
        Patient(r, machine, Vector3.zero, new[] { "Standing" });
    }
}
