/*
 * Makes this object's collider ignore the collider on the object tagged Player, in Start and again
 * every time the component is enabled.
 */
using UnityEngine;

public class ignoreCollisionIndividual : MonoBehaviour
{
    Collider characterCollider;
    Collider collider;

    // Start is called before the first frame update
    void Start()
    {
        updateCollision();
    }

    private void OnEnable()
    {
        updateCollision();
    }

    void updateCollision()
    {
        // Results are cached, so the Player search repeats only until a collider is found.
        if(characterCollider == null)
        {
            GameObject temp = GameObject.FindGameObjectWithTag("Player");

            if (temp)
            {
                characterCollider = temp.GetComponent<Collider>();
            }
        }

        if(collider == null)
        {
            collider = GetComponent<Collider>();
        }

        // If either collider is missing, nothing happens; a later enable tries again.
        if (!characterCollider || !collider)
        {
            return;
        }

        // Rerun on enable because deactivating a collider drops the ignore pairs it belonged to.
        Physics.IgnoreCollision(collider, characterCollider);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
