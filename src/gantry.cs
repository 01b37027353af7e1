/*
 * A gantry is a machinePart with no behaviour of its own.
 */
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;

public class gantry : machinePart
{
	
}
