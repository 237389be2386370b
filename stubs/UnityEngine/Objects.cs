// Stand-in for the Unity engine, which is not rebuilt: objects, components, the transform
// hierarchy and the behaviours' messages, with only the members the game's scripts and the example call.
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

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        /// <summary>
        /// A destroyed object still counts as true here, unlike Unity, where it compares equal to
        /// null once destroyed.
        /// </summary>
        public static implicit operator bool(Object obj) => obj is not null;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(transform);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name) => Engine.Active(Engine.roots).FirstOrDefault(g => g.name == name);

        public void SendMessage(string methodName, object value = null)
        {
            // With no receiver this stub throws, whereas Unity's default only logs an error.
            if (GetComponents<MonoBehaviour>().Count(b => b.Call(methodName, value)) == 0)
                throw new MissingMethodException($"SendMessage {methodName} has no receiver on {name}");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children match, inactive ones included; unlike Unity, a name with slashes is
        /// not followed as a path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void SetParent(Transform newParent)
        {
            (parent?.children ?? Engine.roots).Remove(this);
            parent = newParent;
            (parent?.children ?? Engine.roots).Add(this);
        }

        public void LookAt(Transform target) => localRotation = new Quaternion(target.position - position);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        /// <summary>Invokes and coroutines, each resumed once the scaled clock reaches its time.</summary>
        internal readonly List<(float due, IEnumerator routine)> waits = new();

        /// <summary>Calls the method, public or private, with the value where it takes one.</summary>
        internal bool Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            return method != null;
        }

        public void Invoke(string methodName, float time) => waits.Add((Engine.clock + time, Once(methodName)));

        IEnumerator Once(string methodName)
        {
            Call(methodName);
            yield break;
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
