/*
 * Holds a reference to another lock lever; its click handler does nothing.
 */
using UnityEngine;

public class directionLever : MonoBehaviour
{
    public lockLever otherLever;

    void onClickUp()
    {
        
    }
}
