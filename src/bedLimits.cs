/*
 * Ties the lower limits of two movable parts together every frame, starting from minima captured
 * in Start. While the Z part is below bedZLockPos, this Y part's minimum is raised to newMinY.
 * While this part is below newMinY, the Z part's minimum is raised to bedZLockPos.
 */
using UnityEngine;

public class bedLimits : MonoBehaviour
{
    private machinePart yPart;
    private machinePart zPart;
    public Transform bedZ;
    public float bedZLockPos;
    public float newMinY;
    private float origMinY;
    [HideInInspector]
    public float origMinZ;

    // Start is called before the first frame update
    void Start()
    {
        yPart = GetComponent<machinePart>();
        zPart = bedZ.GetComponent<machinePart>();
        origMinY = yPart.posMin.y;
        origMinZ = zPart.posMin.z;
    }

    // Update is called once per frame
    void Update()
    {
        if (bedZ.localPosition.z < bedZLockPos)
        {
            // posMin is replaced as a whole vector, so its x and z become zero whichever branch
            // runs.
            yPart.posMin = new Vector3(0, newMinY, 0);
        }
        else
        {
            yPart.posMin = new Vector3(0, origMinY, 0);
        }

        if (this.transform.localPosition.y < newMinY)
        {
            zPart.posMin = new Vector3(0, 0, bedZLockPos);
        }
        else
        {
            zPart.posMin = new Vector3(0, 0, origMinZ);
        }
    }
}
