using UnityEngine;

public class rayClickFastTest : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Reading .material below gives this object its own material copy.
    /// </summary>
    private MeshRenderer renderer;

    #endregion

    #region Methods

    private void Start()
    {
        // Get renderer.
        renderer = GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// Any collider under the cursor counts, not just this object's, and the ray has no length
    /// limit.
    /// </summary>
    private void Update()
    {
        // On click.
        if (Input.GetMouseButtonDown(0))
        {
            // Cast ray from mouse position.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition)))
            {
                // Set material to green.
                renderer.material.color = Color.green;
            }
            else
            {
                // Set it to red.
                renderer.material.color = Color.red;
            }
        }
    }

    #endregion
}
