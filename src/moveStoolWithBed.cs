/*
 * Moves this object in x and z by however far stoolParent has moved in world space since start,
 * keeping the starting height.
 */
using UnityEngine;

public class moveStoolWithBed : MonoBehaviour
{
    public Transform stoolParent;

    Vector3 parentStartPos;
    Vector3 stoolStartPos;

    // Use this for initialization
    void Start ()
    {
        parentStartPos = stoolParent.position;
        stoolStartPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // A world delta is added to a local position. A parent move of 0.5 in x adds 0.5 to local
        // x, which equals world units only under an unrotated, unscaled parent.
        float x = stoolStartPos.x + (stoolParent.position.x - parentStartPos.x);
        float z = stoolStartPos.z + (stoolParent.position.z - parentStartPos.z);
        transform.localPosition = new Vector3(x, stoolStartPos.y, z);
	}
}
