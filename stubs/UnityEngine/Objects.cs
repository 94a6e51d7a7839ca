// Stand-in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Copy(original as GameObject);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // When T is a component type, the copy is a GameObject, so this returns null. Unity
            // returns the matching component of the copy.
            return copy as T;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Engine.Later(Engine.now + t, obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).transform.root.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, kept, prefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.Trace("active " + name + " " + (value ? "true" : "false"));
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T found) return found;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        /// <summary>
        /// The name is matched whole here. Unity reads a name containing '/' as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Engine.FindActive(go => go.name == name); }
        public static GameObject FindWithTag(string tag) { return Engine.FindActive(go => go.tag == tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } internal set { gameObjectField = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; Engine.Refresh(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.now + time, repeat = repeatRate });
        }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Advance();
            if (!coroutine.done) Engine.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int yieldFrame;
        internal double yieldTime;

        internal bool Ready()
        {
            object wait = routine.Current;
            if (Engine.frame <= yieldFrame) return false;
            if (wait is WaitForSeconds seconds) return Engine.now >= yieldTime + seconds.seconds - 1e-6;
            return !(wait is Coroutine inner) || inner.done;
        }

        internal void Advance()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogError(e);
            }
            yieldFrame = Engine.frame;
            yieldTime = Engine.now;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentField; } }
        public Transform root { get { return parent == null ? this : parent.root; } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
            localScale = newParent == null ? worldScale : Vector3.Scale(worldScale, Inverse(newParent.lossyScale));
            Engine.Trace("parent " + name + " " + (newParent == null ? "none" : newParent.name));
        }

        static Vector3 Inverse(Vector3 scale) { return new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z); }

        /// <summary>
        /// Only direct children are matched, by whole name. Unity also takes a '/'-separated path
        /// to reach deeper children.
        /// </summary>
        public Transform Find(string childName) { return children.Find(child => child.name == childName); }
        public Transform GetChild(int index) { return children[index]; }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }
}
