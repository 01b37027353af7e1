/*
 * Stores its index as the shared table distance when its toggle turns on; turning it off changes
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class topoDistance : MonoBehaviour
{
    public int index;

    public void topoDistanceToggle(bool state)
    {
        if (state)
        {
            ctSettings.Instance().tableDist = index;
        }
    }
}
