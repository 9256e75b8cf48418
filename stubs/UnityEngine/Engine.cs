// Stand-in for the Unity engine: attributes, Debug, Application, PlayerPrefs, Screen, Input, Camera,
// physics without a physics engine (contacts come from the host), rendering, audio and animation
// components kept as plain state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class Debug
    {
        /// <summary>
        /// Log and LogWarning print nothing here, where Unity writes both to the console and the
        /// player log.
        /// </summary>
        public static void Log(object message) { }
        public static void LogWarning(object message) { }
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void LogException(Exception e)
        {
            // Besides printing, this keeps the exception in PlayerLoop.Errors, which Unity's
            // LogException does not do.
            PlayerLoop.Errors.Add(e);
            string where = string.Join("\n", (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection")).Take(2));
            Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + where);
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        static string dataPath;

        /// <summary>The save folder: the environment variable SAVE_DIR, else ./save.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("SAVE_DIR") ?? "save");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        /// <summary>The host points the save folder elsewhere (tests use a temporary folder).</summary>
        public static void SetPersistentDataPath(string path)
        {
            dataPath = Path.GetFullPath(path);
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.Reload();
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Fixed values: the platform is always IPhonePlayer and the identifier and version never
        /// change, where Unity reports the running build's.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.IPhonePlayer;
        public static string identifier => "com.example.game";
        public static string version => "1.0";
        public static bool isPlaying => true;

        /// <summary>Every URL the game asked to open, newest last.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        /// <summary>
        /// Only records the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => OpenedURLs.Add(url);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));

        /// <summary>
        /// Every change is written to the file at once, while Unity writes PlayerPrefs only on Save
        /// or when the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;
    }

    public static class Screen
    {
        /// <summary>
        /// Plain writable fields that start at 750 by 1334 and change only when set, where Unity's
        /// are read-only properties of the real screen.
        /// </summary>
        public static int width = 750;
        public static int height = 1334;
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing, where Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { }
        public static void StopActivityIndicator() { }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input as the host feeds it: one finger, which the mouse follows.</summary>
    public static class Input
    {
        static readonly List<Touch> current = new List<Touch>();
        static bool buttonDown, buttonHeld, buttonUp;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => current.Count;
        public static Touch[] touches => current.ToArray();
        public static Touch GetTouch(int index) => current[index];
        /// <summary>
        /// Only button 0 is ever pressed here; any other button always reads false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButton(int button) => button == 0 && buttonHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;

        /// <summary>The host puts a finger down, moves it or lifts it, for the next frame.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            Vector2 last = current.Count > 0 ? current[0].position : position;
            current.Clear();
            current.Add(new Touch { position = position, deltaPosition = position - last, phase = phase });
            mousePosition = position;
            buttonDown = phase == TouchPhase.Began;
            buttonUp = phase == TouchPhase.Ended;
            buttonHeld = phase != TouchPhase.Ended;
        }

        internal static void EndFrame()
        {
            buttonDown = buttonUp = false;
            if (current.Count == 0) return;
            Touch t = current[0];
            current.Clear();
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) return;
            t.phase = TouchPhase.Stationary;
            t.deltaPosition = Vector2.zero;
            current.Add(t);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    /// <summary>No physics engine: the queries are plain geometry against the active colliders, each taken
    /// as an axis-aligned box (BoxCollider, or the object's scale) or a sphere (SphereCollider).</summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const int DefaultMask = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Cast(ray.origin, ray.direction, 0, maxDistance, layerMask, out hit);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Cast(ray.origin, ray.direction, 0, maxDistance, DefaultMask, out hit);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Cast(origin, direction, 0, maxDistance, DefaultMask, out hit);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) => Cast(origin, direction, radius, maxDistance, layerMask, out hit);

        public static Collider[] OverlapSphere(Vector3 position, float radius)
            => Colliders(DefaultMask).Where(c => Distance(c, position) <= radius).ToArray();

        static IEnumerable<Collider> Colliders(int layerMask)
            => Object.FindObjectsOfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);

        // A sphere collider as (centre, radius); any other as (centre, half size) of its box.
        static Vector3 Centre(Collider c) => c is BoxCollider b ? c.transform.TransformPoint(b.center) : c.transform.position;

        /// <summary>
        /// Boxes stay aligned with the world axes and the object's rotation is ignored, where
        /// Unity's box colliders turn with their transform.
        /// </summary>
        static Vector3 HalfSize(Collider c)
        {
            Vector3 s = c.transform.lossyScale;
            Vector3 size = c is BoxCollider b ? b.size : Vector3.one;
            return new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) / 2;
        }

        /// <summary>
        /// Scaled by the larger of the x and z scales only; Unity takes the largest of all three
        /// axes, y included.
        /// </summary>
        static float Radius(SphereCollider c) => c.radius * Mathf.Max(Mathf.Abs(c.transform.lossyScale.x), Mathf.Abs(c.transform.lossyScale.z));

        static float Distance(Collider c, Vector3 p)
        {
            Vector3 centre = Centre(c);
            if (c is SphereCollider sc) return Mathf.Max(0, Vector3.Distance(p, centre) - Radius(sc));
            Vector3 h = HalfSize(c), d = p - centre;
            Vector3 outside = new Vector3(Mathf.Max(0, Mathf.Abs(d.x) - h.x), Mathf.Max(0, Mathf.Abs(d.y) - h.y), Mathf.Max(0, Mathf.Abs(d.z) - h.z));
            return outside.magnitude;
        }

        // The nearest collider along the ray, the shapes grown by the cast's radius.
        static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 centre = Centre(c);
                float t;
                Vector3 normal;
                if (c is SphereCollider sc)
                {
                    float r = Radius(sc) + radius;
                    Vector3 oc = origin - centre;
                    float b = Vector3.Dot(oc, dir), disc = b * b - (oc.sqrMagnitude - r * r);
                    // As the engine's casts do, a shape the cast starts inside is not hit.
                    if (disc < 0 || oc.sqrMagnitude < r * r) continue;
                    t = -b - Mathf.Sqrt(disc);
                    if (t < 0) continue;
                    normal = (origin + dir * t - centre).normalized;
                }
                else
                {
                    Vector3 h = HalfSize(c) + Vector3.one * radius;
                    float near = float.NegativeInfinity, far = float.PositiveInfinity;
                    int axis = 0;
                    bool miss = false;
                    for (int i = 0; i < 3 && !miss; i++)
                    {
                        float o = origin[i] - centre[i];
                        if (Mathf.Abs(dir[i]) < 1e-6f) { miss = Mathf.Abs(o) > h[i]; continue; }
                        float t1 = (-h[i] - o) / dir[i], t2 = (h[i] - o) / dir[i];
                        if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                        if (t1 > near) { near = t1; axis = i; }
                        far = Mathf.Min(far, t2);
                        miss = near > far;
                    }
                    if (miss || far < 0 || near < 0) continue;
                    t = near;
                    normal = Vector3.zero;
                    normal[axis] = -Mathf.Sign(dir[axis]);
                }
                if (t > best) continue;
                best = t;
                hit = new RaycastHit { point = origin + dir * t - normal * radius, normal = normal, distance = t, collider = c };
            }
            return hit.collider != null;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    /// <summary>Keeps its velocity and moves its transform by it each fixed step; no collisions.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyConstraints constraints;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * Time.fixedDeltaTime / mass; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>
        /// upwardsModifier is ignored and the push runs only along the line from the explosion,
        /// where Unity lifts the point it pushes from.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 d = position - explosionPosition;
            float falloff = explosionRadius > 0 ? Mathf.Clamp01(1 - d.magnitude / explosionRadius) : 1;
            AddForce(d.normalized * explosionForce * falloff, ForceMode.Force);
        }

        public void Sleep() { velocity = angularVelocity = Vector3.zero; }
        public void WakeUp() { }

        /// <summary>
        /// Only the velocity moves the body: gravity, angular velocity and rotation are never
        /// applied here, unlike Unity.
        /// </summary>
        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            if (drag > 0) velocity *= Mathf.Clamp01(1 - drag * dt);
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            transform.position += v * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>A contact the host reports: the other object and how fast they met.</summary>
    public class Collision
    {
        public Collision(GameObject other, Vector3 relativeVelocity) { gameObject = other; this.relativeVelocity = relativeVelocity; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collider collider => gameObject.GetComponent<Collider>();
        public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
        public Vector3 relativeVelocity { get; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;

        /// <summary>
        /// Falls back to any camera when none is tagged MainCamera; Unity's Camera.main gives null
        /// then.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();

        // A fixed projection: the screen's centre looks along the camera's forward, 100 pixels a unit.
        const float PixelsPerUnit = 100f;

        /// <summary>
        /// fieldOfView and orthographicSize are ignored and every ray from ScreenPointToRay runs
        /// parallel to the camera's forward, unlike Unity's perspective projection; a point 1 unit
        /// right of the camera on a 750-wide screen lands at x = 375 + 100 = 475.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            return new Vector3(Screen.width / 2f + local.x * PixelsPerUnit, Screen.height / 2f + local.y * PixelsPerUnit, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 local = new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, 0);
            return new Ray(transform.TransformPoint(local), transform.forward);
        }
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }

        public Color GetColor(string property) => property == "_Color" ? color : colors.TryGetValue(property, out Color c) ? c : Color.black;
        public void SetColor(string property, Color value) { if (property == "_Color") color = value; else colors[property] = value; }
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        /// <summary>
        /// A texture set under any property but _MainTex is dropped, where Unity keeps it.
        /// </summary>
        public void SetTexture(string property, Texture texture) { if (property == "_MainTex") mainTexture = texture; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material[] sharedMaterials;
        [NonSerialized] bool ownMaterials;

        // As the engine does: reading material makes this renderer's own copy.
        public Material material
        {
            get { OwnMaterials(); return sharedMaterial; }
            set { sharedMaterial = value; ownMaterials = true; }
        }

        public Material[] materials
        {
            get { OwnMaterials(); return sharedMaterials; }
            set { sharedMaterials = value; sharedMaterial = value.FirstOrDefault(); ownMaterials = true; }
        }

        void OwnMaterials()
        {
            if (ownMaterials) return;
            ownMaterials = true;
            if (sharedMaterials == null || sharedMaterials.Length == 0) sharedMaterials = new[] { sharedMaterial ?? new Material() };
            sharedMaterials = sharedMaterials.Select(m => new Material(m ?? new Material())).ToArray();
            sharedMaterial = sharedMaterials[0];
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 1f;
        public AnimationCurve widthCurve;
        public Gradient colorGradient;
        public bool emitting = true;
        public void Clear() { }
    }

    [Serializable] public class AnimationCurve { }

    [Serializable] public class Gradient { }

    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause because no clip ever ends here; in Unity it
        /// turns false when a non-looping clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
        public float range = 10f;
        public float spotAngle = 30f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        /// <summary>The state last played, kept for whoever reads it.</summary>
        public string currentState;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        /// <summary>
        /// No state machine runs: parameters never cause a transition, and a trigger stays set
        /// until ResetTrigger, where Unity clears it when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void Play(string stateName) => currentState = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;
        public void Rebind() { }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool loop;
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Clear() { }
        public void Emit(int count) { }
        /// <summary>
        /// With no particles, only a playing looping system is alive; in Unity a system stays alive
        /// until its last particle dies.
        /// </summary>
        public bool IsAlive() => playing && loop;
        public bool IsAlive(bool withChildren) => IsAlive();
        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);

        internal readonly List<Burst> bursts = new List<Burst>();
        internal Color startColor = Color.white;

        public struct Burst
        {
            public float time;
            public short minCount, maxCount;
            public Burst(float time, short count) { this.time = time; minCount = maxCount = count; }
            public Burst(float time, short min, short max) { this.time = time; minCount = min; maxCount = max; }
            /// <summary>
            /// cycleCount and repeatInterval are ignored, where Unity repeats the burst by them.
            /// </summary>
            public Burst(float time, float count, int cycleCount, float repeatInterval) : this(time, (short)count) { }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem p) { system = p; }
            /// <summary>
            /// enabled lives only in this struct copy and never reaches the system, while Unity's
            /// module writes it through.
            /// </summary>
            public bool enabled { get; set; }
            public void SetBursts(Burst[] bursts) { system.bursts.Clear(); system.bursts.AddRange(bursts); }
            public int burstCount => system.bursts.Count;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem p) { system = p; }
            public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Main", buildIndex = 0 };

        public static Scene GetActiveScene() => active;

        /// <summary>At the end of the frame: every object not kept by DontDestroyOnLoad goes, then the host builds the scene again.</summary>
        public static void LoadScene(string sceneName) { active = new Scene { name = sceneName }; PlayerLoop.RequestLoad(sceneName); }

        /// <summary>
        /// Loading by index keeps the active scene's name, so the host rebuilds that scene whatever
        /// the index; Unity loads the scene at that index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { active = new Scene { name = active.name, buildIndex = sceneBuildIndex }; PlayerLoop.RequestLoad(active.name); }
    }
}

namespace UnityEngine.iOS
{
    public static class Device
    {
        /// <summary>How many times the game asked for the store's review prompt.</summary>
        public static int StoreReviewsRequested;

        /// <summary>
        /// Only counts the request and always returns true; Unity asks the device to show the
        /// review prompt.
        /// </summary>
        public static bool RequestStoreReview() { StoreReviewsRequested++; return true; }
    }
}
