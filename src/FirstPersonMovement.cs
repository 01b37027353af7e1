using UnityEngine;

/// <summary>
/// Walks the first-person body with the Horizontal and Vertical axes while enabled. Needs a
/// Rigidbody on the same object.
/// </summary>
public class FirstPersonMovement : MonoBehaviour
{
    /// <summary>
    /// Walking speed in units per second.
    /// </summary>
    public float speed = 5;

    private Rigidbody rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        // Axes are in the body's facing frame; the vertical velocity is kept for jumps and falls.
        Vector3 move = (transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical")) * speed;
        rb.velocity = new Vector3(move.x, rb.velocity.y, move.z);
    }

    private void OnDisable()
    {
        // Disabling freezes walking, so the body does not keep its last walking velocity.
        if (rb)
        {
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
        }
    }

    /// <summary>
    /// Puts the body at a world point, at rest.
    /// </summary>
    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
        rb.velocity = Vector3.zero;
    }
}
