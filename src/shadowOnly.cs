/*
 * Forces this object's MeshRenderer to cast shadows only. The mode is checked every LateUpdate, so
 * any change made elsewhere is undone.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class shadowOnly : MonoBehaviour
{

    void LateUpdate()
    {
        if (GetComponent<MeshRenderer>().shadowCastingMode != ShadowCastingMode.ShadowsOnly)
        {
            GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.ShadowsOnly;
        }

    }
}
