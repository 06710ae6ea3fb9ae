// Stand-in for Unity's UI and packages: UnityEngine.UI (Slider, Toggle), TMPro (TextMeshProUGUI),
// Cinemachine (CinemachineFreeLook, CinemachineVirtualCamera) and the URP post-processing types
// (Volume, VolumeProfile, Vignette). They hold their values; nothing is drawn. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>
    /// Changing value fires no event in this stub, unlike Unity's Slider, which invokes
    /// onValueChanged.
    /// </summary>
    public class Slider : Behaviour
    {
        float current;
        public float minValue;
        public float maxValue = 1;
        /// <summary>Kept between minValue and maxValue.</summary>
        public float value { get => Mathf.Clamp(current, minValue, maxValue); set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace Cinemachine
{
    using UnityEngine;

    public struct AxisState
    {
        public float Value;
        public float m_MaxSpeed;
    }

    public class CinemachineVirtualCamera : Behaviour
    {
        public int Priority = 10;
    }

    public class CinemachineFreeLook : Behaviour
    {
        public struct Orbit
        {
            public float m_Height, m_Radius;
            public Orbit(float height, float radius) { m_Height = height; m_Radius = radius; }
        }

        public int Priority = 10;
        public AxisState m_XAxis;
        public AxisState m_YAxis;
        public Orbit[] m_Orbits = { new Orbit(4.5f, 1.75f), new Orbit(2.5f, 3f), new Orbit(0.4f, 1.3f) };
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeComponent : ScriptableObject { }

    public class VolumeParameter<T>
    {
        public T value;
    }

    /// <summary>
    /// Holds any float, unclamped and with no bounds; URP's ClampedFloatParameter keeps its value
    /// within the min and max given to its constructor.
    /// </summary>
    public class ClampedFloatParameter : VolumeParameter<float> { }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter();
    }
}
