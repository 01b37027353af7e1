using UnityEngine;

public class moveFirstPersonCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Local position, so it is relative to the parent.
    /// </summary>
    public void move(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    public void rotate(Vector2 rotate)
    {
        // Throws if no smoothMouseLook exists on this object.
        GetComponent<smoothMouseLook>().setRot(rotate);
    }

}
