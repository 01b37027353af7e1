/*
 * Draws the displayed CT slice into a RawImage through a render texture. The slice is scaled by
 * its stored size and offset by the patient's distance from centre, with a table graphic placed
 * below it. All scan state is read from the settings manager singleton each frame, and the slice
 * camera is rendered by hand. When no slice exists it falls back to a blank texture and hides the
 * renderer and table.
 */
using UnityEngine;
using UnityEngine.UI;

public class showSlices : MonoBehaviour
{
    private ctSettingsManager manager;
    public Texture2D blankTex;
    public Material material;
    RectTransform rectT;
    public GameObject sliceRenderer;
    public RenderTexture rtt;
    RawImage localImage;
    public RectTransform scanTable;
    public Camera sliceCam;
    Vector2 startSize;
    // Start is called before the first frame update
    void Start()
    {
        localImage = GetComponent<RawImage>();
        manager = ctSettingsManager.Instance();
        rectT = localImage.GetComponent<RectTransform>();
        // The starting size is kept so each frame's scaling multiplies a fixed base instead of
        // compounding on the last frame's size.
        startSize = rectT.sizeDelta;
        if (ctSettings.Instance().ctScans.Count < 1)
        {
            material.SetTexture("_Texture", blankTex);
        }
    }

    private void OnEnable()
    {
        sliceRenderer.SetActive(true);
    }

    private void OnDisable()
    {
        sliceRenderer.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // With no scans configured nothing is touched, so the image keeps whatever was drawn last.
        if (ctSettings.Instance().ctScans.Count < 1)
        {
            return;
        }
        //check if a scan has been done, if so show the relevant slice
        if (manager.scanTaken && manager.outSlices[manager.displayedScan][manager.displayedSlice] != null)
        {
            //set the appropriate texture
            localImage.texture = rtt;
            //apply slice size stuff

            rectT.sizeDelta = new Vector2(startSize.x * manager.outSliceSize[manager.displayedScan][manager.displayedSlice], startSize.y * manager.outSliceSize[manager.displayedScan][manager.displayedSlice]);
            // ctDiameter is divided by 1000 and inverted, then multiplied by the distance and the
            // image height; e.g. diameter 500, distance 0.1 and height 400 give (1/0.5)*0.1*400 =
            // 80.
            float heightOffsetFromMonitor = (1 / (manager.ctDiameter / 1000.0f)) * manager.patientDistFromCenter * startSize.y;

            localImage.transform.localPosition = new Vector3(startSize.x / 2, (-startSize.y / 2) + heightOffsetFromMonitor, 0);

            float zRot = manager.patientRotationOnScan;
            localImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, zRot));

            //set the material texture
            material.SetTexture("_Texture", manager.outSlices[manager.displayedScan][manager.displayedSlice]);
            sliceRenderer.SetActive(true);
            float tableOffsetFromCt = 0;
            // The comparison is exact, so any rotation other than exactly 0 or 180 moves the table
            // 50 units further down relative to the slice.
            if (zRot != 0 && zRot != 180)
            {
                tableOffsetFromCt = -50;
            }
            scanTable.localPosition = new Vector3(startSize.x / 2, (-startSize.y / 2) + (heightOffsetFromMonitor + tableOffsetFromCt), 0);
            scanTable.gameObject.SetActive(true);
            
            //set windowlevel values
            if (ctSettings.Instance().ctScans[manager.displayedScan].doseMod)
            {
                material.SetFloat("_ww", 1f);
                material.SetFloat("_wc", 0.5f);
            }
            else
            {
                material.SetFloat("_ww", 1f);
                material.SetFloat("_wc", 0.5f);
            }
            // Rendered after the material's texture is set, so the render texture holds this
            // frame's slice.
            sliceCam.Render();
        }
        else
        {
            sliceRenderer.SetActive(false);
            //reset everything
            localImage.texture = blankTex;
            material.SetTexture("_Texture", blankTex);
            scanTable.gameObject.SetActive(false);
            // Rendered once more so the render texture is redrawn with the blank texture.
            sliceCam.Render();
        }
    }
}
