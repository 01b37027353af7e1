/*
 * Highlights one corner handle of a topogram box while the pointer is over it. It also highlights
 * while it is the corner being dragged on the selected box. Drag start and end are reported to the
 * settings manager, which holds the dragging, corner and selection state the highlight reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class topogramBoxCorner : MonoBehaviour
{
    public int corner;

    private Image image;
    private topogramBox box;
    public Color onColour;
    private Color offColour;

    private ctSettingsManager manager;
    private bool mouseOver;
    void Awake()
    {
        image = GetComponent<Image>();
        offColour = Color.clear;
    }

    void Start()
    {
        image.color = offColour;
        manager = ctSettingsManager.Instance();
        box = GetComponentInParent<topogramBox>();
    }

    void Update()
    {
        // No drag highlight is shown while the manager is creating a scan.
        if (mouseOver || ((manager.dragging && !manager.creatingScan) && corner == manager.whichCorner && box.scanId == manager.selectedScan))
        {
            image.color = onColour;
        }
        else
        {
            image.color = offColour;
        }
    }

    private void OnDisable()
    {
        // Cleared on disable, because a hidden corner may never receive mouseLeave and would
        // otherwise stay lit when shown again.
        mouseOver = false;
    }

    public void mouseEnter()
    {
        mouseOver = true;
    }

    public void mouseLeave()
    {
        mouseOver = false;
    }

    public void onDragStart()
    {
        // Starting a drag also selects this corner's box.
        manager.selectedScan = box.scanId;
        manager.dragging = true;
        manager.whichCorner = corner;
    }

    public void onDragEnd()
    {
        manager.dragging = false;
        manager.checkCorners();
    }
}
