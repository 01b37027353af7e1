/*
 * On Awake, gives the patient a default reset position at its current location if none is
 * assigned. It then walks the transforms under baseJoint and records each parent-child pair of
 * plain transforms as a QuavoroJoint in allJoints.
 */
using System.Collections.Generic;
using Quavoro.Patient;
using UnityEngine;

public class patient : MonoBehaviour
{
    public string name;
    public float height = 1700f;
    public GameObject[] limbs;
    public Transform baseJoint; //the first joint of the patient
    [HideInInspector] public List<QuavoroJoint> allJoints;

    public patientPosition resetPos;

    void Awake()
    {
        CreateResetePosition();
        GetAllJoints();
    }

	void CreateResetePosition()
    {
        // A reset position assigned in the inspector is kept unchanged.
        if (resetPos != null) return;

        resetPos = gameObject.AddComponent<patientPosition>();
        resetPos.parent = null;
        resetPos.position = transform.position;
        resetPos.zRot = 0;
        resetPos.freeReceiverPosition = Vector3.zero;
        resetPos.stool = false;
        resetPos.bodyParts = new List<motionSaveClass>();
	}

    void GetAllJoints()
    {
        // GetComponentsInChildren includes baseJoint itself, so baseJoint can be the pivot of the
        // first joints.
        Transform[] childTransforms = baseJoint.GetComponentsInChildren<Transform>();
        foreach (Transform childTransform in childTransforms)
        {
            if (validjoint(childTransform))
            {
                // A pivot with several valid children gets one entry per child, named with a
                // counter suffix from the second entry on, for example Hip, Hip1, Hip2.
                int increment = 0;
                foreach (Transform subTransform in childTransform)
                {
                    if (validjoint(subTransform))
                    {
                        QuavoroJoint quavoroJoint = new QuavoroJoint();
                        quavoroJoint.jointName = childTransform.gameObject.name + (increment > 0 ? increment.ToString() : "");
                        quavoroJoint.pivot = childTransform;
                        quavoroJoint.end = subTransform;
                        allJoints.Add(quavoroJoint);
                        increment++;
                    }
                }
            }
        }

    }

    /// <summary>
    /// A transform carrying an Animator, MeshRenderer, bodyPart or Collider is treated as geometry
    /// or a controller rather than a bare joint.
    /// </summary>
    bool validjoint(Transform t)
    {
        if (t.GetComponent<Animator>()) return false;
        if (t.GetComponent<MeshRenderer>()) return false;
        if (t.GetComponent<bodyPart>()) return false;
        if (t.GetComponent<Collider>()) return false;
        return true;
    }
}
