using UnityEngine;

/// <summary>
/// Stretches this object on y so it follows the bed top's height.
/// </summary>
public class tableAccordion : MonoBehaviour
{
    public Transform bedTop;

    private float startScaleY;
    private float startDistance;

    // Start is called before the first frame update
    void Start()
    {
        startScaleY = transform.localScale.y;

        // A bed top starting at this object's height makes startDistance zero and the division
        // invalid.
        startDistance = bedTop.position.y - transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        float distance = bedTop.position.y - transform.position.y;

        // Relative change in distance; e.g. start 1.0 and now 1.5 gives 0.5, so scale y becomes
        // 1.5 times the start.
        float undistortedScale = (distance - startDistance) / startDistance;

        Vector3 scale = new Vector3(transform.localScale.x, startScaleY + (startScaleY * undistortedScale), transform.localScale.z);
        transform.localScale = scale;
    }
}
