// Stand-in for the Unity engine: objects, components and transforms as the game's scripts use them,
// kept plain (2D, rotations about z only). Not Unity's code; written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        // Copies the object with its children and components into the running scene; references
        // inside the copied tree point at the copies.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = original.Copy(null, map);
            copy.name = original.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>()) component.Remap(map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // The object and its children leave at the end of the frame.
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => GameObject.Live.SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal readonly List<Component> components = new();

        GameObject() => Engine.objects.Add(this);

        public GameObject(string name) : this()
        {
            this.name = name;
            AddComponent<Transform>();
        }

        internal static IEnumerable<GameObject> Live => Engine.objects.Where(g => g.activeInHierarchy);

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        // For the host, which builds the scenes; a RectTransform takes the place of the Transform.
        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is sent when a component is added, unlike Unity. A script's
            // first message here is Start, sent by the next Frame.
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Live.FirstOrDefault(g => g.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tag == tag).ToArray();

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject { name = name, tag = tag, active = active };
            map[this] = go;
            foreach (var component in components)
            {
                var copy = component.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                map[component] = copy;
            }
            go.transform = (Transform)map[transform];
            go.transform.parent = parent;
            foreach (var child in transform.children) child.gameObject.Copy(go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        /// <summary>
        /// MemberwiseClone copies every field, private and unserialized ones too, and a copied List
        /// is the same list as the original's. Unity copies only serialized fields and gives the
        /// copy its own lists.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();

        // Points the copy's fields (arrays of objects too) at the copies of what they held.
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(this);
                    if (value is Object o && map.TryGetValue(o, out var copy)) field.SetValue(this, copy);
                    // Lists of objects are not remapped, so they keep pointing at the original
                    // objects. Unity remaps references within the copied tree held in lists as
                    // well.
                    if (value is Object[] array && array.Any(e => e is not null && map.ContainsKey(e)))
                    {
                        var copies = (Object[])array.Clone();
                        for (int i = 0; i < copies.Length; i++)
                            if (copies[i] is not null && map.TryGetValue(copies[i], out var c)) copies[i] = c;
                        field.SetValue(this, copies);
                    }
                }
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.pending.Add(new Engine.Pending(this, methodName, null, Time.time + time));
        public void CancelInvoke() => Engine.pending.RemoveAll(p => p.script == this && p.method != null);
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Pending(this, null, routine, 0));
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // World position and angle are kept; children move and turn with their parent.
    public class Transform : Component
    {
        Vector3 worldPosition;
        float angle;
        Transform parentTransform;
        internal List<Transform> children = new();
        /// <summary>
        /// Scale affects nothing here but a collider's radius: children are neither scaled nor
        /// moved by it, unlike Unity.
        /// </summary>
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position { get => worldPosition; set => Move(value - worldPosition); }
        public Quaternion rotation { get => Quaternion.Euler(0, 0, angle); set => Turn(worldPosition, value.eulerAngles.z - angle); }
        public Vector3 eulerAngles => new Vector3(0, 0, angle);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 forward => new Vector3(0, 0, 1);
        public int childCount => children.Count;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position += rotation * translation;

        void Move(Vector3 delta)
        {
            worldPosition += delta;
            foreach (var child in children) child.Move(delta);
        }

        void Turn(Vector3 pivot, float degrees)
        {
            worldPosition = pivot + Quaternion.Euler(0, 0, degrees) * (worldPosition - pivot);
            angle = ((angle + degrees) % 360 + 360) % 360;
            foreach (var child in children) child.Turn(pivot, degrees);
        }

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy.children = new();
            copy.parentTransform = null;
            return copy;
        }
    }

    // UI element: position in screen pixels.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public static class RectTransformUtility
    {
        // The scripts pass a camera with no object: an overlay canvas, where screen and world agree.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;
    }
}
