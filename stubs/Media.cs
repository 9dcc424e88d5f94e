// Stand-in for the Unity engine: lights, camera, sound, UI, TextMeshPro and post-processing volumes.
// Nothing is drawn or heard; each part keeps its state for the host to show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;

        public Ray ViewportPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var direction = new Vector3((position.x - 0.5f) * 2f * tan * aspect, (position.y - 0.5f) * 2f * tan, 1f);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Keeps what it last played and how often.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public AudioClip lastPlayed;
        public int playCount;

        public void Play() => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            lastPlayed = oneShot;
            playCount++;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// This stub stores any name and returns true, unlike Unity, which returns false for a
        /// parameter the mixer doesn't expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text;
    }

    public class TMP_Dropdown : Behaviour
    {
        public List<OptionData> options = new List<OptionData>();
        public int value;
        public string caption;

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> texts) => options.AddRange(texts.Select(t => new OptionData { text = t }));
        public void RefreshShownValue() => caption = options.Count > value ? options[value].text : "";

        public class OptionData
        {
            public string text;

            public override string ToString() => text;
        }
    }
}

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>
        /// The overrides argument is ignored here. In Unity it marks the new component's parameters
        /// as overridden.
        /// </summary>
        public T Add<T>(bool overrides = false) where T : VolumeComponent, new()
        {
            T component = CreateInstance<T>();
            components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
    }

    public class ClampedFloatParameter
    {
        public float value;

        /// <summary>
        /// This stub keeps no range and stores any value, unlike Unity's ClampedFloatParameter,
        /// which clamps its value between a minimum and a maximum.
        /// </summary>
        public ClampedFloatParameter(float value) => this.value = value;

        public override string ToString() => value.ToString("F2");
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f), smoothness = new ClampedFloatParameter(0.2f);
    }

    public class MotionBlur : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f);
    }
}
