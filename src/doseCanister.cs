/*
 * Each frame, slides the canister between emptyPos and its starting position by the dose fraction,
 * feeds the shared material's _lerp through matCurve, and shows the mesh only while a dose is
 * loaded.
 */
using UnityEngine;

public class doseCanister : MonoBehaviour {

    public Vector3 emptyPos;
    public doseManager doseM;

    Vector3 startPos;
    public AnimationCurve matCurve;
    void Start () {
        startPos = transform.localPosition;
    }
	
	void Update () {
        float doseLerp = ctSettings.Instance().dose / doseM.doseMax * doseM.countDown;
        transform.localPosition = Vector3.Lerp(emptyPos, startPos, doseLerp);

        GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_lerp", (1.0f - matCurve.Evaluate(doseLerp)));
        if (ctSettings.Instance().doseLoaded) {
            GetComponent<MeshRenderer>().enabled = true;
        }
        else {
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
