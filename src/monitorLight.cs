using UnityEngine;

/// <summary>
/// Swaps the shared material between on and off while the C-arm exposure is running.
/// </summary>
public class monitorLight : MonoBehaviour
{
    public takeCArmXray xRay;
    Color startColour;
    public Color goColour;

    public Material onMaterial;
    public Material offMaterial;


    // Start is called before the first frame update
    void Start()
    {
        // Reading .material creates a per-renderer copy of the material.
        startColour = GetComponent<Renderer>().material.GetColor("_EmissionColor");
    }

    // Update is called once per frame
    void Update()
    {
        if (xRay.cArmGoing)
        {
            // Assigning sharedMaterial every frame replaces that copy, so startColour and goColour
            // have no effect here.
            GetComponent<Renderer>().sharedMaterial = onMaterial;
        }
        else
        {
            GetComponent<Renderer>().sharedMaterial = offMaterial;
        }
    }
}
