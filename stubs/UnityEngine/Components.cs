// Stand-in for the Unity engine: plain 2D physics, the device, the camera, and components that only
// hold what the game sets (no renderer, sound mixer or ad service is rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;

        /// <summary>A force over one step: force / mass times the step's length.</summary>
        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.deltaTime;
        }
    }

    /// <summary>An axis-aligned box: size times the transform's scale.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector2 Extent()
        {
            return new Vector2(size.x * transform.localScale.x, size.y * transform.localScale.y) / 2f;
        }

        /// <summary>Boxes that overlap or meet touch.</summary>
        public bool IsTouching(Collider2D other)
        {
            Vector2 apart = other.transform.position - transform.position, reach = Extent() + other.Extent();
            return Mathf.Abs(apart.x) <= reach.x + 0.001f && Mathf.Abs(apart.y) <= reach.y + 0.001f;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    /// <summary>The device's state, set by whoever feeds the input.</summary>
    public static class Input
    {
        public static Vector3 acceleration;
        public static Vector3 mousePosition;
        public static bool fire1;

        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Fire1" && fire1;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect { width = 1f, height = 1f };

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>A pixel inside the viewport to a point of the orthographic view around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float width = rect.width * Screen.width, height = rect.height * Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(
                centre.x + ((position.x - rect.x * Screen.width) / width * 2f - 1f) * orthographicSize * width / height,
                centre.y + ((position.y - rect.y * Screen.height) / height * 2f - 1f) * orthographicSize,
                centre.z + position.z);
        }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, int> integers;

        public void SetInteger(string name, int value)
        {
            (integers = integers ?? new Dictionary<string, int>())[name] = value;
        }

        public int GetInteger(string name)
        {
            return integers != null && integers.TryGetValue(name, out int value) ? value : 0;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public Color color;
        /// <summary>The sprite's size, in units.</summary>
        public Vector2 size;

        public Bounds bounds => new Bounds { size = new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y) };
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    /// <summary>Its main and emission modules are the system itself, so that what is set through them stays.</summary>
    public class ParticleSystem : Component
    {
        public float startSpeed;
        public float startSize;
        public float startLifetime;
        public float rateOverDistance;

        public ParticleSystem main => this;
        public ParticleSystem emission => this;
    }

    public class TrailRenderer : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public int fontSize;
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Stand-in for the ad service: it plays no ad.</summary>
    public static class Advertisement
    {
        public static bool isShowing => false;

        public static void Show()
        {
            System.Console.WriteLine("Advertisement: an ad was asked for; the stand-in shows none.");
        }
    }
}
