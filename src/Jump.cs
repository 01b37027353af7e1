using System;
using UnityEngine;

/// <summary>
/// Needs a Rigidbody on the same object, since rb comes from GetComponent in Awake.
/// </summary>
public class Jump : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Height of an object jump.
    /// </summary>
    public float jumpStrength = 2;

    /// <summary>
    /// Event triggered upon a jump.
    /// </summary>
    public event Action Jumped;

    #region Prerequisites

    /// <summary>
    /// Rigidbody that will be affected by the jump.
    /// </summary>
    private Rigidbody rb;

    /// <summary>
    /// Ground check that prevents jumping when in mid-air.
    /// </summary>
    [SerializeField]
    [Tooltip("Prevents jumping when the transform is in mid-air.")]
    private GroundCheck groundCheck;

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Reset runs only in the editor, when the component is added or reset.
    /// </summary>
    private void Reset()
    {
        // Try to get groundCheck.
        groundCheck = GetComponentInChildren<GroundCheck>();
    }

    private void Awake()
    {
        // Get rigidbody.
        rb = GetComponent<Rigidbody>();
    }

    private void LateUpdate()
    {
        // Jump when the Jump button is pressed and we are on the ground.

        if (Input.GetButtonDown("Jump"))
        {
            // With no ground check assigned, jumping is allowed at any time, including mid-air.
            if (!groundCheck || groundCheck.isGrounded)
            {
                // Default ForceMode is Force, so with jumpStrength 2 a force of 200 is applied
                // over the next physics step.
                rb.AddForce(Vector3.up * 100 * jumpStrength);
                Jumped?.Invoke();
            }
        }
    }

    #endregion
}
