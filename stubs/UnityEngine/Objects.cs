// Stand-in for the Unity engine: not the engine. Objects, components and the transform hierarchy, kept
// plainly in memory; nothing is rendered.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public override string ToString() => name;

        /// <summary>Clones the whole hierarchy into the scene, pointing references inside it at the copies.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.CloneTree(map);
            foreach (var component in map.Values.OfType<Component>())
                component.Remap(map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.inScene = true;
            Engine.roots.Add(copy);
            Engine.AwakeAll();
            return (T)map[original];
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any tag string is accepted here, while Unity throws when a tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        /// <summary>A new object joins the loaded scene at the top.</summary>
        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool join)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            inScene = join;
            if (join) Engine.roots.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy =>
            !destroyed && activeSelf && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : inScene);

        public void SetActive(bool value)
        {
            // Unity also sends OnEnable or OnDisable here, but this stub only runs Awake for
            // behaviours that have become active.
            activeSelf = value;
            if (value) Engine.AwakeAll();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Unity runs Awake at once when a behaviour is added to an active object; here it waits
        /// for the next scene load, Instantiate or SetActive(true).
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>The object first, then its children depth first.</summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are included here, while Unity's call without includeInactive leaves
        /// them out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Engine.Tree(this).SelectMany(o => o.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            var found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>Calls the named message, public or private, on every behaviour of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in GetComponents<MonoBehaviour>())
                Engine.Call(behaviour, methodName, value);
        }

        /// <summary>
        /// Only a whole name matches here, while Unity also accepts a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => Engine.All().FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.All().FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, false) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var component in components.Where(c => c is not Transform))
                map[component] = copy.Attach(component.Copy());
            foreach (var child in transform.children)
                child.gameObject.CloneTree(map).transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
            return copy;
        }

        /// <summary>Points the fields that lead inside the original hierarchy at their copies.</summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(this) is Object target && map.TryGetValue(target, out var copy))
                        field.SetValue(this, copy);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine to its first yield now; the engine resumes it after later frames' Updates.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });

        public static void print(object message) => Engine.log.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting it moves a top-level object under another, keeping its local values.</summary>
        public Transform parent
        {
            get => parentTransform;
            // Unity keeps the world position when parent is set; here the local values stay, and
            // an earlier parent keeps the child in its list.
            set
            {
                Engine.roots.Remove(gameObject);
                parentTransform = value;
                value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }
}
