// Stand-in for the rest of Unity that the game calls (Unity is not on these machines): scenes,
// saved preferences, physics queries, logging, and components that only hold their state.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// For the host: one builder a build index, which makes that scene's objects in code.
        /// </summary>
        public static System.Action[] Builders = new System.Action[0];
        static int active;

        public static int sceneCountInBuildSettings
        {
            get { return Builders.Length; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }

        /// <summary>
        /// Destroys the current scene's objects, builds the new one whole, then wakes it.
        /// </summary>
        public static void LoadScene(int index)
        {
            // Unlike Unity, which finishes LoadScene in the next frame, this stub destroys the old
            // scene, builds the new one and wakes it before the call returns.
            foreach (GameObject g in Object.all)
            {
                g.destroyed = true;
            }
            Object.all.Clear();
            active = index;
            Object.loading = true;
            Builders[index]();
            Object.loading = false;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                behaviour.Wake();
            }
        }
    }
}

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel
        {
            get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; }
        }

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }
    }

    /// <summary>
    /// Kept in a plain text file in the working folder, one key and value a line.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values = File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.ContainsKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.ContainsKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.ContainsKey(key) ? values[key] : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public struct RaycastHit
    {
        public Vector3 normal;
    }

    public static class Physics
    {
        /// <summary>
        /// The stand-in has no colliders, so a ray hits nothing.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        /// <summary>
        /// This stub draws nothing, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 direction)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Here this is a plain field that only Play and Stop change; in Unity, isPlaying is
        /// read-only and turns false by itself when a clip finishes.
        /// </summary>
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return (int)GetFloat(name);
        }

        public float GetFloat(string name)
        {
            return parameters.ContainsKey(name) ? parameters[name] : 0;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Collider : Behaviour
    {
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// An impulse on a body of mass 1 changes its velocity by the force.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class Sprite : Object
    {
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : System.Attribute
    {
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float acceleration;

        /// <summary>
        /// In this stub the call does nothing and sets no path, while Unity plans a path for the
        /// agent and moves it along that path.
        /// </summary>
        public void SetDestination(Vector3 target)
        {
        }

        public void Stop()
        {
        }

        public void Resume()
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class GridLayoutGroup : Behaviour
    {
    }
}
