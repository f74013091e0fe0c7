// Stand-in for the Unity engine: the assets and components the menu scripts read and set. They
// keep their values; nothing is drawn or played.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class AudioListener : Behaviour
    {
    }

    /// <summary>
    /// Remembers the last state played and the last value of each bool.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly System.Collections.Generic.Dictionary<string, bool> mBools = new System.Collections.Generic.Dictionary<string, bool>();

        public string CurrentState { get; private set; }

        public void Play(string stateName)
        {
            CurrentState = stateName;
        }

        public void SetBool(string name, bool value)
        {
            mBools[name] = value;
        }

        public bool GetBool(string name)
        {
            // An unknown bool gives false silently here; Unity also gives false but logs a
            // warning.
            return mBools.TryGetValue(name, out bool value) && value;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// Unlike Unity, which blends the mixer into this snapshot over timeToReach seconds, this
        /// stub ignores timeToReach and only logs.
        /// </summary>
        public void TransitionTo(float timeToReach)
        {
            Debug.Log("Audio snapshot: " + name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        private float mFillAmount = 1f;

        // Unity keeps the fill within 0..1.
        public float fillAmount
        {
            get { return mFillAmount; }
            set { mFillAmount = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class ScrollRect : MonoBehaviour
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text { get; set; }
    }
}
