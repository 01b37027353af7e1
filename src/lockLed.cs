/*
 * Shows its mesh only while the chosen axis of a machine part is locked.
 */
using UnityEngine;

public class lockLed : MonoBehaviour
{
    public machinePart part;
    public int axis;

    // Update is called once per frame
    void Update()
    {
        // axis 0 reads xLocked and 1 reads yLocked; any other value, such as 2 or -1, reads
        // zLocked.
        if(axis == 0)
        {
            doLed(part.xLocked);
        }
        else if (axis == 1)
        {
            doLed(part.yLocked);
        }
        else
        {
            doLed(part.zLocked);
        }
    }

    void doLed(bool state)
    {
        if (state)
        {
            GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
