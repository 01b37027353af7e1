using UnityEngine;

public class ignoreCollision : MonoBehaviour
{
    public GameObject characterController;

    public Transform[] objectsToIgnore;

    public Collider[] colliders;

    public Collider characterCollider;

    // Start is called before the first frame update
    void Start()
    {
        // characterController must carry a Collider before the first ignore pass.
        characterCollider = characterController.GetComponent<Collider>();
        UpdateIgnoreCollision();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The ignore state is per collider pair and resets when either collider is deactivated, so
    /// call this again after re-enabling.
    /// </summary>
    public void UpdateIgnoreCollision()
    {
        foreach (Collider tempCol in colliders)
        {
            Physics.IgnoreCollision(tempCol , characterCollider);
        }
    }
}
