// A plain stand-in for the Unity engine: objects, components and the state they keep.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False for null and, as in the engine, once destroyed.
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroys.Add(obj);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;

        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is called, and Awake waits for the
        /// next Step, where Unity runs these at once.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        internal readonly List<Coroutine> coroutines = new();

        // Runs the routine at once up to its first yield; each yield waits a frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, frame = Engine.frameCount };
            // Whatever the routine yields, even a WaitForSeconds, waits one frame here; Unity
            // honours the yield instruction.
            if (routine.MoveNext()) coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal int frame;
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private N.Quaternion localRotation = N.Quaternion.Identity;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        // Setting it keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                parentTransform = value;
                localRotation = value == null ? worldRotation : N.Quaternion.Inverse(value.rotation) * worldRotation;
                // localScale is kept as it was; Unity also adjusts it so the world scale stays the
                // same.
                position = worldPosition;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.ToWorld(localPosition);
            set => localPosition = parent == null ? value : parent.ToLocal(value);
        }

        public Vector3 forward => From(N.Vector3.Transform(N.Vector3.UnitZ, rotation));

        private N.Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            const float radians = System.MathF.PI / 180;
            localRotation *= N.Quaternion.CreateFromYawPitchRoll(eulers.y * radians, eulers.x * radians, eulers.z * radians);
        }

        internal bool IsUnder(Transform other) => this == other || parent != null && parent.IsUnder(other);

        private Vector3 ToWorld(Vector3 point)
        {
            var inParent = localPosition + From(N.Vector3.Transform(To(point) * To(localScale), localRotation));
            return parent == null ? inParent : parent.ToWorld(inParent);
        }

        private Vector3 ToLocal(Vector3 point)
        {
            var inParent = parent == null ? point : parent.ToLocal(point);
            return From(N.Vector3.Transform(To(inParent - localPosition), N.Quaternion.Inverse(localRotation)) / To(localScale));
        }

        private static N.Vector3 To(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        private static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop here; in Unity a source with no clip does not play, and
        /// one with a clip stops when a clip that does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount => positions.Length;

        public void SetPositions(Vector3[] positions) => this.positions = (Vector3[])positions.Clone();
        public Vector3 GetPosition(int index) => positions[index];
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}
