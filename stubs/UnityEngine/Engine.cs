// A stand-in for the Unity engine, written from its callers (src/, example/, tests/): the
// engine's statics and the components the scripts use. No physics, rendering or sound: values
// are held, the host (example/, tests/) sets time and input, and AddForce changes velocity.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Unity writes to its own console and log; this stub prints to standard output, which a
        /// test captures.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time, deltaTime = 0.02f, fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        public static Vector2 mouseScrollDelta;
        public static Vector3 mousePosition;
        public static bool[] mouseButtons = new bool[3];

        public static bool GetMouseButton(int button) => mouseButtons[button];
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this returns the first camera
        /// on any active object and ignores tags.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        /// <summary>
        /// Casts from the camera through the pixel of a fixed 800x600 screen with a vertical field
        /// of view of 60 degrees, around the direction that LookAt set.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 forward = transform.forward, right = Vector3.Cross(Vector3.up, forward).normalized, up = Vector3.Cross(forward, right);
            float perPixel = (float)Math.Tan(Math.PI / 6) / 300;
            return new Ray(transform.position, forward + right * ((pos.x - 400) * perPixel) + up * ((pos.y - 300) * perPixel));
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        /// <summary>
        /// Unity applies the force during the next physics step; here velocity changes at once by
        /// force / mass × fixedDeltaTime, and nothing ever moves the position.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public class FixedJoint : Component
    {
        public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
        public Rigidbody connectedBody;
    }

    public class Collider : Component { }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Vector3 impulse;
        public ContactPoint[] contacts;
        public Collider collider;
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component CopyTo(GameObject copy)
        {
            var r = (Renderer)base.CopyTo(copy);
            r.material = new Material { color = material.color };
            return r;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float end;

        public bool isPlaying => Time.time < end;

        public void Play() => end = Time.time + clip.length;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var source = new GameObject("One shot audio", typeof(AudioSource)).GetComponent<AudioSource>();
            source.transform.position = position;
            source.clip = clip;
            source.Play();
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal }

        public Vector2 sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size) => sizeDelta.x = size;
    }
}
