// Stand-in for the Unity engine, which is not rebuilt: the members that Util and the project's
// own classes call, plain, so that the project's code runs outside the engine. The host (the
// example or a test) builds the scene and ticks the frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Takes effect at once here and runs no OnDestroy, while Unity destroys at the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj) {
            Component component = obj as Component;
            if (component != null) {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            GameObject go = (GameObject)obj;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.Unload();
        }

        /// <summary>
        /// Clones are shallow copies whose Awake is not run, and their fields that point into the
        /// original still do. Unity runs Awake on the copies and remaps such references to the
        /// copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.layer = source.layer;
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (Component component in source.components) {
                if (component is Transform) continue;
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in from.children) {
                Instantiate(child.gameObject).transform.Attach(to);
            }
            return copy as T;
        }

        public static implicit operator bool(Object obj) {
            return obj != null && !obj.destroyed;
        }
    }

    public sealed class GameObject : Object {
        static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform;
        public int layer;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// A name containing / is matched whole here, where Unity's Find takes it as a path.
        /// </summary>
        public static GameObject Find(string name) {
            return scene.Find(go => go.name == name);
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component component in components) {
                if (component is T) return (T)component;
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component {
            List<T> found = new List<T>();
            foreach (Component component in components) {
                if (component is T) found.Add((T)component);
            }
            return found.ToArray();
        }

        // Runs the new component's Awake, as the engine does.
        public T AddComponent<T>() where T : Component {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            // Only Awake is run, while Unity also runs OnEnable at once and Start before the
            // component's first frame.
            MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (awake != null) awake.Invoke(component, null);
            return component;
        }

        internal void Unload() {
            destroyed = true;
            scene.Remove(this);
            foreach (Component component in components) component.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.Unload();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
    }

    public class Collider : Component {
        public bool enabled = true;
    }

    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        // Setting the parent keeps the world position, as the engine does.
        public Transform parent {
            get { return _parent; }
            set {
                Vector3 world = position;
                Attach(value);
                position = world;
            }
        }

        internal void Attach(Transform parent) {
            if (_parent != null) _parent.children.Remove(this);
            _parent = parent;
            if (parent != null) parent.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) {
            return children[index];
        }

        public Transform Find(string path) {
            Transform found = this;
            foreach (string part in path.Split('/')) {
                found = found.children.Find(child => child.name == part);
                if (found == null) return null;
            }
            return found;
        }

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set {
                Quaternion world = Quaternion.Euler(value);
                localRotation = _parent == null ? world : Quaternion.Inverse(_parent.rotation) * world;
            }
        }

        public Vector3 localEulerAngles {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 local = _parent == null ? point : _parent.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public override string ToString() {
            return string.Format("({0:F1}, {1:F1})", x, y);
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 Scale(Vector3 a, Vector3 b) {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) {
            return a + (b - a) * t;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Quaternion {
        const float Rad = (float)(Math.PI / 180);
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            float half = angle * Rad / 2, s = (float)Math.Sin(half) / axis.magnitude;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        // The engine's order: about z, then x, then y.
        public static Quaternion Euler(Vector3 euler) {
            return AngleAxis(euler.y, new Vector3(0, 1, 0)) * AngleAxis(euler.x, new Vector3(1, 0, 0)) * AngleAxis(euler.z, Vector3.forward);
        }

        public Vector3 eulerAngles {
            get {
                double sinX = Math.Max(-1, Math.Min(1, 2 * (w * x - y * z)));
                double ex = Math.Asin(sinX);
                double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(double radians) {
            // Rounded to four decimals here, which Unity does not do.
            float d = (float)Math.Round(radians / Rad, 4) % 360;
            return d < 0 ? d + 360 : d;
        }

        public static Quaternion Inverse(Quaternion q) {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void LogError(object message) {
            Console.Error.WriteLine(message);
        }
    }

    public enum RuntimePlatform {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum NetworkReachability {
        NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2
    }

    public enum FontStyle {
        Normal, Bold, Italic, BoldAndItalic
    }

    // What the device and the player give; the host may set the fields.
    public static class Application {
        public static event Action quitting;
        public static bool isMobilePlatform = false;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string dataPath = AppContext.BaseDirectory.Replace('\\', '/').TrimEnd('/');
        public static string streamingAssetsPath = dataPath + "/StreamingAssets";
        public static string persistentDataPath = dataPath + "/Persistent";
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Only raises quitting here and the process goes on, while Unity's player raises it and
        /// then exits.
        /// </summary>
        public static void Quit() {
            if (quitting != null) quitting();
        }

        // The device's handler for a link.
        public static void OpenURL(string url) {
            // Only prints here, where Unity hands the link to the device.
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) {
            return random.Next(min, max);
        }

        public static float Range(float min, float max) {
            return min + (max - min) * (random.Next(0x1000001) / (float)0x1000000);
        }
    }

    public class Texture {
        public int width, height;
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
        }

        // Takes the size from a PNG header; other data is refused.
        public bool LoadImage(byte[] data) {
            // Unity's LoadImage also takes JPG data and decodes the pixels into the texture, which
            // this stub never does.
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data.Length < 24) return false;
            for (int i = 0; i < signature.Length; i++) {
                if (data[i] != signature[i]) return false;
            }
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public static class SystemInfo {
        /// <summary>
        /// The machine name here, not the per-device identifier Unity derives.
        /// </summary>
        public static string deviceUniqueIdentifier = Environment.MachineName;
    }

    // The assets a built game ships: the host hands them in by path.
    public static class Resources {
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object {
            Object asset;
            assets.TryGetValue(path, out asset);
            return asset as T;
        }

        /// <summary>
        /// Does nothing here, while Unity unloads the assets that nothing refers to and returns an
        /// operation to wait on.
        /// </summary>
        public static void UnloadUnusedAssets() {
        }
    }
}
