/*
 * Serializable record pairing a string identifier with an Euler rotation and a separate Z
 * rotation.
 */
using UnityEngine;


[System.Serializable]
public class motionSaveClass
{
    public string identifier;

    public Vector3 eulerRotation = Vector3.zero;
    public float zRotation = 0;
}
