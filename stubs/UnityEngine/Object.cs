// Stand-in for the Unity engine: objects, GameObjects, components, scripts and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Only null gives false here; in Unity a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (type.IsInstanceOfType(c)) return c;
                    }
                }
            }
            return null;
        }

        // A copy of the whole GameObject, placed at position and rotation, named as Unity names it.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> copies = EngineLoop.Copy(source);
            GameObject copy = (GameObject)copies[source];
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)copies[original];
        }

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] bool active = true;
        [NonSerialized] internal bool inScene = true;
        [NonSerialized] public readonly Transform transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Add(Array.IndexOf(components, typeof(RectTransform)) < 0 ? typeof(Transform) : typeof(RectTransform));
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) Add(type);
            }
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Only an exact name matches here, while Unity's GameObject.Find also takes a path with
        /// slashes.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.objects.Find(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// A tag that no object has gives null here, whereas Unity throws when the tag is not
        /// defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => EngineLoop.objects.Find(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        internal bool isActiveAndEnabled => enabled && gameObject.inScene && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, time = EngineLoop.now + time, repeat = repeatRate });

        public void CancelInvoke(string methodName) =>
            EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            EngineLoop.Resume(new EngineLoop.Routine { owner = this, body = routine });
            return new Coroutine();
        }

        public void StopCoroutine(IEnumerator routine) => EngineLoop.routines.RemoveAll(r => r.body == routine);
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        // Setting the parent keeps the world position and rotation, as Unity does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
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

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only direct children with this exact name match here; Unity's Transform.Find also takes
        /// a path with slashes through the children.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.name == name);

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d);
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
    }

    /// <summary>
    /// The attributes below drop their arguments, while Unity's keep them for the Inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
