/*
 * Animates one of a linked pair of folding receivers through open and fold sequences, one step per
 * frame, and lets the user slide its parts while it is open. Awake caches the slider's rest x and
 * the receiver body's rest position on its side axis (y when sideR, z otherwise). Reset, the fold
 * sequence and the side slides all use these as targets. openReceiver and closeReceiver set the
 * opening or closing flag and the stage, and Update advances that sequence until it ends and sets
 * opened. Both methods start a sequence only while neither this receiver nor otherReceiver is in
 * the middle of one, and the fold angle depends on whether otherReceiver is open.
 */
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;

public class receiver : machinePart
{
    /// <summary>
    /// Local x at which receiverMain counts as folded; the fold sequence drives the body here, and
    /// slideIn starts a fold once the body reaches it.
    /// </summary>
    public float foldedReceiverPos = 0.4f;

    public Transform slider;
    public Transform receiverMain;
    /// <summary>
    /// Slider's local x as read in Awake; closing and slideIn retract the slider to this rest
    /// position.
    /// </summary>
    private float foldedSliderPos;

    public bool opened;
    private bool opening;
    private bool closing;
    /// <summary>
    /// Step within the current sequence: opening uses 0 and 1, closing uses 0 to 2, so the same
    /// number means a different step depending on which flag is set.
    /// </summary>
    private int stage;

    public bool sideR;

    public float foldedRot;
    public float foldedRotSecondary;
    /// <summary>
    /// Angle the fold sequence ends at; closeReceiver sets it from otherReceiver's state, and
    /// openReceiver compares it with foldedRotSecondary.
    /// </summary>
    private float rotToFold;

    private float sideSliceStopPos;
    /// <summary>
    /// Half-width of the band around sideSliceStopPos that counts as centred while folding.
    /// </summary>
    private float sideSlideThreshold = .0005f;

    public receiver otherReceiver;

    /// <summary>
    /// Runs before Start, so the rest positions are cached before reset moves the parts into the
    /// folded pose.
    /// </summary>
    void Awake()
    {
        foldedSliderPos = slider.localPosition.x;

        if (sideR)
            sideSliceStopPos = receiverMain.localPosition.y;
        else
            sideSliceStopPos = receiverMain.localPosition.z;

        if (sideR)
            rotToFold = foldedRotSecondary;
        else
            rotToFold = foldedRot;

    }

    public override void Start()
    {
        base.Start();

        opened = true;
        stage = 0;
      
        // Reset puts the parts in the folded pose and clears the flags, leaving opened false; the
        // pose recorded below as each part's initial pose is that folded pose.
        reset();

        this.initialPos = this.transform.localPosition;
        this.initialRot = this.transform.localRotation;
        this.initialScale = this.transform.localScale;

        // The slider and the body must each carry a machinePart component.
        machinePart sliderPart = slider.GetComponent<machinePart>();
        sliderPart.initialPos = slider.localPosition;
        sliderPart.initialRot = slider.localRotation;
        sliderPart.initialScale = slider.localScale;

        machinePart receiverMainPart = receiverMain.GetComponent<machinePart>();
        receiverMainPart.initialPos = receiverMain.localPosition;
        receiverMainPart.initialRot = receiverMain.localRotation;
        receiverMainPart.initialScale = receiverMain.localScale;
    }

    public override void Update()
    {
        base.Update();

        // Only the receiver with sideR set responds to the up-arrow key.
        if (Input.GetKeyUp(KeyCode.UpArrow) & sideR)
        {
            receiverToggle();
        }

        if (opening)
        {
            // Opening step 0: rotates out one step per frame while limitRotation reports the
            // side-axis angle as less than 0.
            if (stage == 0)
            {
                bool Rotating = false;

                if (sideR)
                {
                    if (limitRotation.isRotLess(this.transform.localRotation.eulerAngles.y, 0))
                    {
                        Rotating = true;
                    }
                }
                else
                {
                    if (limitRotation.isRotLess(this.transform.localRotation.eulerAngles.z, 0))
                    {
                        Rotating = true;
                    }
                }

                if (Rotating)
                {
                    partToMove = this.transform;
                    if (sideR)
                        rotateY(1);
                    else
                        rotateZ(1);
                }
                else
                {
                    stage = 1;
                }
            }

            // Not else-if, so the frame that ends the rotation also starts step 1, which moves
            // receiverMain's x down to 0 and then marks the receiver opened.
            if(stage == 1)
            {
                if (receiverMain.localPosition.x > 0)
                {
                    partToMove = receiverMain;
                    moveX(-1);
                }
                else
                {
                    closing = false;
                    opening = false;
                    opened = true;
                }
            }
        }

        if (closing)
        {
            // Closing step 0: retracts the slider to its rest x before the body moves.
            if (stage == 0)
            {
                if (slider.localPosition.x < foldedSliderPos)
                {
                    partToMove = slider;
                    moveX(1);
                }
                else
                    stage = 1;
            }
            else if (stage == 1)
            {
                float tempSliserPos;
                if (sideR)
                    tempSliserPos = receiverMain.localPosition.y;
                else
                    tempSliserPos = receiverMain.localPosition.z;

                // Keeps moving while x is short of foldedReceiverPos or the side position is
                // outside sideSliceStopPos ± sideSlideThreshold; x and the side axis can both step
                // in one frame. With a stop of 0.1, the body moves until it lies between 0.0995
                // and 0.1005.
                if (receiverMain.localPosition.x < foldedReceiverPos | tempSliserPos > (sideSliceStopPos + sideSlideThreshold) | tempSliserPos < (sideSliceStopPos - sideSlideThreshold))
                {
                    partToMove = receiverMain;
                    if (receiverMain.localPosition.x < foldedReceiverPos)
                        moveX(1);

                    if(tempSliserPos > (sideSliceStopPos + sideSlideThreshold))
                    {
                        if (sideR)
                            moveY(-1);
                        else
                            moveZ(-1);
                    }
                    else if (tempSliserPos < (sideSliceStopPos - sideSlideThreshold))
                    {
                        if (sideR)
                            moveY(1);
                        else
                            moveZ(1);
                    }
                }
                else
                {
                    // Snaps the side axis to the exact stop, clearing the residual left inside the
                    // threshold before the rotation starts.
                    stage = 2;
                    if(sideR)
                        receiverMain.localPosition = new Vector3(receiverMain.localPosition.x, sideSliceStopPos, receiverMain.localPosition.z);
                    else
                        receiverMain.localPosition = new Vector3(receiverMain.localPosition.x, receiverMain.localPosition.y, sideSliceStopPos);
                }
            }
            else if (stage == 2)
            {
                // Closing step 2: rotates back one step per frame while the angle is greater than
                // rotToFold.
                bool Rotating = false;
                if(sideR)
                {
                    if (limitRotation.isRotGreater(this.transform.localRotation.eulerAngles.y, rotToFold))
                    {
                        Rotating = true;
                    }
                }
                else
                {
                    if (limitRotation.isRotGreater(this.transform.localRotation.eulerAngles.z, rotToFold))
                    {
                        Rotating = true;
                    }
                }

                if (Rotating)
                {
                    partToMove = this.transform;
                    if (sideR)
                        rotateY(-1);
                    else
                        rotateZ(-1);
                }
                else
                {
                    closing = false;
                    opening = false;
                    opened = false;

                    // Sets the exact fold angle, removing any overshoot from the last rotation
                    // step.
                    if(sideR)
                        this.transform.localRotation = Quaternion.Euler(new Vector3(0, rotToFold, 0));
                    else
                        this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotToFold));
                }
            }
        }
    }

    /// <summary>
    /// Folded pose: sideR uses foldedRot on y with the body at (foldedReceiverPos, stop, 0), and
    /// the other side uses foldedRotSecondary on z. rotToFold is set to match, so a later
    /// openReceiver check sees this pose.
    /// </summary>
    public override void reset()
    {
        if (sideR)
        {
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, foldedRot, 0));
            receiverMain.localPosition = new Vector3(foldedReceiverPos, sideSliceStopPos, 0);

            rotToFold = foldedRot;
        }
        else
        {
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, foldedRotSecondary));
            receiverMain.localPosition = new Vector3(foldedReceiverPos, 0, sideSliceStopPos);

            rotToFold = foldedRotSecondary;
        }

        slider.localPosition = new Vector3(foldedSliderPos, slider.localPosition.y, slider.localPosition.z);

        closing = false;
        opening = false;
        opened = false;
    }

    /// <summary>
    /// Picks the sequence from opened; the chosen method still does nothing while either receiver
    /// is in a sequence.
    /// </summary>
    public void receiverToggle()
    {
        if (!opened)
            openReceiver();
        else
            closeReceiver();
    }

    public void openReceiver()
    {
        if (!otherReceiver.opening & !otherReceiver.closing & !this.opening & !this.closing)
        {
            bool x = otherReceiver.opened;
            // Opening is allowed when otherReceiver is open or this receiver was folded to
            // foldedRotSecondary; with otherReceiver closed and this receiver folded to foldedRot,
            // nothing happens.
            bool y = (this.rotToFold == foldedRotSecondary);
            if (x | y)
            {
                closing = false;
                opened = false;

                stage = 0;
                opening = true;
            }
            
           
        }
    }

    public void closeReceiver()
    {
        if (!otherReceiver.opening & !otherReceiver.closing & !this.opening & !this.closing)
        {
            closing = true;
            opening = false;
            opened = false;

            stage = 0;

            // foldedRot is used if the other receiver is open and foldedRotSecondary if not; that
            // choice later decides whether this receiver may reopen on its own.
            if (otherReceiver.opened)
                rotToFold = foldedRot;
            else
                rotToFold = foldedRotSecondary;
        }
    }

    /// <summary>
    /// Only works while open and idle. With the body at x ≤ 0 it extends the slider toward -1.5;
    /// otherwise, if the slider is at home, it moves the body along -x.
    /// </summary>
    public void slideOut()
    {
        if (opened & !opening & !closing)
        {
            float maxSlideTotal = -1.5f;
        
            if (receiverMain.localPosition.x <= 0 & slider.localPosition.x > maxSlideTotal)
            {
                partToMove = slider;
                moveX(-1);
            }
            else if (slider.localPosition.x >= foldedSliderPos)
            {
                partToMove = receiverMain;
                moveX(-1);
            }
        }
    } 

    /// <summary>
    /// Works in the reverse order of slideOut: the slider goes home first, then the body moves
    /// toward foldedReceiverPos. Once the body reaches it, closeReceiver starts the fold
    /// automatically.
    /// </summary>
    public void slideIn()
    {
        if (opened & !opening & !closing)
        {
            float tempFoldedReceiverPos = foldedReceiverPos;

            if (slider.localPosition.x < foldedSliderPos)
            {
                partToMove = slider;
                moveX(1);
            }
            else if (slider.localPosition.x >= foldedSliderPos & receiverMain.localPosition.x < tempFoldedReceiverPos)
            {
                partToMove = receiverMain;
                moveX(1);
            }

            if (receiverMain.localPosition.x >= foldedReceiverPos)
                closeReceiver();
        }
    }

    /// <summary>
    /// Steps the body along -y or -z until it is 0.07 below sideSliceStopPos; the bound is tested
    /// before the step, so the last step can pass it slightly.
    /// </summary>
    public void slideUp()
    {
        if (opened & !opening & !closing)
        {
            float maxSlideTotal = -0.07f;
            partToMove = receiverMain;
            if (sideR)
            {
                if (receiverMain.localPosition.y > maxSlideTotal + sideSliceStopPos)
                {
                    moveY(-1);
                }
            }
            else
            {
                if (receiverMain.localPosition.z > maxSlideTotal + sideSliceStopPos)
                {
                    moveZ(-1);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of slideUp. For example, a stop of 0.2 gives a travel range of 0.13 to 0.27 across
    /// the two methods.
    /// </summary>
    public void slideDown()
    {
        if (opened & !opening & !closing)
        {
            float maxSlideTotal = 0.07f;
            partToMove = receiverMain;
            if (sideR)
            {
                if (receiverMain.localPosition.y < maxSlideTotal + sideSliceStopPos)
                {
                    moveY(1);
                }
            }
            else
            {
                if (receiverMain.localPosition.z < maxSlideTotal + sideSliceStopPos)
                {
                    moveZ(1);
                }
            }
        }
    }

}
