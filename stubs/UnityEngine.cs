// Stand-in for the Unity engine: the members of UnityEngine, UnityEngine.UI and
// UnityEngine.SceneManagement that the scripts call, with a plain list of live scene objects.
// The start (example/Program.cs) does the engine's part: it builds the scene and sends its messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects share one list in creation order: a GameObject joins it when constructed, Destroy
    /// and LoadScene remove it, and FindObjectOfType returns a component of the first active object
    /// there that has a match.
    /// </summary>
    public class Object
    {
        // The live scene objects, in the order they were made
        internal static readonly List<GameObject> scene = new List<GameObject>();

        public static Object FindObjectOfType(Type type)
        {
            // Only the object's own active flag counts; Unity also skips objects under an inactive
            // parent.
            return scene.Where(o => o.activeSelf).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }

        // Copies the object with its components, each with its field values, then sends Awake to the copy
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.localPosition = original.transform.localPosition;
            copy.SetActive(original.activeSelf);
            foreach (Component component in original.components)
            {
                // A shallow copy, and children are not copied; Unity clones the whole hierarchy
                // and points internal references at the copy.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.SendMessage("Awake");
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            // Removal is immediate and children stay listed; Unity destroys at frame end, children
            // included.
            obj.transform.parent = null;
            obj.SetActive(false);
            scene.Remove(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.keptOnLoad = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Calls the method of that name, public or not, on every component that has one
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToList())
            {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                method?.Invoke(component, null);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles = new Vector3((eulerAngles.x + xAngle) % 360, (eulerAngles.y + yAngle) % 360, (eulerAngles.z + zAngle) % 360);
        }

        // Over a copy, so that a child may be destroyed during the loop
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // The keys released in this frame, set by the start
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }

    // Kept in memory for the run
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Achievement " + achievementID + ": " + progress + "%");
            // Always true in this stub; Unity passes whether the report succeeded.
            callback(true);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        private float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Button : MonoBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene activeScene;

        // Drops the objects not kept by DontDestroyOnLoad; the scene's own objects are built by the start
        public static void LoadScene(string sceneName)
        {
            Object.scene.Where(o => !o.keptOnLoad).ToList().ForEach(Object.Destroy);
            activeScene = new Scene { name = sceneName };
            Debug.Log("Scene " + sceneName + " loaded");
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }
    }
}
