// A stand-in for the Unity engine, not the engine itself: only the members that src/ and example/
// use, doing the engine's work plainly so that the scripts run as a console program.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Takes the object out of the scene: its behaviours get no more frames.
        public static void Destroy(Object obj)
        {
            // Removes the object at once, unlike Unity, which destroys it only at the end of the
            // current frame; a behaviour taken out here gets no Update in the rest of this frame.
            Engine.Remove(obj);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform = new Transform();

        public void SetActive(bool value)
        {
            // Only sets the flag. Unlike in Unity, an inactive object's behaviours still get Start
            // and Update.
            activeSelf = value;
        }
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Engine.Add(component);
            return component;
        }
    }

    public class Transform
    {
        public Vector3 localPosition;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    // Runs the scene: the behaviours' Awake, Start and Update, called by name as Unity does.
    public static class Engine
    {
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        // Drops the old scene's behaviours and lets the button start up.
        public static void NewScene()
        {
            behaviours.Clear();
            Input.held = false;
        }
        public static void Frame(float deltaTime, Vector3 mousePosition, bool buttonHeld)
        {
            Time.deltaTime = deltaTime;
            Input.mousePosition = mousePosition;
            Input.down = buttonHeld && !Input.held;
            Input.held = buttonHeld;
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    call(behaviour, "Start");
                }
            }
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviours.Contains(behaviour))
                    call(behaviour, "Update");
            }
        }
        internal static void Add(Component component)
        {
            if (component is MonoBehaviour behaviour)
                behaviours.Add(behaviour);
            call(component, "Awake");
        }
        internal static void Remove(Object obj)
        {
            behaviours.RemoveAll(b => b == obj || b.gameObject == obj);
        }
        private static void call(object target, string name)
        {
            target.GetType()
                .GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool held, down;
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Any button but 0 reads as up here, unlike Unity, which also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        // True only on the frame that the button goes down.
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public class Camera : Component
    {
        /// <summary>
        /// A plain field that the caller sets, unlike Unity, where main finds the enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main;
        public float orthographicSize;
        public int pixelWidth, pixelHeight;

        // An orthographic view: orthographicSize is half its height in world units.
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var unit = 2*orthographicSize/pixelHeight;
            var pos = transform.localPosition;
            return new Vector3(pos.x + (screen.x - pixelWidth*.5f)*unit,
                pos.y + (screen.y - pixelHeight*.5f)*unit, pos.z + screen.z);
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
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x*x + y*y + z*z);

        public void Normalize()
        {
            // A zero vector becomes NaN here, unlike Unity, which sets a vector too short to
            // normalize to zero.
            this = this*(1/magnitude);
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x*f, a.y*f, a.z*f);
    }

    public static class Mathf
    {
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static int FloorToInt(float f) => (int) MathF.Floor(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // max is exclusive.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public struct Rect
    {
        public float xMin, yMin, width, height;

        public Rect(float x, float y, float width, float height)
        {
            xMin = x;
            yMin = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width*height];
        }
        public void SetPixel(int x, int y, Color color)
        {
            pixels[y*width + x] = color;
        }
        // A coordinate outside the texture is clamped to its edge.
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1)*width + Math.Clamp(x, 0, width - 1)];
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect textureRect;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
