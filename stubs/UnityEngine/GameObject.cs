// Stand-in for the Unity engine: game objects, their components and the loaded scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        // Every object of the loaded scene, active or not.
        public static readonly List<GameObject> scene = new List<GameObject>();
        public string name;
        public string tag;
        public int layer;
        public bool activeSelf = true;
        public Transform transform;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        /// <summary>
        /// In this stub SetActive only sets the flag, unlike Unity, which also runs OnEnable or
        /// OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Finds inactive objects too, unlike Unity, whose GameObject.Find returns only active
        /// ones.
        /// </summary>
        public static GameObject Find(string name) => scene.Find(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => scene.Find(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(g => g.tag == tag).ToArray();
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);
        public Vector3 forward => rotation * Vector3.forward;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
    }

    // A box: its object's position plus or minus size.
    public class Collider : Component
    {
        public Vector3 size;
    }

    public class SerializeField : System.Attribute
    {
    }
}
