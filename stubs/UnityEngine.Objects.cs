// Stand-in for the Unity engine's object model (objects, components, hierarchy, messages).
// It is not Unity: only the members the scripts call, enough for them to run frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Unlike Unity, the clone keeps the original's name without a "(Clone)" suffix.
        /// ShallowCopy also carries over every field, including private ones that Unity does not
        /// serialize and so leaves at their defaults in a clone.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(map);
            foreach (Object copy in map.Values)
            {
                Component component = copy as Component;
                if (component != null && !(component is Transform))
                {
                    component.Remap(map);
                }
            }
            clone.SendActivation();
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Instantiate(original);
            GameObject go = clone as GameObject ?? ((Component)(Object)clone).gameObject;
            // The rotation argument is ignored; Unity applies it to the clone's transform.
            go.transform.position = position;
            return clone;
        }

        /// <summary>
        /// Destruction takes effect at once and sends no OnDisable or OnDestroy; Unity defers it to
        /// the end of the current frame and calls those messages.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null, false);
                go.DestroyTree();
            }
            else if (obj is Component && ((Component)obj).gameObject != null)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
                obj.destroyed = true;
                EngineHost.coroutines.RemoveAll(c => c.owner == obj);
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a plain Transform to
            // objects that are not made for UI.
            components.Add(new RectTransform { gameObject = this });
            EngineHost.objects.Add(this);
            EngineHost.built.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Turning an object off sends no OnDisable and leaves its coroutines running; Unity sends
        /// OnDisable and stops the coroutines of its behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                SendActivation();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (!EngineHost.building && activeInHierarchy)
            {
                component.Activate();
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return c as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Inactive objects are searched too; Unity's default overload returns only components
        /// found on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// A message with no receiver passes silently; Unity's default options log an error for it.
        /// </summary>
        public void SendMessage(string method)
        {
            foreach (Component c in components.ToArray())
            {
                c.Send(method);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        // Awake (once) and OnEnable for every behaviour of this object and its active children.
        internal void SendActivation()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                c.Activate();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.SendActivation();
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(name);
            clone.active = active;
            map[this] = clone;
            Transform t = clone.transform;
            t.localPosition = transform.localPosition;
            t.localScale = transform.localScale;
            t.localEulerAngles = transform.localEulerAngles;
            ((RectTransform)t).sizeDelta = ((RectTransform)transform).sizeDelta;
            map[transform] = t;
            foreach (Component c in components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)c.ShallowCopy();
                copy.gameObject = clone;
                copy.ResetState();
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(map).transform.SetParent(t, false);
            }
            return clone;
        }

        internal void DestroyTree()
        {
            destroyed = true;
            EngineHost.objects.Remove(this);
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            EngineHost.coroutines.RemoveAll(c => c.owner.destroyed);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
        }
    }

    public class Component : Object
    {
        private GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return owner.GetComponentInChildren<T>();
        }

        internal virtual bool Enabled
        {
            get { return true; }
        }

        internal void ResetState()
        {
            awoken = false;
            started = false;
            destroyed = false;
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (Enabled)
            {
                Send("OnEnable");
            }
        }

        // Calls a message method (public or not, in this class or a base class) if the class has one.
        internal void Send(string method, params object[] args)
        {
            for (Type type = GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count <= args.Length)
                    {
                        object result = m.Invoke(this, count == 0 ? null : args);
                        if (result is IEnumerator && this is MonoBehaviour)
                        {
                            ((MonoBehaviour)this).StartCoroutine((IEnumerator)result);
                        }
                        return;
                    }
                }
            }
        }

        // After a clone: fields pointing into the original's hierarchy point into the clone's own.
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type type = GetType(); type != null && type.Assembly != typeof(Component).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(this);
                    Object target = value as Object;
                    if (target != null && map.ContainsKey(target))
                    {
                        f.SetValue(this, map[target]);
                    }
                    else if (value is IList && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        // Only generic lists are remapped, so arrays of objects keep pointing into
                        // the original hierarchy, whereas Unity also remaps references held in
                        // serialized arrays.
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in (IList)value)
                        {
                            copy.Add(item is Object && map.ContainsKey((Object)item) ? map[(Object)item] : item);
                        }
                        f.SetValue(this, copy);
                    }
                }
            }
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            // Only the world position is kept; Unity also keeps world rotation and scale when
            // worldPositionStays is true.
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // Rotation plays no part in this position; Unity rotates the local offset by the
            // parent's rotation.
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parentTransform.lossyScale;
                Vector3 offset = value - parentTransform.position;
                localPosition = new Vector3(scale.x == 0 ? offset.x : offset.x / scale.x, scale.y == 0 ? offset.y : offset.y / scale.y, scale.z == 0 ? offset.z : offset.z / scale.z);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        internal override bool Enabled
        {
            get { return enabled; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            EngineHost.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            EngineHost.coroutines.RemoveAll(c => c.owner == this);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        private IEnumerator routine;
        private object waitingFor;
        private double resumeAt;
        private int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get
            {
                if (waitingFor is Coroutine)
                {
                    return ((Coroutine)waitingFor).done;
                }
                if (waitingFor is WWW)
                {
                    return ((WWW)waitingFor).isDone;
                }
                return EngineHost.frameCount > frame && Time.realtimeSinceStartup >= resumeAt;
            }
        }

        internal void Step()
        {
            waitingFor = null;
            resumeAt = 0;
            frame = EngineHost.frameCount;
            if (!routine.MoveNext())
            {
                done = true;
                EngineHost.coroutines.Remove(this);
                return;
            }
            object current = routine.Current;
            if (current is WaitForSeconds)
            {
                // Waits in real time here; Unity's WaitForSeconds counts scaled game time.
                resumeAt = Time.realtimeSinceStartup + ((WaitForSeconds)current).seconds;
            }
            else if (current is IEnumerator)
            {
                waitingFor = owner.StartCoroutine((IEnumerator)current);
            }
            else if (current is Coroutine || current is WWW)
            {
                waitingFor = current;
            }
        }
    }
}
