// Stand-in for the Unity engine: physics, animation, sound, camera, rendering and texture components.
// No physics is simulated and nothing is drawn: these carry their data, and the host delivers contacts.
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>Keeps its velocity; forces move nothing.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>The size times the object's scale.</summary>
        public Bounds bounds => new Bounds
        {
            size = new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y, size.z * transform.localScale.z)
        };
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>A contact the host reports, as the physics engine would.</summary>
    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public enum PlayMode { StopAll }

    /// <summary>No clips: playing from Play until Stop.</summary>
    public class Animation : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Play(string animation, PlayMode mode) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Runs the state behaviours the host gives it each frame until Stop.</summary>
    public class Animator : Behaviour
    {
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        bool stopped;

        public void Stop() => stopped = true;

        void Update()
        {
            foreach (var b in behaviours.ToArray())
                if (!stopped)
                    b.OnStateUpdate(this, default(AnimatorStateInfo), 0);
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled = true;
        public string sortingLayerName;
        public int sortingOrder;

        /// <summary>Each renderer has its own material.</summary>
        public Material material => own ?? (own = new Material());
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A blank placeholder for art.</summary>
    public class Sprite : Object
    {
    }

    public enum TextureFormat { RGB24 }

    /// <summary>No renderer here, so the pixels read stay blank; the PNG written is real.</summary>
    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
            return stream.ToArray();
        }
    }
}
