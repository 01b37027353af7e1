/*
 * Holds a technical standard: the patient's initial position ID, the patient parent's offset and
 * rotations, one rotation per limb and the local transform of every machine part, which it writes
 * and reads with ES2. save first copies every value from the live scene, then stores each one
 * under its own tag in the file named by standardsManager.standardFile. LoadData reads the same
 * tags back from that file. Array order follows patientControl.currentPatient.limbs and
 * machine.machineParts, which goldPatient and goldMachineParts rely on when they index the arrays.
 */
using UnityEngine;
using Vector4 = UnityEngine.Vector4;
using Quaternion = UnityEngine.Quaternion;
using Debug = UnityEngine.Debug;
using Quavoro.Score;

public class technicalStandard : MonoBehaviour
{
    public patientControl patientControl;
    public machineGeneral machine;

    public int initialIndex;

    public Vector3 patientOffset;
    public Vector3 patientRotation;
    public float patientZRotation;

    public Vector4[] bodyPartRot;

    public Vector3[] machinePos;
    public Quaternion[] machineRot;
    public Vector3[] machineScale;

    [HideInInspector]
    public string file;

    private static technicalStandard _ts;

    /// <summary>
    /// Unity's ! test is also true for a destroyed object, so a destroyed cached instance is
    /// searched for again.
    /// </summary>
    public static technicalStandard Instance
    {
        get
        {
            // If _ts is null, search for another
            // technicalStandard object.
            if (!_ts)
                _ts = FindObjectOfType<technicalStandard>();

            // Return the _ts object.
            return _ts;
        }
    }

    public virtual void save()
    {
        fillSaveData();
        file = standardsManager.standardFile;
		// Tags and types here must match LoadData exactly, since each value is read back by the
		// same tag.
		ES2.Save(initialIndex, file + "?tag=initialIndex");
        ES2.Save(patientOffset, file + "?tag=patientOffset");
        ES2.Save(patientRotation, file + "?tag=patientRotation");
        ES2.Save(patientZRotation, file + "?tag=patientZRotation");
        ES2.Save(bodyPartRot, file + "?tag=bodyPartRot");
        ES2.Save(machinePos, file + "?tag=machinePos");
        ES2.Save(machineRot, file + "?tag=machineRot");
        ES2.Save(machineScale, file + "?tag=machineScale");
    }

    /// <summary>
    /// After loading, tells the score instance, when one exists, to read the standard.
    /// </summary>
    public void load()
    {
        LoadData();
        if (QuavoroScore.Instance)
        {
            QuavoroScore.Instance.GetStandard();
        }
    }

    /// <summary>
    /// Virtual so a subclass can read more; it reads whatever file standardFile names at the time
    /// of the call.
    /// </summary>
    protected virtual void LoadData()
    {
        file = standardsManager.standardFile;
		initialIndex = ES2.Load<int>(file + "?tag=initialIndex");
		patientOffset = ES2.Load<Vector3>(file + "?tag=patientOffset");
        patientRotation = ES2.Load<Vector3>(file + "?tag=patientRotation");
        patientZRotation = ES2.Load<float>(file + "?tag=patientZRotation");
        bodyPartRot = ES2.LoadArray<Vector4>(file + "?tag=bodyPartRot");
        machinePos = ES2.LoadArray<Vector3>(file + "?tag=machinePos");
        machineRot = ES2.LoadArray<Quaternion>(file + "?tag=machineRot");
        machineScale = ES2.LoadArray<Vector3>(file + "?tag=machineScale");
    }

    void fillSaveData()
    {
        // Only the ID of the initial position is stored; goldPatient looks the position up again
        // by this ID.
        initialIndex = patientControl.initialPos.ID;

        patientOffset = patientControl.patientParent.patientOffset;
        patientRotation = patientControl.patientParent.rotation;
        patientZRotation = patientControl.patientParent.patientRotation;

        bodyPartRot = new Vector4[patientControl.currentPatient.limbs.Length];

        for (int i = 0; i < patientControl.currentPatient.limbs.Length; i++)
        {
            // w carries the limb's zRotation alongside its Euler x, y and z.
            bodyPartRot[i] = new Vector4(patientControl.currentPatient.limbs[i].GetComponent<bodyPart>().eulerRotation.x,
                patientControl.currentPatient.limbs[i].GetComponent<bodyPart>().eulerRotation.y,
                patientControl.currentPatient.limbs[i].GetComponent<bodyPart>().eulerRotation.z,
                patientControl.currentPatient.limbs[i].GetComponent<bodyPart>().zRotation);
        }

        // The arrays are rebuilt at the current part count, so a saved standard matches the
        // machine it was saved from.
        int machinePartsLength = machine.machineParts.Length;

        machinePos = new Vector3[machinePartsLength];
        machineRot = new Quaternion[machinePartsLength];
        machineScale = new Vector3[machinePartsLength];

        for (int i = 0; i < machinePartsLength; i++)
        {
            machinePos[i] = machine.machineParts[i].transform.localPosition;
            machineRot[i] = machine.machineParts[i].transform.localRotation;
            machineScale[i] = machine.machineParts[i].transform.localScale;
        }
    }
}
