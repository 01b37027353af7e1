/*
 * A serializable record that pairs a named joint's pivot and end transforms with visibility flags.
 */
using System;
using UnityEngine;
namespace Quavoro.Patient{
[System.Serializable]
public class QuavoroJoint
{
    public string jointName;
    public Transform pivot;
    public Transform end;
    public bool pivotVisible;
    public bool endVisible;
}
}
