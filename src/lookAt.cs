using UnityEngine;

public class lookAt : MonoBehaviour
{
    public Transform target;
    // Start is called before the first frame update
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Using its own up as the hint lets roll follow this object rather than world up. target
        // must be set.
        transform.LookAt(target.transform.position, transform.up);
    }
}
