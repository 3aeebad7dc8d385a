// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour with its coroutines. Written for this project's scripts; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// GameObjects hold a component list led by their transform, join Host's object list on
    /// creation and form a tree through Transform; MonoBehaviour keeps coroutines that Host resumes
    /// each frame. Unlike Unity, a destroyed object does not compare equal to null here; reading
    /// its activeSelf or localPosition throws instead.
    /// </summary>
    public class Object
    {
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Copies a GameObject with its children and components, as Unity does.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // A component given as original throws here; Unity copies its object and returns the
            // copied component.
            return Host.Instantiate((GameObject)original, position, rotation);
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is accepted: a component passed here throws InvalidCastException,
            // where Unity removes just that component.
            Host.destroyQueue.Add((GameObject)obj);
        }

        public static T FindObjectOfType<T>() where T : class
        {
            return Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal virtual Component CloneFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !gameObject.destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal bool awoken, started;
        readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public IEnumerator body;
            public long frame;
            public float time;
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
                return;
            }
            Routine r = new Routine { body = routine };
            routines.Add(r);
            step(r);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Members).Invoke(this, null));
        }

        internal void StopAllCoroutines() => routines.Clear();

        internal void ResumeCoroutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && Host.frame >= r.frame && Time.time >= r.time)
                {
                    step(r);
                }
            }
        }

        void step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Debug.LogError(e);
                return;
            }
            r.frame = Host.frame + 1;
            r.time = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>Calls a message such as Awake, Start or Update if the script has one.</summary>
        internal void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, Members, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        bool active = true;

        public Transform transform { get; }

        /// <summary>Like every use of a destroyed object in Unity, reading it then throws.</summary>
        public bool activeSelf
        {
            get => destroyed ? throw new MissingReferenceException(name + " has been destroyed") : active;
            internal set => active = value;
        }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                Host.Wake(this);
            }
            else
            {
                foreach (MonoBehaviour behaviour in Host.Behaviours(this, false))
                {
                    behaviour.StopAllCoroutines();
                }
            }
        }

        public static GameObject Find(string name)
        {
            // A name with '/' is compared whole, not followed as a path through the hierarchy as
            // Unity does.
            return Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }

    /// <summary>Every transform here is a RectTransform, so UI and sprites share one kind.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public Vector3 localPosition
        {
            get => gameObject.destroyed ? throw new MissingReferenceException(name + " has been destroyed") : local;
            set => local = value;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
    }
}
