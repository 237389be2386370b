// Stand-in for the Unity engine, which is not rebuilt: plain data components, UI, pointer events
// and the navigation agent, with only the members the game's scripts and the example call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Component
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        bool paused;
        public void Play() => (isPlaying, paused) = (true, false);
        public void Pause() => (paused, isPlaying) = (paused || isPlaying, false);
        /// <summary>Resumes only a paused source.</summary>
        public void UnPause() => (isPlaying, paused) = (isPlaying || paused, false);
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new();
        readonly Dictionary<string, float> floats = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component { }
    public class Collision { }
    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color32 color = new(255, 255, 255, 255);
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    /// <summary>Moves its object straight toward the destination at its speed, in scaled time.</summary>
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public NavMeshPathStatus pathStatus { get; private set; } = NavMeshPathStatus.PathInvalid;
        Vector3? destination;

        public float remainingDistance => destination is Vector3 d ? Vector3.Distance(transform.position, d) : 0;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            pathStatus = NavMeshPathStatus.PathComplete;
            return true;
        }

        void Update()
        {
            if (destination is Vector3 d)
                transform.position = Vector3.MoveTowards(transform.position, d, speed * Time.deltaTime);
        }
    }
}

// Stand-in for the standard assets' cross-platform input: MyButton names the namespace and calls nothing in it.
namespace UnityStandardAssets.CrossPlatformInput { }
