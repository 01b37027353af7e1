using System;
using UnityEngine;

/// <summary>
/// Component for basic ground checking.
/// </summary>
[ExecuteInEditMode]
public class GroundCheck : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Movement will be considered to be idle 
    /// within this distance from the ground.
    /// </summary>
    [Tooltip("Maximum distance from the ground.")]
    public float distanceThreshold = .15f;

    /// <summary>
    /// Whether this transform is currently grounded.
    /// </summary>
    [Tooltip("Whether this transform is grounded now.")]
    public bool isGrounded = true;

    public event Action Grounded;

    /// <summary>
    /// Lifts the ray start just above the pivot, so a pivot resting exactly on a surface still hits
    /// it.
    /// </summary>
    private const float OriginOffset = .001f;

    private Vector3 RaycastOrigin => transform.position + Vector3.up * OriginOffset;

    private float RaycastDistance => distanceThreshold + OriginOffset;


    #endregion

    #region Methods

    /// <summary>
    /// Runs in edit mode too, so isGrounded and the gizmo follow the object while it is moved in
    /// the editor.
    /// </summary>
    private void LateUpdate()
    {
        // With the default threshold of 0.15 the ray reaches 0.15 below the pivot.
        bool grounded = Physics.Raycast(RaycastOrigin, Vector3.down, RaycastDistance);

        // Grounded fires only on the change from airborne to grounded, not every grounded frame.
        if (grounded && !isGrounded)
        {
            Grounded?.Invoke();
        }

        isGrounded = grounded;
    }

    private void OnDrawGizmosSelected()
    {
        Debug.DrawLine(
            RaycastOrigin,
            RaycastOrigin + Vector3.down * RaycastDistance,
            isGrounded ? Color.white : Color.red);
    }

    #endregion
}
