/*
 * Runs the 2D receiver panel. Each frame it positions the markers in use and shows only those
 * whose ID matches the selected part. It moves a marker with the mouse while one is being placed.
 * It also spins a marker while a rotate button is held. placeMarker, rotateAdd, rotateSub and
 * rotateStop are the entry points, and they work on shared xRay arrays indexed by marker slot.
 */
using UnityEngine;
using Quavoro.Rendering;
using Quavoro;

public class receiverControl : MonoBehaviour
{
    public xRaySettings xRay;
    public machineGeneral machine;

    public GameObject receiverPanel2D;

    public GameObject[] markers;
    [HideInInspector] public bool placingMarker;
    int markerIndex;

    [HideInInspector] public RectTransform rt;

    Rect receiverRect;

    float rotateSpeed;
    bool rotateGo;

    // Use this for initialization
    void Start()
    {
        rt = receiverPanel2D.transform.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 rtSize = DPIScaleUI.Instance.ScaledSizeDelta(rt.sizeDelta);

        for (int i = 0; i < markers.Length; i++)
        {
            // Slots with ID -1 are left alone, neither moved nor hidden.
            if (xRay.markerIDs[i] > -1)
            {

                // Markers are placed with the unscaled sizeDelta, while the mouse mapping below
                // divides by the DPI-scaled size.
                markers[i].transform.localPosition = new Vector3(xRay.markerPositions[i].x * rt.sizeDelta.x, xRay.markerPositions[i].y * rt.sizeDelta.y, 0);

                markers[i].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, xRay.markerRotations[i]));


                // A marker shows only when the selected part matches its ID: part 6 for ID 0, 7
                // for 1, and 8 for 2.
                if (machine.selectedPart == 6 && xRay.markerIDs[i] == 0)
                {
                    

                    markers[i].SetActive(true);
                }
                else if (machine.selectedPart == 7 && xRay.markerIDs[i] == 1)
                {
           

                 
                    markers[i].SetActive(true);
                }
                else if(machine.selectedPart==8 && xRay.markerIDs[i] == 2)
                {

                    markers[i].SetActive(true);
                }
                else
                {
                    markers[i].SetActive(false);
                }
            }
        }

        if (placingMarker)
        {
            receiverRect = new Rect(receiverPanel2D.transform.position.x, receiverPanel2D.transform.position.y, 
                rtSize.x, rtSize.y);

            Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            
            // The mouse offset from the panel's position is divided by the scaled size. For
            // example, 50 px right on a 200 px wide panel gives x 0.25.
            float x = Mathf.Clamp01((Input.mousePosition.x - receiverPanel2D.transform.position.x)/ rtSize.x);
            float y = Mathf.Clamp01((Input.mousePosition.y - receiverPanel2D.transform.position.y) / rtSize.y);


            xRay.markerPositions[markerIndex] = new Vector2(x, y);

            // A left click ends placement, and the marker stays at the position written above.
            if (Input.GetMouseButtonDown(0))
            {
                placingMarker = false;
            }

        }

        if (rotateGo)
        {
            rotateMarker();
        }
    }

    void OnDisable()
    {
        // Disabling the panel drops any placement or rotation in progress.
        placingMarker = false;
        rotateGo = false;
    }

    public void placeMarker(int index)
    {
        placingMarker = true;
        markerIndex = index;
        // If the selected part is not 6–8, the ID stays unchanged but placement still starts.
        if (machine.selectedPart ==6)
        {
            xRay.markerIDs[index] = 0;
        }
        else if(machine.selectedPart == 7)
        {
            xRay.markerIDs[index] = 1;
        }
        else if (machine.selectedPart == 8)
        {
            xRay.markerIDs[index] = 2;
        }
            
    }

    public void rotateAdd(int index)
    {
        markerIndex = index;
        rotateGo = true;
        // rotateAdd turns the marker negatively and rotateSub positively, by 60 degrees per
        // second.
        rotateSpeed = -1f;
        
    }

    public void rotateSub(int index)
    {
        markerIndex = index;
        rotateGo = true;
        rotateSpeed = 1f;
    }

    public void rotateStop()
    {
        // Stops rotating; markerIndex is kept.
        rotateGo = false;
    }

    /// <summary>
    /// Frame-rate independent: at 30 fps each call adds 2 degrees times rotateSpeed.
    /// </summary>
    public void rotateMarker()
    {
        (xRay.markerRotations[markerIndex]) += Time.deltaTime * rotateSpeed * 60;
    }
}
