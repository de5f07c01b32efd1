// Stand-in for UnityEngine.Rendering.PostProcessing (the post-processing stack): profiles hold
// their effect settings and values; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// Unlike Unity's class, there is no overrideState, so a value set here simply counts as set.
    /// </summary>
    public class ParameterOverride<T> { public T value; public ParameterOverride(T v) { value = v; } }
    public class BoolParameter : ParameterOverride<bool> { public BoolParameter() : base(false) { } }
    public class FloatParameter : ParameterOverride<float> { public FloatParameter() : base(0) { } }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = true };
    }
    public class AmbientOcclusion : PostProcessEffectSettings { }
    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter saturation = new FloatParameter(), contrast = new FloatParameter();
    }
    public class ChromaticAberration : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }

    public class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        public bool TryGetSettings<T>(out T s) where T : PostProcessEffectSettings { s = settings.OfType<T>().FirstOrDefault(); return s != null; }
        public T AddSettings<T>() where T : PostProcessEffectSettings { var s = CreateInstance<T>(); settings.Add(s); return s; }
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}
