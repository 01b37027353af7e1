/*
 * Switches the room between day and night lighting when the object is clicked. Day turns the main
 * lights on and night lights off, restores each lightmapped renderer's original lightmap and
 * enables light probes. Night reverses all of this. Start records the lightmap indices before its
 * first turnOn, and every object in lightmappedObjects must have a Renderer, because those lookups
 * are not checked.
 */
using UnityEngine;

public class roomLights : MonoBehaviour
{
    public bool lightsOn = true;
    
    public GameObject[] lights;

    public GameObject[] lightmappedObjects;

    public GameObject[] nightLights;

    public GameObject[] lightprobedObjects;

    int[] originalLightmaps;

    public GameObject bloom;

    void Start()
    {
        lightsOn = true;

        originalLightmaps = new int[lightmappedObjects.Length];

        for(int i = 0; i < lightmappedObjects.Length; i++)
        {
            // These indices are saved so turnOn can restore them after turnOff has cleared them.
            originalLightmaps[i] = lightmappedObjects[i].GetComponent<Renderer>().lightmapIndex;
        }

        turnOn();
    }

    /// <summary>
    /// Unity calls this on mouse release over this object's collider.
    /// </summary>
    void OnMouseUp()
    { 
        lightsToggle();
    }

    void lightsToggle()
    {
        if(lightsOn)
            turnOff();
        else
            turnOn();
    }

    void turnOn()
    {
        lightsOn = true;

        foreach (GameObject lightz in lights)
        {
            lightz.SetActive(true);
        }

        for(int i = 0; i < lightmappedObjects.Length; i++)
        {
            lightmappedObjects[i].GetComponent<Renderer>().lightmapIndex = originalLightmaps[i];
        }

        foreach (GameObject probedObj in lightprobedObjects)
        {
            if(probedObj.GetComponent<Renderer>())
              probedObj.GetComponent<Renderer>().useLightProbes = true;
        }

        foreach (GameObject lightz in nightLights)
        {
            lightz.SetActive(false);
        }
    }

    void turnOff()
    {
        lightsOn = false;

        foreach (GameObject lightz in lights)
        {
            lightz.SetActive(false);
        }

        foreach (GameObject lightMappedObj in lightmappedObjects)
        {
            // An index of -1 makes the renderer use no lightmap.
            lightMappedObj.GetComponent<Renderer>().lightmapIndex = -1;
        }

        foreach (GameObject probedObj in lightprobedObjects)
        {
            if (probedObj.GetComponent<Renderer>())
                probedObj.GetComponent<Renderer>().useLightProbes = false;
        }

        foreach (GameObject lightz in nightLights)
        {
            lightz.SetActive(true);
        }
    }
}
