// Stand-in for the Unity engine (not the engine): its objects, components and the components that the
// game's scripts use, with only the members that they and the example host call. Nothing is drawn, heard
// or simulated beyond what is written here: each component keeps the state that the scripts set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;
        /// <summary>False when null or destroyed, as the engine's objects are.</summary>
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static void Destroy(Object o) {
            if (!o) return;
            o.destroyed = true;
            if (o is GameObject go) foreach (var c in go.components) c.destroyed = true;
        }
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
        public static Object FindObjectOfType(Type type) {
            foreach (var go in Engine.objects)
                if (go && go.active && go.GetComponent(type) is Component c) return c;
            return null;
        }
        /// <summary>Copies a GameObject and its components into the scene at the given place.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)");
            foreach (var c in source.components) {
                if (c is Transform) continue;
                var component = (Component)c.MemberwiseClone();
                component.gameObject = copy;
                copy.components.Add(component);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public readonly Transform transform;
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public static GameObject Find(string name) => Engine.objects.Find(go => go && go.active && go.name == name);
        public Component AddComponent(Type type) {
            // As in the engine, a constructor that throws is logged and the component is kept as far as it got.
            var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            Screen.constructing = c is MonoBehaviour;
            try {
                type.GetConstructor(Type.EmptyTypes).Invoke(c, null);
            } catch (TargetInvocationException e) {
                Engine.LogScriptException(e);
            } finally {
                Screen.constructing = false;
            }
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(c => c && type.IsInstanceOfType(c));
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public IEnumerable<Component> GetComponents() => components.FindAll(c => c);
        public void SetActive(bool value) => active = value;
        public Renderer renderer => GetComponent<Renderer>();
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Camera camera => GetComponent<Camera>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public GUIText guiText => GetComponent<GUIText>();
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public Renderer renderer => GetComponent<Renderer>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    /// <summary>
    /// The engine calls a script's Awake, Start, FixedUpdate, Update, LateUpdate, OnPreCull and OnGUI by name
    /// (Engine.Frame), so the scripts declare them as they like.
    /// </summary>
    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;
        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, at = Engine.time + time, rate = repeatRate, frame = Engine.frameCount });
        public void CancelInvoke() => Engine.routines.RemoveAll(r => r.owner == this && r.method != null);
    }

    public enum Space { World, Self }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
        public Vector3 forward {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Rotate(Vector3 eulerAngles, Space relativeTo) {
            var turn = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
            rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
        }
    }

    public class Camera : Behaviour {
        public Matrix4x4 projectionMatrix = Matrix4x4.Perspective(60f, (float)Screen.width / Screen.height, 0.3f, 1000f);
        /// <summary>World to camera space, where the camera looks down -z.</summary>
        public Matrix4x4 worldToCameraMatrix {
            get {
                var place = System.Numerics.Matrix4x4.CreateFromQuaternion(transform.rotation.q) * System.Numerics.Matrix4x4.CreateTranslation(transform.position.N);
                System.Numerics.Matrix4x4.Invert(place, out var inverted);
                return new Matrix4x4 { n = inverted * System.Numerics.Matrix4x4.CreateScale(1, 1, -1) };
            }
        }
    }

    public class AudioSource : Behaviour {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Texture : Object { }
    public class Material : Object { }

    public class Renderer : Component {
        public Material material;
    }

    /// <summary>size is the collider's extent in the world, as the scene gives it.</summary>
    public class Collider : Component {
        public Vector3 size;
        public Bounds bounds => new Bounds { center = transform.position, extents = size / 2 };
    }

    public class WheelCollider : Collider {
        public float brakeTorque;
    }

    /// <summary>Mass 1: a force changes the velocity, and each fixed step moves the transform by it.</summary>
    public class Rigidbody : Component {
        public Vector3 velocity;
        public void AddForce(Vector3 force) => velocity = velocity + force;
    }

    public class GUIText : Behaviour {
        public string text;
    }

    public class GUITexture : Behaviour {
        public Rect pixelInset;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute {
        public RequireComponent(Type requiredComponent) { }
    }
}
