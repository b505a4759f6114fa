// Stand-in for the Unity engine: values, components, input, time and scenes, with only the
// members that the game's scripts call.
using System;
using System.Collections.Immutable;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public Vector2 normalized => x == 0 && y == 0 ? this : this * (1 / (float)Math.Sqrt(x * x + y * y));
        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    // Holds its rotation as Euler angles.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Unlike Unity, every frame lasts exactly 0.02 s, so Time.time is the frame count times
        /// 0.02 and 50 frames are one second.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    public enum KeyCode { UpArrow, U, Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.held.Contains(key);
        /// <summary>
        /// Unity reads input names such as "up" and throws on an unknown one; this stub instead
        /// parses a KeyCode name and gives false when parsing fails.
        /// </summary>
        public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode key) && GetKey(key);
        public static bool anyKey => Engine.keys.Count > 0;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }

    public class ScriptableObject : Object { }

    public class Texture2D : Object { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public static class Physics2D
    {
        // The stand-in has no solid contacts, so there is nothing to ignore.
        public static void IgnoreCollision(Collider2D a, Collider2D b) { }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Canvas : Component { }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
    }

    // Bool parameters only; the current state is the one named by the parameter most recently set
    // true that is still true, or "idle".
    public class Animator : Component
    {
        public string controller;
        ImmutableList<string> on = ImmutableList<string>.Empty;

        public bool GetBool(string name) => on.Contains(name);
        public void SetBool(string name, bool value) => on = value ? on.Remove(name).Add(name) : on.Remove(name);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { fullPathHash = StringToHash("Base Layer." + controller + "_" + (on.IsEmpty ? "idle" : on[on.Count - 1])) };

        /// <summary>
        /// This hash is the stub's own, so its values differ from Unity's Animator.StringToHash.
        /// </summary>
        public static int StringToHash(string name)
        {
            int h = 17;
            foreach (char c in name) h = h * 31 + c;
            return h;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Component
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.Load(name);
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component { }
}
