// Stand-in for the Unity engine (not Unity itself): the built-in components the scripts use. They
// keep state only: no physics, rendering, animation or audio is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool freezeRotation;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class WheelCollider : Collider
    {
        public float suspensionDistance = 0.3f;
    }

    /// <summary>What OnCollisionEnter receives; the host makes it with the collider that was hit.</summary>
    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; private set; }
    }

    public class FixedJoint : Component
    {
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
        public Rigidbody connectedBody;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];
        public float startWidth;
        public float endWidth;

        public void SetPositions(Vector3[] newPositions) { positions = (Vector3[])newPositions.Clone(); }

        public Vector3 GetPosition(int index) { return positions[index]; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>Alive for its duration after its object is switched on.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        [NonSerialized] private float startTime = float.NegativeInfinity;
        [NonSerialized] private bool running;

        public bool IsAlive(bool withChildren)
        {
            bool alive = running && Time.time - startTime < duration;
            return alive || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
        }

        internal override void OnEngineActive(bool active)
        {
            if (active && !running)
                startTime = Time.time;
            running = active;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Any name is stored, and an unknown name reads as false with no message, unlike Unity,
        /// whose parameters come from the controller and which warns about a name that doesn't
        /// exist.
        /// </summary>
        [NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string parameter, bool value) { bools[parameter] = value; }

        public bool GetBool(string parameter) { return bools.TryGetValue(parameter, out bool value) && value; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>Plays nothing; it only says what is playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that doesn't loop, while Unity turns it
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip oneShot) { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;
        public float orthographicSize = 100f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera")); }
        }

        /// <summary>A plain orthographic projection onto the camera's pixel size.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = (float)pixelWidth / pixelHeight;
            return new Vector3((local.x / (orthographicSize * aspect) + 1) * pixelWidth / 2,
                (local.y / orthographicSize + 1) * pixelHeight / 2, local.z);
        }
    }

    /// <summary>Editor drawing: nothing to do here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// A null camera throws here, while Unity takes null to mean a screen-space overlay and
        /// returns the point's x and y.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera camera, Vector3 worldPoint) { return camera.WorldToScreenPoint(worldPoint); }
    }
}
