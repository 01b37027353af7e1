// Stand-in for FidelityFX FSR3's Fsr3UpscalerImageEffect: a plain MonoBehaviour; nothing is upscaled.
using UnityEngine;

namespace FidelityFX
{
    public class Fsr3UpscalerImageEffect : MonoBehaviour { }
}
