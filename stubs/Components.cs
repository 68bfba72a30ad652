// Stand-in for the Unity engine, not the engine: the physics, rendering, animation, audio, UI,
// event and 2D light parts that src/ uses, each holding its state and doing no rendering or mixing.
using System.Collections.Generic;

namespace UnityEngine
{
    // Moved by its velocity each physics step of the frame loop; there is no collision solver.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { bounds = new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0) } };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = new Color(1, 1, 1, 1);
    }

    // Keeps its parameters; a trigger reads as a bool that stays set.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out float value) ? value : 0;
        public void SetBool(string name, bool value) => SetFloat(name, value ? 1 : 0);
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetTrigger(string name) => SetBool(name, true);
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays from Play until its clip's length of unscaled time has passed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float playingUntil;
        public bool isPlaying => Time.realtimeSinceStartup < playingUntil;
        public float time => isPlaying ? Time.realtimeSinceStartup - (playingUntil - clip.length) : 0;

        public void Play()
        {
            if (clip)
                playingUntil = Time.realtimeSinceStartup + clip.length;
        }

        public void Stop() => playingUntil = 0;
        public void Pause() => playingUntil = 0;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
