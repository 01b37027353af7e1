/*
 * Switches an idle-screen look on the attached post-processing profile by turning depth of field
 * on or off and turning the color-grading saturation override on or off together. A static
 * accessor finds the scene's instance on first use and caches it.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;


public class PostProcessManager : MonoBehaviour
{
    static PostProcessManager _ppm;

    /// <summary>
    /// This is fetched again on every access, so the PostProcessVolume must stay on this same
    /// GameObject.
    /// </summary>
    PostProcessVolume ppv => GetComponent<PostProcessVolume>();
    PostProcessProfile ppp => ppv.profile;

    public static PostProcessManager Instance
    {
        get
        {
            // Unity's boolean check is also false for a destroyed manager, so a destroyed instance
            // is searched for again.
            if (!_ppm)
                _ppm = FindObjectOfType<PostProcessManager>();
            return _ppm;
        }
    }

    public void ToggleIdleScreen(bool state)
    {
        ToggleBlur(state);
        ToggleSaturation(state);
    }

    void ToggleBlur(bool state)
    {
        if (ppp.HasSettings<DepthOfField>())
        {
            var dof = ppp.GetSetting<DepthOfField>();
            if (state != dof.active) dof.active = state;
        }
    }

    void ToggleSaturation(bool state)
    {
        if (ppp.HasSettings<ColorGrading>())
        {
            var colorGrading = ppp.GetSetting<ColorGrading>();
            if (state != colorGrading.saturation.overrideState) colorGrading.saturation.overrideState = state;
        }
    }
}
