// Stand-in for the Unity engine, which can't run here: a plain frame loop with only the members
// that the game's scripts and the start program use. It is not Unity and renders nothing.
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

        /// <summary>
        /// As in Unity, a destroyed object tests false.
        /// </summary>
        public static implicit operator bool(Object target)
        {
            return (object)target != null && !target.destroyed;
        }

        /// <summary>
        /// Copies the object with its children and components. References inside the copy point at
        /// the copy; the copies wake.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies.Where(pair => pair.Key is Component))
            {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object target && copies.ContainsKey(target) ? copies[target] : value);
                    }
                }
            }
            Engine.Wake();
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            copies[original] = copy;
            foreach (Component component in original.components)
            {
                Component added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                copies[component] = added;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copies).transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Keeps the object's root, with all its children, through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
            target.root.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Live().SelectMany(gameObject => gameObject.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf { get; internal set; } = true;
        internal List<Component> components = new List<Component>();
        internal bool kept;
        internal bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal GameObject root
        {
            get { return transform.parent == null ? this : transform.parent.gameObject.root; }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Wake();
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(gameObject => gameObject.name == name);
        }

        /// <summary>
        /// Calls the named method, public or not, with the value on every component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components)
            {
                Engine.Call(component, methodName, value);
            }
        }
    }

    public class Transform
    {
        public GameObject gameObject;
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent = newParent;
            newParent.children.Add(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class Canvas : Component
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioSource : Component
    {
        public void Play()
        {
        }
    }

    public class AsyncOperation
    {
    }

    public enum KeyCode
    {
        Return,
        Space,
        Tab,
        Escape,
        UpArrow,
        DownArrow,
        Mouse0
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return pressed.Contains(KeyCode.Mouse0 + button);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 0.1f; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// The start program's side of the engine: scenes by build index, keys, frames, and Quit.
    /// </summary>
    public static class Engine
    {
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(MonoBehaviour owner, Stack<IEnumerator> stack)> coroutines = new List<(MonoBehaviour, Stack<IEnumerator>)>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static bool loading;

        public static void AddScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        /// <summary>
        /// A prefab is in no scene: its components neither wake nor update, only its copies do.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isPrefab = true;
            return prefab;
        }

        /// <summary>
        /// The key is down for the next frame only.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>
        /// Start for every behaviour that hasn't started, then every Update, then each coroutine that
        /// was running before the frame resumes once.
        /// </summary>
        public static void RunFrame()
        {
            var running = coroutines.ToList();
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var coroutine in running)
            {
                if (!coroutine.owner || Step(coroutine.stack))
                {
                    coroutines.Remove(coroutine);
                }
            }
            Input.pressed.Clear();
        }

        /// <summary>
        /// A new run, as a new process would start it.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            Input.pressed.Clear();
            quit = false;
        }

        internal static List<GameObject> Live()
        {
            return objects.Where(gameObject => !gameObject.root.isPrefab && gameObject.activeInHierarchy).ToList();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void Call(object target, string method, params object[] arguments)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, arguments);
        }

        /// <summary>
        /// Awake for each live behaviour that hasn't woken. While a scene is built, its objects wake
        /// only once all of it stands, with every field set.
        /// </summary>
        internal static void Wake()
        {
            if (loading)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => !behaviour.awake))
            {
                behaviour.awake = true;
                Call(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Destroys every scene object whose root DontDestroyOnLoad did not keep, then builds the scene.
        /// </summary>
        internal static void Load(int buildIndex)
        {
            foreach (GameObject gameObject in objects.Where(gameObject => !gameObject.root.kept && !gameObject.root.isPrefab).ToList())
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(component => component.destroyed = true);
                objects.Remove(gameObject);
            }
            loading = true;
            scenes[buildIndex]();
            loading = false;
            Wake();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(routine);
            if (!Step(stack))
            {
                coroutines.Add((owner, stack));
            }
        }

        /// <summary>
        /// Runs to the next yield: a yielded IEnumerator runs to its end first, and a scene loads at
        /// once, so its AsyncOperation is already done. Anything else waits a frame. True once done.
        /// </summary>
        static bool Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                }
                else if (!(top.Current is AsyncOperation))
                {
                    return false;
                }
            }
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Text : Component
    {
        public string text;
    }
}
