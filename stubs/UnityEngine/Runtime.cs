// Stand-in for the Unity engine: time, keys, randomness, rays, meshes, gizmos and the scene's start and end, set by the host that runs the frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { E, F }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 1/60 second, unlike Unity, which measures it.
        /// </summary>
        public static float unscaledDeltaTime = 1f / 60;
        public static float timeScale = 1;
        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    // The keys that went down or up in this frame; the host fills and clears them.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// max is never returned here, unlike Unity's float Range, which can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Physics
    {
        // True when the ray meets the box of a Collider on one of the layerMask's layers within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            foreach (GameObject g in GameObject.scene)
            {
                Collider box = g.GetComponent<Collider>();
                if (box == null || (layerMask & 1 << g.layer) == 0) continue;
                System.Numerics.Vector3 near = (System.Numerics.Vector3)(box.transform.position - box.size - origin) / direction;
                System.Numerics.Vector3 far = (System.Numerics.Vector3)(box.transform.position + box.size - origin) / direction;
                System.Numerics.Vector3 enter = System.Numerics.Vector3.Min(near, far), exit = System.Numerics.Vector3.Max(near, far);
                float from = System.MathF.Max(0, System.MathF.Max(enter.X, System.MathF.Max(enter.Y, enter.Z)));
                float to = System.MathF.Min(maxDistance, System.MathF.Min(exit.X, System.MathF.Min(exit.Y, exit.Z)));
                if (from <= to) return true;
            }
            return false;
        }
    }

    // Nothing renders here: the mesh only keeps what it is given.
    public class Mesh
    {
        public Vector3[] vertices;
        public int[] triangles;

        public void RecalculateNormals()
        {
        }
    }

    // Nothing draws here: the host reads the colour of the last line.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit() => hasQuit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's loading of a scene by its name.
        public static System.Action<string> loader;

        /// <summary>
        /// The load happens inside this call, unlike Unity, which completes it in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            GameObject.scene.Clear();
            loader(sceneName);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        bool hasDestination;

        public void SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
        }

        // Run by the host each frame like any script's Update: walks straight toward the destination at 3.5 units a second.
        void Update()
        {
            if (!hasDestination) return;
            Vector3 way = destination - transform.position;
            float step = 3.5f * Time.deltaTime;
            transform.position = step >= Vector3.Distance(destination, transform.position) ? destination : transform.position + way.normalized * step;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
