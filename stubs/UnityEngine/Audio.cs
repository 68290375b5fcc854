// A stand-in for the Unity engine: audio clips, sources and the mixer, which print what they play.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A named blank placeholder for a sound.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Clips have no length: a playing source stays playing until Stop.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        private bool _isPlaying;

        public bool isPlaying => _isPlaying;

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            _isPlaying = true;
            Engine.Print("sound " + clip.name + " at " + transform.position);
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null)
            {
                return;
            }
            Engine.Print("sound " + clip.name + " at " + position);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, float> _values = new System.Collections.Generic.Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            Engine.Print("mixer " + name + " " + value.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}
