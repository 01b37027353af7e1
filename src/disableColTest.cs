using UnityEngine;

public class disableColTest : MonoBehaviour
{
    #region Methods

    private void Update()
    {
        
        // on k key up, ignore the collisions between this object and the player

        if (Input.GetKeyUp(KeyCode.K))
        {
            // Takes the first collider on the main camera or any of its parents, so the camera
            // needs the MainCamera tag.
            Collider playerCol = Camera.main.GetComponentInParent<Collider>();
            Physics.IgnoreCollision(GetComponent<Collider>(), playerCol);
        }
    }

    // on some collider entered
    private void OnTriggerEnter()
    {
        // Unity accepts this message without the Collider parameter.
        Debug.Log("Hit");
    }

    #endregion
}
