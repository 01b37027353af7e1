/*
 * Handles one 2D marker on the receiver panel. Pressing it starts a drag that writes the mouse
 * position, as a 0–1 fraction of the panel, into the shared marker positions. A quick click with
 * almost no movement removes the marker. markerWaitTime blocks dragging and removal until about a
 * second after receiver.placingMarker was last true.
 */
using UnityEngine;
using Quavoro.Rendering;

public class marker : MonoBehaviour
{
    public int index;
    public xRaySettings xRay;
    public receiverControl receiver;

    bool markerPlacedWait;
    float markerWaitTime;

    public float clickTimer;
    bool mouseDown;
    bool movingMarker;

    Vector2 posWhenClicked;


    void Awake()
    {
        // Starts hidden; receiverControl shows it when its ID matches the selected part.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 rtSize = DPIScaleUI.Instance.ScaledSizeDelta(receiver.rt.sizeDelta);

        if (receiver.placingMarker)
        {
            markerWaitTime = 0;

        }
        else
        {
            // Counting stops just past 1, which is all the >= 1 checks need.
            if (markerWaitTime <= 1)
            {
                markerWaitTime += Time.deltaTime;
            }
        }

        if (movingMarker)
        {
            clickTimer += Time.deltaTime;

            Rect receiverRect = new Rect(receiver.receiverPanel2D.transform.position.x, receiver.receiverPanel2D.transform.position.y,
            receiver.rt.sizeDelta.x, receiver.rt.sizeDelta.y);

            Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            
            // Divides by the DPI-scaled panel size to get a fraction, then clamps it, so dragging
            // off the panel pins the marker to the edge.
            float x = Mathf.Clamp01((Input.mousePosition.x - receiver.receiverPanel2D.transform.position.x) / rtSize.x);
            float y = Mathf.Clamp01((Input.mousePosition.y - receiver.receiverPanel2D.transform.position.y) / rtSize.y);

            receiver.xRay.markerPositions[index] = new Vector2(x, y);
        }


    }

    public void remove()
    {
        if (markerWaitTime >= 1)
        {
            gameObject.SetActive(false);
            // -1 marks the slot empty, and receiverControl skips IDs below 0.
            xRay.markerIDs[index] = -1;
        }
    }

    public void markerClickDown()
    {
        clickTimer = 0;
        // The position is saved even when dragging is blocked; it is only used for the
        // click-distance test.
        posWhenClicked = receiver.xRay.markerPositions[index];
        if (markerWaitTime >= 1)
        {
            mouseDown = true;
            movingMarker = true;
        }
    }

    public void markerClickUp()
    {
        // Removes the marker when it is released within 0.2 s and has moved less than 0.015 of the
        // panel. If the press came too soon after placing, mouseDown is false and nothing is
        // removed.
        if(clickTimer < 0.2f && Vector2.Distance(receiver.xRay.markerPositions[index], posWhenClicked) < 0.015 && mouseDown)
        {
            remove();
        }
        mouseDown = false;
        movingMarker = false;
    }
}
