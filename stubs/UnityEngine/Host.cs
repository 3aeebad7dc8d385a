// Stand-in for the Unity player loop and scene loading, plus what the starting program needs to
// drive it (click, press, wait, a text dump of the screen). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Drives the simulated engine. LoadScene builds a registered scene and wakes it. Each Step
    /// advances the clock by one frame and sends Start, Update and coroutine resumes to active,
    /// enabled scripts. endFrame then carries out queued destroys and any scene load asked for
    /// mid-frame. Click and Press run a UI callback inside a frame of their own, then one Step.
    /// Dump prints the active tree as text.
    /// </summary>
    public static class Host
    {
        /// <summary>The simulated clock advances in fixed frames of this length.</summary>
        public const float FrameSeconds = 0.01f;

        /// <summary>Every line the game printed: logs, sounds, ads and opened addresses.</summary>
        public static readonly List<string> Output = new List<string>();

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static long frame;
        static bool building, inFrame;
        static string pendingScene;

        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        /// <summary>Empties the scene and sets the clock back to zero.</summary>
        public static void Reset()
        {
            objects = new List<GameObject>();
            destroyQueue.Clear();
            Output.Clear();
            pendingScene = null;
            frame = 0;
            Time.time = 0;
        }

        public static void Print(string line)
        {
            Console.WriteLine(line);
            Output.Add(line);
        }

        /// <summary>Done at the end of the frame when asked during one, as Unity does.</summary>
        public static void LoadScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            foreach (MonoBehaviour behaviour in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()))
            {
                behaviour.StopAllCoroutines();
            }
            // Old objects are only marked destroyed and get no OnDestroy, whereas Unity's scene
            // unload calls OnDestroy on their scripts.
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
            }
            objects = new List<GameObject>();
            building = true;
            builders[name]();
            building = false;
            foreach (GameObject root in Roots())
            {
                Wake(root);
            }
        }

        /// <summary>Awake for each script that is now active in the hierarchy and has not had it.</summary>
        internal static void Wake(GameObject gameObject)
        {
            if (building)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in Behaviours(gameObject, true).Where(b => !b.awoken).ToList())
            {
                if (behaviour.gameObject.activeInHierarchy && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject gameObject, bool activeOnly)
        {
            if (activeOnly && !gameObject.activeInHierarchy)
            {
                yield break;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                yield return behaviour;
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                foreach (MonoBehaviour behaviour in Behaviours(child.gameObject, activeOnly))
                {
                    yield return behaviour;
                }
            }
        }

        static IEnumerable<GameObject> Roots() => objects.Where(o => o.transform.parent == null).ToList();

        static List<MonoBehaviour> Running() =>
            Roots().SelectMany(r => Behaviours(r, true)).Where(b => b.enabled).ToList();

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject copy = copyTree(original, null, copies);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Public fields are copied; a reference into the copied hierarchy points to its copy.
            foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is MonoBehaviour).ToList())
            {
                // Only public fields are copied: a private [SerializeField] field stays at its
                // default, and a list or array is shared with the original, while Unity copies
                // both.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object value = field.GetValue(pair.Key);
                    field.SetValue(pair.Value, value != null && copies.ContainsKey(value) ? copies[value] : value);
                }
            }
            Wake(copy);
            return copy;
        }

        static GameObject copyTree(GameObject source, Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.SetParent(parent);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                Component clone = component is MonoBehaviour
                    ? (Component)Activator.CreateInstance(component.GetType(), true)
                    : component.CloneFor(copy);
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                copyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        /// <summary>Advances the clock by whole frames.</summary>
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0; i--)
            {
                Step();
            }
        }

        /// <summary>One frame: the clock, the sounds, Start, Update, coroutines, then the frame's end.</summary>
        public static void Step()
        {
            // No OnEnable, FixedUpdate or LateUpdate is ever sent here, though Unity calls each of
            // them in its place in the frame.
            frame++;
            Time.time = (float)(frame * (double)FrameSeconds);
            inFrame = true;
            foreach (AudioSource source in objects.SelectMany(o => o.components.OfType<AudioSource>()).ToList())
            {
                source.Advance(FrameSeconds);
            }
            foreach (MonoBehaviour behaviour in Running())
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Running())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.Send("Update");
                }
            }
            foreach (MonoBehaviour behaviour in Running())
            {
                behaviour.ResumeCoroutines();
            }
            endFrame();
        }

        static void endFrame()
        {
            inFrame = false;
            foreach (GameObject gameObject in destroyQueue.ToList())
            {
                gameObject.transform.SetParent(null);
                destroy(gameObject);
            }
            objects.RemoveAll(o => o.destroyed);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static void destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            // OnDestroy goes to every script here, even on objects that were never active; Unity
            // sends it only to objects that were once active.
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                behaviour.StopAllCoroutines();
                behaviour.Send("OnDestroy");
            }
            foreach (Transform child in gameObject.transform.children)
            {
                destroy(child.gameObject);
            }
        }

        /// <summary>Clicks the named button, as a touch would: only when active and interactable.</summary>
        public static bool Click(string name)
        {
            Button button = objects.Where(o => o.name == name && o.activeInHierarchy)
                .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.interactable);
            return act(button == null ? null : (Action)button.onClick.Invoke);
        }

        /// <summary>A PointerDown on the named object's EventTrigger.</summary>
        public static bool Press(string name)
        {
            EventTrigger trigger = objects.Where(o => o.name == name && o.activeInHierarchy)
                .Select(o => o.GetComponent<EventTrigger>()).FirstOrDefault(t => t != null);
            return act(trigger == null ? null : () =>
            {
                foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == EventTriggerType.PointerDown).ToList())
                {
                    entry.callback.Invoke(new BaseEventData());
                }
            });
        }

        static bool act(Action action)
        {
            if (action == null)
            {
                return false;
            }
            inFrame = true;
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            endFrame();
            // A touch takes a frame.
            Step();
            return true;
        }

        /// <summary>One line per active object: path, local position and what it shows or plays.</summary>
        public static string Dump()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject root in Roots())
            {
                dump(root, "", text);
            }
            return text.ToString();
        }

        static void dump(GameObject gameObject, string parentPath, StringBuilder text)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            string path = parentPath + gameObject.name;
            Vector3 p = gameObject.transform.localPosition;
            text.Append(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##})", path, p.x, p.y));
            foreach (Component component in gameObject.components)
            {
                switch (component)
                {
                    case SpriteRenderer r when r.enabled && r.sprite != null:
                        text.Append(" sprite=" + r.sprite.name);
                        break;
                    case Image i when i.enabled && i.sprite != null:
                        text.Append(" image=" + i.sprite.name);
                        break;
                    case Button b when !b.interactable:
                        text.Append(" [not interactable]");
                        break;
                    case ScrollRect s:
                        text.Append(string.Format(CultureInfo.InvariantCulture, " scroll={0:0.00}", s.verticalNormalizedPosition));
                        break;
                    case AudioSource a when a.clip != null:
                        text.Append(string.Format(CultureInfo.InvariantCulture, " audio={0} time={1:0.00} volume={2:0.00}{3}",
                            a.clip.name, a.time, a.volume, a.isPlaying ? " playing" : ""));
                        break;
                }
            }
            text.AppendLine();
            foreach (Transform child in gameObject.transform.children)
            {
                dump(child.gameObject, path + "/", text);
            }
        }
    }
}
