// Stand-in for the Unity engine, TextMesh Pro and the navmesh: not the engine. Components that keep what
// the scripts set; nothing is drawn or heard, and agents walk straight with no navmesh.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A sphere of radius 0.5 for raycasts; contacts come from the host.</summary>
    public class Collider : Component { }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera of an active object tagged MainCamera.</summary>
        public static Camera main => Engine.All()
            .Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools;
        HashSet<string> triggers;

        public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
        public void SetTrigger(string name) => (triggers ??= new HashSet<string>()).Add(name);
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: sound is a device.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
        public Material material;
    }

    public class SkinnedMeshRenderer : Renderer { }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        /// <summary>Straight toward the destination at speed units a second.</summary>
        internal void Move(float deltaTime)
        {
            if (enabled && destination is Vector3 target)
                transform.position = Vector3.MoveTowards(transform.position, target, speed * deltaTime);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
