// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and their frames.
// It is not the engine: no renderer, no collision detection, no gravity. A host builds the objects
// a scene would hold and calls Engine.RunFrame() for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be copied here; passing a component fails this cast, unlike
            // Unity, which copies the component's GameObject and returns the copied component.
            return (T)(Object)Engine.Clone((GameObject)(Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Clone((GameObject)(Object)original, null);
            // The rotation argument is ignored here, unlike Unity, which gives the copy that
            // rotation.
            copy.transform.position = position;
            return (T)(Object)copy;
        }

        /// <summary>Removes a GameObject with its children, or one component, at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.toDestroy.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public void SetActive(bool value)
        {
            active = value;
            // Only Awake is run here; Unity also calls OnEnable and OnDisable when an object's
            // active state changes.
            Wake();
        }

        /// <summary>Runs Awake on each behaviour that is newly active in this hierarchy.</summary>
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.WakeUp();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Wake();
        }

        /// <summary>Public list and array fields start empty, as the editor saves them.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            foreach (FieldInfo f in typeof(T).GetFields())
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            Attach(c);
            if (c is MonoBehaviour b && activeInHierarchy) b.WakeUp();
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.live.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        /// <summary>Calls the named method, private ones too, on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A missing method is skipped silently here, while Unity by default logs an error if
            // no behaviour on the object has it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => _parent;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // World position here adds only the parents' positions and ignores their rotation and
            // scale, unlike Unity.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        float angleZ => localEulerAngles.z + (_parent == null ? 0 : _parent.angleZ);
        float angle => angleZ * (float)Math.PI / 180;

        /// <summary>Only the z angle turns objects in this stand-in; setting right turns it to face that way.</summary>
        public Vector3 right
        {
            get => new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle));
            set => localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y,
                (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI) - (_parent == null ? 0 : _parent.angleZ));
        }

        public Vector3 up => new Vector3(-(float)Math.Sin(angle), (float)Math.Cos(angle));

        /// <summary>Keeps the world position, as the engine's default does.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Attach(parent);
            position = world;
        }

        internal void Attach(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        bool awoken;
        internal bool started;

        internal void WakeUp()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake", null);
        }

        internal void Call(string methodName, object value)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo m))
            {
                for (Type t = GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                methods[(GetType(), methodName)] = m;
            }
            object[] args = m?.GetParameters().Length == 1 ? new[] { value } : null;
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Runs the routine to its first yield at once; the frames resume it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            if (c.Step()) Engine.coroutines.Add(c);
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        float until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready => Engine.frame > frame && Time.time + 0.0001f >= until;

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            frame = Engine.frame;
            until = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The stand-in's frame loop, and how Instantiate copies a hierarchy.</summary>
    public static class Engine
    {
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int frame;

        /// <summary>One frame: FixedUpdate pass, physics step, Update pass, coroutines, destroys.</summary>
        public static void RunFrame()
        {
            frame++;
            // Every frame advances time by exactly one fixed step and runs one FixedUpdate pass,
            // unlike Unity, where frame length varies and a frame may run no FixedUpdate or
            // several.
            Time.time = frame * Time.fixedDeltaTime;
            Input.NextFrame();
            Pass("FixedUpdate");
            Rigidbody.Step();
            Pass("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                // Only a destroyed owner ends a coroutine here; Unity also stops an object's
                // coroutines when the object is deactivated.
                if (c.owner.destroyed) coroutines.Remove(c);
                else if (c.Ready && !c.Step()) coroutines.Remove(c);
            }
            foreach (Object o in toDestroy.ToList()) Kill(o);
            toDestroy.Clear();
        }

        static void Pass(string methodName)
        {
            for (int i = 0; i < live.Count; i++)
            {
                if (!(live[i] is MonoBehaviour b) || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start", null);
                }
                b.Call(methodName, null);
            }
        }

        internal static void Kill(Object o)
        {
            if (o.destroyed) return;
            // No OnDisable or OnDestroy is called on destroyed behaviours here, unlike Unity.
            o.destroyed = true;
            if (o is GameObject go)
            {
                go.transform.Attach(null);
                foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
                foreach (Component c in go.components.ToList()) Kill(c);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                live.Remove(c);
                coroutines.RemoveAll(r => ReferenceEquals(r.owner, o));
            }
        }

        /// <summary>
        /// Copies the hierarchy: fresh components with their public fields copied, and references
        /// into the hierarchy pointed at the copies. The copy's root starts active.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CloneObject(original, map, pairs);
            copy.name = original.name + "(Clone)";
            copy.SetActive(false);
            foreach ((Component from, Component to) in pairs)
            {
                foreach (FieldInfo f in from.GetType().GetFields())
                {
                    // Only public fields are copied here, so private fields marked SerializeField
                    // keep their defaults in the copy, unlike Unity, which copies them.
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            copy.transform.Attach(parent);
            // The copy always ends active here, unlike Unity, where a copy of an inactive object
            // stays inactive.
            copy.SetActive(true);
            return copy;
        }

        static GameObject CloneObject(GameObject original, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            pairs.Add((original.transform, copy.transform));
            foreach (Component c in original.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in original.transform.children)
            {
                CloneObject(child.gameObject, map, pairs).transform.Attach(copy.transform);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object c) ? c : o;
                case string _: return value;
                case Array a:
                    Array array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    IList list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object item in l) list.Add(CopyValue(item, map));
                    return list;
            }
            Type t = value.GetType();
            if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false)) return value;
            object copy = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in t.GetFields()) f.SetValue(copy, CopyValue(f.GetValue(value), map));
            return copy;
        }
    }
}
