using UnityEngine;

public class FirstPersonLook : MonoBehaviour
{
    #region Variables

    public bool Active = true;

    /// <summary>
    /// The sensitivity with which the character rotates with the movement of the mouse.
    /// </summary>
    public float sensitivity = 2;

    /// <summary>
    /// The time taken to smooth the mouse movement.
    /// </summary>
    public float smoothing = 1.5f;

    /// <summary>
    /// The rotation of the character.
    /// </summary>
    public Vector2 velocity;

    /// <summary>
    /// The rotation of our Mouse based on the mouse movement.
    /// </summary>
    public Vector2 frameVelocity;

    /// <summary>
    /// Used to check if we have to reset, in the case when movement is frozen.
    /// </summary>
    private Vector2 prevVelocity;

    /// <summary>
    /// Rotate character along with the mouse
    /// </summary>
    [SerializeField]
    private Transform character;

    #endregion

    #region Methods

    /// <summary>
    /// Expects a FirstPersonMovement on this object or a parent.
    /// </summary>
    void Reset()
    {
        // Get the character reference.
        character = GetComponentInParent<FirstPersonMovement>().transform;
    }

    /// <summary>
    /// x holds yaw and y holds pitch, read from the current angles so the first frame does not
    /// snap.
    /// </summary>
    private void Start()
    {
        // set velocity as the characters angles; pitch is negated, as Update turns by -velocity.y.
        velocity = new Vector2(character.localEulerAngles.y, -transform.localEulerAngles.x);

        // Euler pitch comes in as 0..360, as in SetRotation.
        if (velocity.y < -270)
            velocity.y += 360;

        // initialize the previous velocity to this velocity.
        prevVelocity = velocity;
    }

    private void Update()
    {
        // Get smooth mouse look.
        var mouseMovement = Vector2.Scale(new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y")), Vector2.one * sensitivity);
        // Vector2.Lerp clamps t to 0..1, so smoothing 1 or less means no smoothing; 1.5 moves
        // about two thirds of the way each frame.
        frameVelocity = Vector2.Lerp(frameVelocity, mouseMovement, 1 / smoothing);
        velocity += frameVelocity;
        // Keeps the pitch between straight down and straight up so the view never flips over.
        velocity.y = Mathf.Clamp(velocity.y, -90, 90);

        // If window is out of focus, continue with the same previous velocity.
        if (!Application.isFocused)
            velocity = prevVelocity;

        // Out of focus or inactive, this frame's mouse input is dropped and the rotation stays as
        // it was.
        if (!Active)
            velocity = prevVelocity;

        // Set Previous velocity as this velocity.
        prevVelocity = velocity;

        // Set our rotation.
        transform.localRotation = Quaternion.AngleAxis(-velocity.y, Vector3.right);

        // Rotate character horizontally.
        character.localRotation = Quaternion.AngleAxis(velocity.x, Vector3.up);

    }
    public void SetRotation(Vector2 rot)
    {
        // set our rotation
        transform.localRotation = Quaternion.AngleAxis(rot.x, Vector3.right);
        // rot.x is pitch and rot.y is yaw here, the reverse of velocity's order.
        character.localRotation = Quaternion.AngleAxis(rot.y, Vector3.up);

        // set velocity and add 360s where necessary to prevent snapping.
        velocity = new Vector2(rot.y, -rot.x);

        // Euler pitch comes in as 0..360; for example rot.x 300 gives -300, which becomes 60,
        // looking up 60 degrees.
        if (velocity.y < - 270)
            velocity.y += 360;

        // clamp velocity
        velocity.y = Mathf.Clamp(velocity.y, -90, 90);

        // reset previous velocity
        prevVelocity = velocity;
    }

    #endregion
}
