// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// It keeps Unity's life cycle: Awake when a component first becomes active, Start before its first Update,
// Update every frame (run by SceneRunner), coroutines that run at once up to their first yield and stop
// with their object. Destroyed objects compare equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Copies the whole object tree of original under parent; references inside the copy point at the copy.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(map);
            foreach (Object item in map.Values)
            {
                if (item is Component component)
                {
                    component.Remap(map);
                }
            }
            copy.transform.SetParent(parent, false);
            return (T)map[original];
        }

        /// <summary>
        /// Unity's Destroy waits until the end of the current frame; this stub destroys at once,
        /// through DestroyImmediate.
        /// </summary>
        public static void Destroy(Object obj)
        {
            DestroyImmediate(obj);
        }

        /// <summary>The game destroys only whole objects, with their children.</summary>
        public static void DestroyImmediate(Object obj)
        {
            (obj as GameObject)?.DestroyTree();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            OnActiveChanged(was);
        }

        internal void OnActiveChanged(bool wasActive)
        {
            if (!wasActive && activeInHierarchy)
            {
                Activate();
            }
            else if (wasActive && !activeInHierarchy)
            {
                ForEachInTree(g => g.components.ForEach(c => (c as MonoBehaviour)?.StopAllCoroutines()));
            }
        }

        // Awake, in tree order, for every component that becomes active for the first time.
        void Activate()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awoken && activeInHierarchy)
                {
                    behaviour.awoken = true;
                    behaviour.Invoke("Awake");
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Activate();
            }
        }

        internal void ForEachInTree(Action<GameObject> action)
        {
            action(this);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.ForEachInTree(action);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            if (component is Transform newTransform)
            {
                // The new transform takes the old one's place among its siblings.
                newTransform.gameObject = this;
                newTransform.localPosition = transform.localPosition;
                newTransform.parentTransform = transform.parentTransform;
                newTransform.children = transform.children;
                newTransform.children.ForEach(c => c.parentTransform = newTransform);
                List<Transform> siblings = transform.parentTransform?.children;
                if (siblings != null)
                {
                    siblings[siblings.IndexOf(transform)] = newTransform;
                }
                transform = newTransform;
                return component;
            }
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.all.Add(behaviour);
                if (activeInHierarchy)
                {
                    behaviour.awoken = true;
                    // Only Awake is called here and in Activate. Unity also calls OnEnable right
                    // after Awake when a component becomes active.
                    behaviour.Invoke("Awake");
                }
            }
            return component;
        }

        public T GetComponent<T>()
        {
            if (transform is T t)
            {
                return t;
            }
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            // A component without the named method is skipped in silence. Unity's SendMessage, by
            // default, logs an error when no receiver is found.
            foreach (Component component in components.ToArray())
            {
                (component as MonoBehaviour)?.Invoke(methodName);
            }
        }

        public static GameObject Find(string name)
        {
            return all.Find(g => g.name == name && g.activeInHierarchy);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform = (Transform)transform.Copy(copy);
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in components)
            {
                Component c = component.Copy(copy);
                copy.components.Add(c);
                map[component] = c;
                if (c is MonoBehaviour behaviour)
                {
                    MonoBehaviour.all.Add(behaviour);
                }
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CloneTree(map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            transform.SetParent(null, true);
            ForEachInTree(g =>
            {
                g.components.ForEach(c => c.Kill());
                g.destroyed = true;
                g.transform.destroyed = true;
                all.Remove(g);
            });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.ResetCopy();
            return c;
        }

        internal virtual void ResetCopy()
        {
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }

        // Points every reference field at the copy of what it referred to, where one exists.
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type type = GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(this) is Object value && map.TryGetValue(value, out Object copy))
                    {
                        field.SetValue(this, copy);
                    }
                }
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeTime;
        internal int resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal void Invoke(string methodName)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(GetType(), methodName)] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
            // Every yield, WaitForEndOfFrame included, resumes on a later frame. Unity resumes
            // WaitForEndOfFrame at the end of the same frame.
            coroutine.resumeFrame = Time.frameCount + 1;
        }

        internal override void ResetCopy()
        {
            awoken = false;
            started = false;
            coroutines = new List<Coroutine>();
        }

        internal override void Kill()
        {
            // Unity calls OnDestroy on a destroyed MonoBehaviour that had awoken. This stub
            // invokes nothing; it only marks the component, clears its coroutines and unlists it.
            base.Kill();
            coroutines.Clear();
            all.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
