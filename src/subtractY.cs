using UnityEngine;

/// <summary>
/// Sets local Y to its starting value minus subtractFrom's local Y, so it moves opposite to that
/// transform; X and Z are left as they are.
/// </summary>
public class subtractY : MonoBehaviour
{

    public Transform subtractFrom;
    Vector3 startPos;

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.localPosition;   
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 allOtherPos = transform.localPosition;
        transform.localPosition = new Vector3(allOtherPos.x, startPos.y - subtractFrom.localPosition.y, allOtherPos.z);
    }
}
