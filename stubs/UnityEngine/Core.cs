// Stand-in for the Unity engine: objects, components and the scene's live GameObjects. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>Frees what the object holds: a texture gives up its pixels.</summary>
        public static void Destroy(Object obj)
        {
            // Destroy only calls Release, which does nothing except on a Texture2D, where it drops
            // the pixels. A destroyed GameObject stays in the scene list, so FindObjectsOfType and
            // Find still return it. Unity removes it from the scene instead.
            obj?.Release();
        }

        internal virtual void Release() { }

        /// <summary>Every component of that type on an active GameObject of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject game_object in GameObject.live)
            {
                if (!game_object.activeInHierarchy) continue;
                foreach (Component component in game_object.components)
                {
                    if (component is T match) found.Add(match);
                }
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get; internal set; }

        public T GetComponent<T>() where T : Component
        {
            return gameObject == null ? null : gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        /// <summary>
        /// Setting rotation directly leaves eulerAngles at its old value, unlike Unity, where
        /// eulerAngles always reads back from the rotation.
        /// </summary>
        public Quaternion rotation { get; set; } = new Quaternion(0, 0, 0, 1);
        public Transform parent { get; private set; }

        private Vector3 euler_angles;

        /// <summary>Setting the angles sets the rotation, as in Unity.</summary>
        public Vector3 eulerAngles
        {
            get { return euler_angles; }
            set { euler_angles = value; rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>
        /// Only the parent reference is stored. Position stays as set and is never combined with
        /// the parent's, unlike Unity, where position is in world space through the parent chain.
        /// </summary>
        public void SetParent(Transform new_parent)
        {
            parent = new_parent;
        }

        /// <summary>Turns the transform so that its forward (z) axis points at the target.</summary>
        public void LookAt(Vector3 target)
        {
            float dx = target.x - position.x, dy = target.y - position.y, dz = target.z - position.z;
            float pitch = -(float)(Math.Atan2(dy, Math.Sqrt(dx * dx + dz * dz)) * 180.0 / Math.PI);
            float yaw = (float)(Math.Atan2(dx, dz) * 180.0 / Math.PI);
            eulerAngles = new Vector3(pitch, yaw, 0);
        }
    }

    public class GameObject : Object
    {
        /// <summary>Every GameObject created: the scene.</summary>
        internal static readonly List<GameObject> live = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelf) return false;
                }
                return true;
            }
        }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { name = name };
            transform.gameObject = this;
            transform.transform = transform;
            components.Add(transform);
            live.Add(this);
        }

        /// <summary>A top-level object being shown or hidden is what a screen would show: it is printed.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (transform.parent == null) Console.WriteLine((value ? "shown: " : "hidden: ") + name);
        }

        /// <summary>
        /// RequireComponent attributes are not read here, so no required components are added,
        /// unlike Unity, which adds them along with the component.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name };
            component.gameObject = this;
            component.transform = transform;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return null;
        }

        /// <summary>An active object of that name, else null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject game_object in live)
            {
                if (game_object.name == name && game_object.activeInHierarchy) return game_object;
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteAlways : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
