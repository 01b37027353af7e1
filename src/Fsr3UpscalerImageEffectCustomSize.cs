using UnityEngine;
using UnityEngine.Rendering;
using FidelityFX;

//the custom size for this is 1920 
public class Fsr3UpscalerImageEffectCustomSize : Fsr3UpscalerImageEffect
{
    /// <summary>
    /// The fixed cap, copied to currentMaxRes on each reset.
    /// </summary>
    int maxRes = 1920;

    public int currentMaxRes;

    private static Fsr3UpscalerImageEffectCustomSize _fsr;

    public static Fsr3UpscalerImageEffectCustomSize Instance
    {
        get
        {
            // Found once and cached. It is null when the scene has none.
            if (!_fsr)
            {
                _fsr = FindObjectOfType<Fsr3UpscalerImageEffectCustomSize>();
            }
            return _fsr;
        }
    }

    // we need to update the low resolution in order to have new resolution ratio and jittering values
    private void Start()
    {
        ResetEffect();
    }

    private void ResetEffect()
    {
        currentMaxRes = maxRes;
        // Unity calls OnDisable then OnEnable, so the effect's setup runs again with currentMaxRes
        // in place.
        enabled = false;
        enabled = true;
    }
}
