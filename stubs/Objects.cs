// Stand-in for Unity's objects and components (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform, coroutines, the inspector attributes). Plain, written from the game's
// calls; not Unity's code. A destroyed object compares equal to null, as in Unity.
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
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o is null && this == null;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0) => Engine.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>A shallow copy of the object and its components, at the given pose.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only this object's own components are copied: child transforms are left out, and
            // fields that point at the original's components still point there after
            // MemberwiseClone. Unity's Instantiate copies the whole hierarchy and repoints such
            // references into the copy. The copy is also active whatever the original's state,
            // while Unity keeps the original's activeSelf.
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var copy = new GameObject(src.name + "(Clone)") { tag = src.tag, layer = src.layer };
            copy.transform.localScale = src.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in src.components)
                if (!(c is Transform)) copy.Attach(c.CloneFor(copy));
            return original is GameObject ? copy as T : copy.components.First(c => c.GetType() == original.GetType()) as T;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>
        /// No Awake or OnEnable is called here, while Unity's AddComponent runs Awake, and OnEnable
        /// when the object is active, before it returns.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t) Collect(child, list, includeInactive);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent to the scripts, as Unity does
        /// when an object's active state changes.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string t) => tag == t;

        /// <summary>Calls the named method, private too, on every script of this object; how the host
        /// delivers collision, trigger and animation-event messages.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A name that no script defines is skipped silently, while Unity's SendMessage, with
            // its default options, logs an error when there is no receiver.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Engine.FindMethod(mb.GetType(), methodName);
                if (m != null) m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public override string name { get => owner.name; set => owner.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        internal virtual Component CloneFor(GameObject go) => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield; the frame loop goes on with it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine co)
        {
            if (co != null) co.done = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits in real seconds, which time scale 0 does not stop.</summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        float resumeAt = float.MinValue;
        float Now => routine.Current is WaitForSecondsRealtime ? Time.realtimeSinceStartup : Time.time;
        Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready => !done && Now >= resumeAt - 1e-4f && (waitingFor == null || waitingFor.done);

        internal void Step()
        {
            if (owner == null || !owner.gameObject.activeInHierarchy || !routine.MoveNext()) { done = true; return; }
            waitingFor = routine.Current as Coroutine;
            resumeAt = routine.Current is WaitForSeconds w ? Now + w.seconds : float.MinValue;
        }
    }

    public enum Space { World, Self }

    /// <summary>A real hierarchy: local position, rotation and scale under an optional parent.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentT;
            set
            {
                // The world scale is not kept, since localScale stays as it is, while Unity's
                // parent setter also adjusts localScale to keep the world scale as close as it
                // can.
                Vector3 p = position;
                Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                parentT?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root => parentT == null ? this : parentT.root;

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(x, y, z), relativeTo);
        /// <summary>In Space.Self the axis is read in local coordinates, as Unity does.</summary>
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>
        /// Only a direct child with exactly this name is found, whereas Unity's Transform.Find also
        /// takes paths joined by '/' to reach deeper children.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n && !c.destroyed);
        public IEnumerator GetEnumerator() => children.Where(c => !c.destroyed).ToList().GetEnumerator();
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
