/*
 * Moves the patient to the pose a technical standard records and restores the user's pose on
 * goldOff. goldOn saves the current initial position, the limb rotations and the parent's offset
 * and rotations, then loads the standard's initial position at once. It then starts moveToGold,
 * which waits moveTime before applying the standard's offset and rotations, and one
 * movePartsToGold per limb, which blends each limb toward its stored rotation. GoldOnInstant runs
 * goldOn with moveInstantly set, so both coroutines skip their loops and apply the end values
 * before StartCoroutine returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vector4 = UnityEngine.Vector4;

public class goldPatient : showGold
{
    patient Patient;
    public topPatient parent;

    int initialIndex;
    /// <summary>
    /// Parent offset and rotations captured in goldOn and written back in goldOff.
    /// </summary>
    Vector3 patientOffset;
    Vector3 patientRotation;
    float patientZRotation;

    /// <summary>
    /// initialPos is the patient's position before goldOn; goldInitialPos is the standard's, found
    /// by ID.
    /// </summary>
    patientPosition initialPos;
    patientPosition goldInitialPos;

    public bool moveInstantly;

    List<goldPart> parts;
    IEnumerator patientMove;

    void Awake()
    {
        base.Awake();

        Patient = GetComponent<patient>();

        parts = new List<goldPart>();

        for (int i = 0; i < Patient.limbs.Length; i++)
        {
            parts.Add(new goldPart());
        }

        parent = GetComponentInParent<topPatient>();
    }

    public override void GoldOnInstant()
    {
        base.GoldOnInstant();

        // moveInstantly is restored after goldOn returns; by then both coroutines have finished,
        // since they never yield while it is set.
        bool temp = moveInstantly;

        moveInstantly = true;

        goldOn();

        moveInstantly = temp;
    }

    public override void goldOn()
    {
        elapsedTime = 0;

        initialPos = gold.patientControl.initialPos;

        // Picks the position whose ID equals the stored initialIndex; with several matches the
        // last wins, and with none goldInitialPos keeps its earlier value.
        foreach (patientPosition pos in gold.patientControl.initialPositions)
        {
            if (pos.ID == gold.initialIndex)
                goldInitialPos = pos;
        }

        // The user's limb rotations are read before the standard's position is loaded below.
        for (int i = 0; i < gold.bodyPartRot.Length; i++)
        {
            bodyPart part = Patient.limbs[i].GetComponent<bodyPart>();
            parts[i].userRot = part.eulerRotation;
            parts[i].userZRot = part.zRotation;
        }


        patientOffset = parent.patientOffset;
        patientRotation = parent.rotation;
        patientZRotation = parent.patientRotation;

        gold.patientControl.loadPositionInstant(goldInitialPos);

        StartCoroutine(patientMove = moveToGold());

        for (int i = 0; i < gold.bodyPartRot.Length; i++)
        {
            bodyPart part = Patient.limbs[i].GetComponent<bodyPart>();

            // Each Vector4 packs a limb's Euler x, y and z with its zRotation in w, the layout
            // technicalStandard.fillSaveData writes.
            parts[i].goldRot = new Vector3(gold.bodyPartRot[i].x, gold.bodyPartRot[i].y, gold.bodyPartRot[i].z);
            parts[i].goldZRot = gold.bodyPartRot[i].w;

            StartCoroutine("movePartsToGold", i);
        }
    }

    /// <summary>
    /// Stops the moves still running, so they do not carry the patient on to the standard after
    /// the restore.
    /// </summary>
    public override void goldOff()
    {
        if (patientMove != null) StopCoroutine(patientMove);
        StopCoroutine("movePartsToGold");
        gold.patientControl.loadPositionInstant(initialPos);

        parent.patientOffset = patientOffset;
        parent.rotation = patientRotation;
        parent.patientRotation = patientZRotation;

        for (int i = 0; i < gold.bodyPartRot.Length; i++)
        {
            bodyPart part = Patient.limbs[i].GetComponent<bodyPart>();
            part.tempTransform.localRotation = Quaternion.Euler(parts[i].userRot);
            part.zRotation = parts[i].userZRot;
        }
    }

    IEnumerator moveToGold()
    {
        // Restarts the shared timer, so the wait lasts one full moveTime from this call.
        elapsedTime = 0;

        if (!moveInstantly)
        {
            while (elapsedTime < moveTime)
            {
                float currElapsedTime = elapsedTime / moveTime;

                if (moveInstantly)
                    currElapsedTime = 1;

                yield return null;
            }
        }

        parent.patientOffset = gold.patientOffset;
        // Passing the angles through a Quaternion normalizes them; for example, -90 comes back as
        // 270.
        parent.rotation = Quaternion.Euler(gold.patientRotation).eulerAngles;
        parent.patientRotation = gold.patientZRotation;

        // Applies the new parent values at once instead of waiting for the parent's next Update.
        parent.Update();
    }

    IEnumerator movePartsToGold(int i)
    {
        elapsedTime = 0;

        bodyPart part = Patient.limbs[i].GetComponent<bodyPart>();

        if (!moveInstantly)
        {

            while (elapsedTime < moveTime)
            {

                float currElapsedTime = elapsedTime / moveTime;

                if (moveInstantly)
                    currElapsedTime = 1;

                // Blends between the captured user rotation and the standard's by elapsedTime /
                // moveTime; the flag check above makes a switch to instant mode mid-move jump to
                // the end.
                part.tempTransform.localRotation = Quaternion.Lerp(Quaternion.Euler(parts[i].userRot), Quaternion.Euler(parts[i].goldRot), currElapsedTime);
                part.zRotation = Mathf.Lerp(parts[i].userZRot, parts[i].goldZRot, currElapsedTime);

                yield return null;
            }
        }

        part.tempTransform.localRotation = Quaternion.Euler(parts[i].goldRot);
        part.zRotation = parts[i].goldZRot;
        // Flags the part with forceupdate and calls its Update directly, rather than waiting for
        // the next frame.
        part.forceupdate = true;
        part.Update();
    }

    class goldPart
    {
        public Vector3 userRot;
        public float userZRot;

        public Vector3 goldRot;
        public float goldZRot;
    }
}
