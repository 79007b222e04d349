// Stand-in for the Unity engine: the built-in components (camera, audio, light, physics bodies and colliders, renderers, particles, animation); they keep their values and simulate nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c;
                return null;
            }
        }

        // Enabled cameras of active objects, by depth.
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (GameObject go in Player.objects)
                {
                    foreach (Component c in go.components) if (c is Camera cam && cam.enabled && go.activeInHierarchy) list.Add(cam);
                }
                return list.OrderBy(c => c.depth).ToArray();
            }
        }

        // Perspective projection into pixels, y up from the bottom of the screen; z is the depth.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = transform.InverseTransformDirection(p - transform.position);
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * (v.z == 0f ? 1e-6f : v.z);
            float w = rect.width * Screen.width, ht = rect.height * Screen.height;
            return new Vector3(rect.x * Screen.width + (v.x / (h * w / ht) + 1f) / 2f * w, rect.y * Screen.height + (v.y / h + 1f) / 2f * ht, v.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;

        /// <summary>
        /// Nothing is played here, whereas in Unity this starts playing the clip.
        /// </summary>
        public void Play() { }
    }

    public enum LightType
    {
        Spot,
        Directional,
        Point,
        Area
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public Color color { get; set; } = Color.white;
        public int cullingMask { get; set; } = -1;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public class Animation : Behaviour
    {
        // A blank animation holds no clips, so Play finds none.
        public bool Play(string animation) { return false; }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
        // Nothing is simulated, so no particle is ever alive.
        public bool isPlaying { get { return false; } }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// The force is ignored here and velocity stays as it was, whereas Unity applies it at the
        /// next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { }

        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.TransformPoint(centerOfMass));
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// A plain collider here has zero size at its object's position, whereas Unity gives the
        /// world-space box around the collider's shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// Rotation is ignored here, so a turned box keeps the box of its unturned scaled size,
        /// whereas Unity's world bounds enclose the rotated box.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }
    }

    public class SphereCollider : Collider
    {
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip { get; set; }
        public float extremumValue { get; set; }
        public float asymptoteSlip { get; set; }
        public float asymptoteValue { get; set; }
        public float stiffness { get; set; }
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    // No ground is simulated, so a wheel never touches any.
    public class WheelCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.1f;
        public JointSpring suspensionSpring { get; set; }
        public WheelFrictionCurve forwardFriction { get; set; }
        public WheelFrictionCurve sidewaysFriction { get; set; }
        public bool isGrounded { get { return false; } }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default(WheelHit);
            return false;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Rigidbody rigidbody;
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Renderer : Component
    {
        Material[] mShared = new Material[0];
        // The per-instance copies are the renderer's own, not copied with it.
        [NonSerialized] bool instanced;

        public Material[] sharedMaterials
        {
            get { return (Material[])mShared.Clone(); }
            set { mShared = (Material[])value.Clone(); instanced = false; }
        }

        // Unity copies the shared materials into instances at the first access.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < mShared.Length; i++) mShared[i] = new Material(mShared[i]) { name = mShared[i].name + " (Instance)" };
                    instanced = true;
                }
                return (Material[])mShared.Clone();
            }
        }

        // A renderer the code paints on holds a material; a blank one gets a blank material.
        public Material material
        {
            get
            {
                if (mShared.Length == 0) mShared = new[] { new Material("Default-Material") };
                return materials[0];
            }
        }

        /// <summary>
        /// The box here always has zero size at the object's position, whereas Unity's renderer
        /// bounds enclose the drawn mesh in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer
    {
    }
}
