/*
 * Shows and positions leg stirrups when the patient lies head first and the leg or foot bed
 * section is hidden; otherwise it hides every object in partsInvolved. When they are shown,
 * updatePositions places the pole parent by the section that remains, aims each pole at a foot
 * plus footOffset and slides its slider back by that distance, and aims and stretches each
 * secondary piece to reach a shoe.
 */
using UnityEngine;

public class stirrups : MonoBehaviour
{

    public Transform leftPole;
    public Transform leftFoot;
    public Transform leftSlider;
    public Transform leftSecondary;
    public Transform leftShoe;
    public Transform rightPole;
    public Transform rightFoot;
    public Transform rightSlider;
    public Transform rightSecondary;
    public Transform rightShoe;

    public Vector3 footOffset;

    public GameObject[] partsInvolved;

    public GameObject legSection;
    public GameObject footSection;

    public float legSectionPos;
    public float footSectionPos;

    public Transform poleParent;

    public topPatient patient;
    public Transform headFirst;

    float pos;
    bool on;

    // Update is called once per frame
    void Update()
    {
        // Stirrups are wanted when either section is inactive; the non-short-circuit | still
        // evaluates both sides.
        if (!footSection.activeSelf | !legSection.activeSelf)
        {
            // Only the head-first parent turns them on; any other parent leaves them off.
            if (patient.parent == headFirst)
            {
                on = true;

            } else
            {
                on = false;
            }
            

        } else
        {
            on = false;
        }

        if (on == false)
        {
            for (int i = 0; i < partsInvolved.Length; i++)
            {
                partsInvolved[i].SetActive(false);
            }
        } else
        {
            updatePositions();
            for (int i = 0; i < partsInvolved.Length; i++)
            {
                partsInvolved[i].SetActive(true);
            }
        }

    }

    void updatePositions()
    {

        if (legSection.activeSelf)
        {
            // With the leg section present (so the foot section is hidden), the poles go at
            // footSectionPos; otherwise at legSectionPos.
            poleParent.localPosition = new Vector3(footSectionPos, 0.0142f, 0);
        } else
        {
            poleParent.localPosition = new Vector3(legSectionPos, 0.0142f, 0);
        }

        // Below 180 each pole follows the foot on its own side. At 180 or above the sides cross:
        // the left foot and shoe drive the right pole and secondary, and the right ones drive the
        // left.
        if (patient.patientRotation < 180)
        {
            Vector3 leftPoleLook = leftFoot.position + footOffset;

            leftPole.LookAt(leftPoleLook);
            float leftDist = Vector3.Distance(leftPoleLook, leftPole.position);
            // LookAt turns the pole's +Z toward the target, and the slider moves along −Z by the
            // same distance; a target 0.4 away puts the slider at z = −0.4.
            leftSlider.localPosition = new Vector3(0, 0, -leftDist);

            leftSecondary.LookAt(leftShoe.position);
            // Z scale equals the world distance to the shoe, so under unscaled parents a piece one
            // unit long along Z reaches the shoe exactly.
            leftSecondary.localScale = new Vector3(1, 1, Vector3.Distance(leftSecondary.position, leftShoe.position));

            Vector3 rightPoleLook = rightFoot.position + footOffset;

            rightPole.LookAt(rightPoleLook);
            // leftDist is reused here for the right pole's distance.
            leftDist = Vector3.Distance(rightPoleLook, rightPole.position);
            rightSlider.localPosition = new Vector3(0, 0, -leftDist);

            rightSecondary.LookAt(rightShoe.position);
            rightSecondary.localScale = new Vector3(1, 1, Vector3.Distance(rightSecondary.position, rightShoe.position));
        } else
        {
            Vector3 leftPoleLook = leftFoot.position + footOffset;

            rightPole.LookAt(leftPoleLook);
            float leftDist = Vector3.Distance(leftPoleLook, rightPole.position);
            rightSlider.localPosition = new Vector3(0, 0, -leftDist);

            rightSecondary.LookAt(leftShoe.position);
            rightSecondary.localScale = new Vector3(1, 1, Vector3.Distance(rightSecondary.position, leftShoe.position));

            Vector3 rightPoleLook = rightFoot.position + footOffset;

            leftPole.LookAt(rightPoleLook);
            leftDist = Vector3.Distance(rightPoleLook, leftPole.position);
            leftSlider.localPosition = new Vector3(0, 0, -leftDist);

            leftSecondary.LookAt(rightShoe.position);
            leftSecondary.localScale = new Vector3(1, 1, Vector3.Distance(leftSecondary.position, rightShoe.position));
        }
    }
}
