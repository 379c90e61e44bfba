// Stand-in for the Unity engine: objects, components and transforms, written from the game's calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            // The copy keeps the original's name, whereas Unity appends "(Clone)" to it.
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.components.Clear();
            foreach (var component in original.components)
            {
                copy.components.Add(component.CopyFor(copy));
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The engine treats a destroyed object as null.
            copy.transform.parent = parent != null && Engine.scene.Contains(parent.gameObject) ? parent : null;
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation, parent);
        }

        /// <summary>The object leaves the scene at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            Engine.destroying.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.scene.FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.scene.Where(o => o.tag == tag).ToArray();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform replacing && transform != null)
            {
                components.Remove(transform);
                transform = replacing;
            }
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>Its Start, Update and messages are found by name, as the engine does.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        /// <summary>
        /// This is a plain reference: a child here does not move with its parent, unlike Unity,
        /// where a child's position follows its parent's transform.
        /// </summary>
        public Transform parent;

        public Vector3 localEulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation.eulerAngles = value; }
        }
    }

    public class RectTransform : Transform
    {
    }
}
