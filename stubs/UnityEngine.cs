// Stand-in for the Unity engine, which no registry serves: not the engine, only the members that
// src/, example/ and tests/ call, and a frame loop (Engine) that the host drives as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 n => new N.Vector3(x, y, z);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => n.Length();
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.n * b.n);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(q));
        // Yaw, pitch, roll turns about Z first, then X, then Y, as the engine's Euler does.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        internal static Quaternion FromAxisAngle(float radians, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(axis.normalized.n, radians));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion r, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, r.q));
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
        public static Color operator +(Color c, Color d) => new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return a * (1 - t) + b * t;
        }
        public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public static class Mathf
    {
        public const float PI = MathF.PI, Deg2Rad = PI / 180;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Min(float a, float b) => MathF.Min(a, b);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);

        // A critically damped spring: smoothTime is roughly the time it takes to reach the target.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float omega = 2 / smoothTime, x = omega * Time.deltaTime;
            float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target, temp = (currentVelocity + omega * change) * Time.deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * decay;
            return target + (change + temp) * decay;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float value => random.Next(16777217) / 16777216f;
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output; Unity's Debug.Log writes to its console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Unity closes the player; this only sets Engine.quit, which ends Program.Main's command
        /// loop after the current command.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public class Object
    {
        /// <summary>
        /// A component's name is its own field here and stays null unless set; Unity's
        /// Component.name reads and writes its GameObject's name.
        /// </summary>
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = original as GameObject ?? (original as Component).gameObject;
            var copy = Copy(go, null);
            Engine.Wake();
            return original is Component c ? (T)(Object)copy.components[go.components.IndexOf(c)] : (T)(Object)copy;
        }

        static GameObject Copy(GameObject go, Transform parent)
        {
            var copy = new GameObject(go.name + (parent == null ? "(Clone)" : "")) { activeSelf = go.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localRotation = go.transform.localRotation;
            copy.transform.localScale = go.transform.localScale;
            // Components are shallow copies, so reference fields such as a Material, lists or
            // links to the original's children still point at the original's objects. Unity remaps
            // references inside the clone and copies serialized lists.
            foreach(var c in go.components.Skip(1)) copy.Add((Component)c.MemberwiseClone());
            foreach(var child in go.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be destroyed here, and its components get OnDisable but never
        /// OnDestroy. Unity's Destroy also takes a component and sends OnDestroy. As in Unity,
        /// removal waits for the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf { get; internal set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent when activation changes; Unity sends both.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if(value) Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Add(new T());
            Engine.Wake();
            return c;
        }

        internal T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            c.awake = c.started = false;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awake, started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() =>
            GetComponent<T>() is T c ? c : transform.parent == null ? default : transform.parent.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs to the first yield at once, as Unity does, but returns no Coroutine. It also starts
        /// on an inactive object, where Unity refuses.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // As in the engine, a destroyed behaviour starts no coroutine.
            if(!this) return;
            var r = new Engine.Routine { owner = this, steps = routine };
            Engine.routines.Add(r);
            Engine.Resume(r);
        }

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Unlike the engine's, this setter keeps the local pose: the host lays scenes out locally.
        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? p : parent.TransformPoint(p);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            if(parent != null) p = parent.InverseTransformPoint(p);
            return new Vector3((localRotation.inverse * (p - localPosition)).n / localScale.n);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7;

        /// <summary>
        /// There is no mass or ForceMode here; this equals Unity's default force mode only for a
        /// mass of 1.
        /// </summary>
        public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
        public void AddTorque(float x, float y, float z) => angularVelocity = angularVelocity + new Vector3(x, y, z) * Time.deltaTime;
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;

        /// <summary>
        /// There is no gravity, drag or collision here; a Unity body that is not kinematic falls
        /// under gravity by default.
        /// </summary>
        internal void Step(float dt)
        {
            if(isKinematic) return;
            transform.position = transform.position + velocity * dt;
            angularVelocity = angularVelocity.normalized * Mathf.Min(angularVelocity.magnitude, maxAngularVelocity);
            transform.rotation = Quaternion.FromAxisAngle(angularVelocity.magnitude * dt, angularVelocity) * transform.rotation;
        }
    }

    public class Material
    {
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color GetColor(string name) => colors[name];
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    // There is no art to animate: the state is only named.
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints the object's name instead of playing a clip.
        /// </summary>
        public void Play() => Console.WriteLine("sound: " + gameObject.name);
    }

    // The host's side: it registers the scene builder, presses keys and runs frames.
    public static class Engine
    {
        public static Action<string> builder;
        public static string scene;
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        static int frame;
        static bool building, inFrame;
        static string next;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float wake;
        }

        // A prefab is kept out of the scene: it gets no messages and outlasts scene loads.
        public static GameObject Prefab(GameObject go)
        {
            foreach(var o in go.Tree()) objects.Remove(o);
            return go;
        }

        public static void Press(KeyCode key) => Input.down.Add(key);

        internal static void Load(string name)
        {
            if(inFrame)
            {
                next = name;
                return;
            }
            doomed.AddRange(objects);
            Flush();
            scene = name;
            building = true;
            builder(name);
            building = false;
            Wake();
        }

        internal static void Wake()
        {
            if(building) return;
            foreach(var c in objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToArray()).Where(c => !c.awake))
            {
                c.awake = true;
                Send(c, "Awake");
            }
        }

        internal static void Resume(Routine r)
        {
            if(!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            // Anything but WaitForSeconds, WaitForEndOfFrame included, resumes after the next
            // frame's Update; Unity resumes WaitForEndOfFrame at the end of the same frame.
            r.wake = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
        }

        static IEnumerable<Component> Live() => objects.ToArray().Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.ToArray()).Where(c => c.awake && (c as Behaviour)?.enabled != false);

        /// <summary>
        /// Only the component's own methods and inherited public or protected ones are found,
        /// because a NonPublic lookup skips a base type's private methods. Unity also calls a
        /// private Awake or Update declared in a base class.
        /// </summary>
        static void Send(Component c, string message) =>
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(c, null);

        static void Broadcast(string message)
        {
            foreach(var c in Live()) if(c.started) Send(c, message);
        }

        public static void Frame(float dt)
        {
            inFrame = true;
            frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            foreach(var c in Live().Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            Broadcast("FixedUpdate");
            foreach(var body in Live().OfType<Rigidbody>()) body.Step(dt);
            Broadcast("Update");
            foreach(var r in routines.ToArray()) if(routines.Contains(r) && frame > r.frame && Time.time >= r.wake) Resume(r);
            DG.Tweening.DOTween.Step(dt);
            Broadcast("LateUpdate");
            Input.down.Clear();
            Flush();
            inFrame = false;
            if(next == null) return;
            var name = next;
            next = null;
            Load(name);
        }

        static void Flush()
        {
            var gone = doomed.SelectMany(o => o.Tree()).Distinct().ToList();
            doomed.Clear();
            foreach(var c in Live().Where(c => gone.Contains(c.gameObject))) Send(c, "OnDisable");
            foreach(var o in gone)
            {
                objects.Remove(o);
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            routines.RemoveAll(r => r.owner.destroyed);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
