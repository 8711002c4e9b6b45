// Stand-in for the Unity engine (it can't be had here): objects, components, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object equals null and converts to false, as in Unity.
        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!Gone(obj)) Host.toDestroy.Add(obj);
        }

        public static GameObject Instantiate(GameObject original) => Clone(original, null, original.transform.position);
        public static GameObject Instantiate(GameObject original, Transform parent) =>
            Clone(original, parent, parent.position + original.transform.localPosition);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Clone(original, null, position);

        /// <summary>
        /// Only the original's own components are copied; its child objects are not, unlike Unity's
        /// Instantiate, which clones the whole hierarchy. MemberwiseClone also leaves arrays shared
        /// between original and copy.
        /// </summary>
        static GameObject Clone(GameObject original, Transform parent, Vector3 position)
        {
            Host.loading++;
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            var map = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)c.MemberwiseClone();
                if (clone is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            // References to the original or its components point at the copy's, as Unity's Instantiate does.
            foreach (var clone in copy.components.Where(c => !(c is Transform)))
                for (var t = clone.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(clone) is object v && map.TryGetValue(v, out var to)) f.SetValue(clone, to);
            copy.transform.parent = parent;
            copy.transform.position = position;
            Host.loading--;
            Host.AwakeAll();
            return copy;
        }

        /// <summary>The host's look-up: every component of type T on an active object of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>The object joins the open scene. With typeof(RectTransform), its transform is a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity. Activating only runs Awake for
        /// behaviours that haven't had it.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Host.AwakeAll();
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Host.AwakeAll();
            return c;
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition;

        public Vector3 position
        {
            // Only the parent's position is added, since this stub has no rotation or scale,
            // whereas Unity also applies the parent's rotation and scale.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set { var p = position; parentTransform = value; position = p; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Host.StopCoroutines(this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class Coroutine { }
    public class YieldInstruction { internal float seconds; }
    public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { public WaitForSecondsRealtime(float time) { seconds = time; } }
}
