// Stand-in for Unity's Post Processing Stack v2: volumes and profiles hold effect settings; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }

    public class PostProcessProfile
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool HasSettings<T>() where T : PostProcessEffectSettings => settings.Exists(s => s is T);

        public T GetSetting<T>() where T : PostProcessEffectSettings => (T)settings.Find(s => s is T);

        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            var s = new T();
            settings.Add(s);
            return s;
        }
    }

    public class PostProcessEffectSettings
    {
        public bool active = true;
    }

    /// <summary>
    /// Only overrideState is kept here; Unity's ParameterOverride also carries a value and an
    /// Override method.
    /// </summary>
    public class ParameterOverride<T>
    {
        public bool overrideState;
    }

    public class DepthOfField : PostProcessEffectSettings { }

    public class ColorGrading : PostProcessEffectSettings
    {
        public ParameterOverride<float> saturation = new ParameterOverride<float>();
    }
}
