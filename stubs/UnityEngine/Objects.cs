// Stand-in for UnityEngine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, coroutines), written from the game's calls. Not an engine: objects, components,
// the hierarchy, tags, Find, SendMessage and Destroy work; the frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        internal bool destroyed;
        private string nameValue;

        /// <summary>A component's name is its object's name.</summary>
        public string name
        {
            get { Component c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : nameValue; }
            set { Component c = this as Component; if (c != null && c.gameObject != null) { c.gameObject.name = value; } else { nameValue = value; } }
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static Object Instantiate(Object original)
        {
            GameObject prefab = original as GameObject;
            // Only a GameObject is cloned here, and any other original reaches Engine.Instantiate
            // as null, whereas Unity copies it. The clone also takes the identity rotation instead
            // of the original's.
            return Engine.Instantiate(prefab, prefab == null ? new Vector3() : prefab.transform.position, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original as GameObject, position, rotation);
        }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal void CheckAlive()
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' named '" + name + "' has been destroyed but you are still trying to access it.");
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        /// <summary>A prefab from Resources: a handle that Instantiate builds afresh.</summary>
        internal Func<GameObject> builder;
        private string tagValue = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform());
            components[0].gameObject = this;
            Engine.Register(this);
        }

        internal GameObject(string name, Func<GameObject> builder)
        {
            this.name = name;
            this.builder = builder;
            components.Add(new Transform());
            components[0].gameObject = this;
        }

        public Transform transform { get { return (Transform)components[0]; } }

        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws for a tag that is not defined in
        /// the project.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value; } }

        internal bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here, and no OnEnable or OnDisable is called as Unity would.
        /// </summary>
        public void SetActive(bool value) { CheckAlive(); activeSelf = value; }

        public T AddComponent<T>() where T : Component
        {
            CheckAlive();
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            CheckAlive();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return c as T;
                }
            }
            return null;
        }

        internal T[] GetComponents<T>() where T : class
        {
            CheckAlive();
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add(c as T);
                }
            }
            return found.ToArray();
        }

        /// <summary>This object and its active children, depth first, in hierarchy order.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            CheckAlive();
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found) where T : class
        {
            if (!go.activeSelf || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add(c as T);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, found);
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, false); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, true); }

        /// <summary>Calls the named method, public or private, on every script of this object.</summary>
        private void SendMessage(string methodName, object value, bool withValue)
        {
            CheckAlive();
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                {
                    continue;
                }
                MethodInfo method = Engine.FindMethod(c.GetType(), methodName, withValue ? 1 : 0);
                if (method == null && withValue)
                {
                    method = Engine.FindMethod(c.GetType(), methodName, 0);
                }
                if (method == null)
                {
                    continue;
                }
                received = true;
                Engine.Invoke(c, method, method.GetParameters().Length == 1 ? new object[] { value } : new object[0]);
            }
            if (!received)
            {
                // Logged with Debug.Log here, whereas Unity reports a missing receiver as an
                // error.
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>The first active object with this name; a name with '/' is a path of names down the hierarchy.</summary>
        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }
    }

    public class Component : Object
    {
        private GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = gameObject.GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }

        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
    }

    /// <summary>Position in the world; a child keeps its offset from its parent (no rotation or scale of children).</summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPosition;

        public Vector3 position
        {
            get { return parent == null ? localPosition : Vector3.Add(parent.position, localPosition, 1); }
            set { localPosition = parent == null ? value : Vector3.Add(value, parent.position, -1); }
        }

        public Quaternion rotation { get; set; }

        public Vector3 localScale { get; set; }

        internal Transform()
        {
            rotation = Quaternion.identity;
            localScale = new Vector3(1, 1, 1);
        }

        /// <summary>Host side: puts this object under a parent at the given offset.</summary>
        public void SetParent(Transform newParent, Vector3 offset)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            parent.children.Add(this);
            localPosition = offset;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain property here, so changing it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; }

        public Behaviour() { enabled = true; }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal object waitingFor;
        internal MonoBehaviour owner;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    /// <summary>The [RPC] mark that PUN classic looks for on methods called over the network.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute { }
}
