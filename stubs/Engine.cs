// Stand-in for the Unity engine's services (Application, Time, Input, Screen, Physics, Debug, Gizmos,
// Resources) and its plain components and assets; no rendering, sound or physics engine runs here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel;

        // The level is loaded at the end of the frame.
        public static void LoadLevel(int level)
        {
            Host.pendingLevel = level;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>
        /// Only prints a line, where Unity would close the player; the program keeps running.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
        }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "BlockyRacer")).FullName; }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime;
    }

    public enum KeyCode
    {
        Escape,
        Mouse0,
        Mouse1
    }

    public static class Input
    {
        public static bool touchSupported;

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return Host.axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>
        /// Gives the same value as GetAxis here, whereas in Unity GetAxis is smoothed and
        /// GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 800 by 480, where Unity reports the real screen or window size.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            direction.Normalize();
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        // Hits the nearest active collider, a sphere round its transform, that the ray enters.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider collider in Host.Components<Collider>())
            {
                Vector3 toCentre = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float offLine = Vector3.Dot(toCentre, toCentre) - along * along;
                float entry = along - (float)Math.Sqrt(Math.Max(0f, collider.radius * collider.radius - offLine));
                if (offLine <= collider.radius * collider.radius && entry >= 0f && entry <= nearest)
                {
                    nearest = entry;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class Resources
    {
        // Finds a file of that name under Resources/ beside the program, whatever its extension.
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0)
            {
                T asset = new T();
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Moves the transform at once, whereas Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // No sound plays, so isPlaying stays true until Stop. In Unity it turns false when a
            // clip that does not loop ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public void SetTexture(string name, Texture2D value)
        {
            textures[name] = value;
        }
    }

    public class Renderer : Component
    {
        Material _material;

        // Each renderer gets a material of its own on first use, as in Unity.
        public Material material
        {
            get { return _material ?? (_material = new Material()); }
        }
    }
}
