/*
 * Stand-in for the Unity engine's player loop: wakes, starts and updates the components of the
 * live objects (children before their owners), destroys objects and loads scenes at the end of
 * a frame, and clones object trees for Instantiate. The host runs it one frame at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>While above zero (a scene or a clone is being built), nothing is woken.</summary>
        internal static int building;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame: Update, then the end of the frame, then Start for what is new.</summary>
        internal static void Frame()
        {
            foreach (Component c in LiveComponents())
            {
                if (c.started && IsLive(c))
                    Call(c, "Update");
            }
            keys.Clear();

            // Objects destroyed while a scene wakes are gone before anything starts.
            do
            {
                List<Object> queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in queue)
                    DestroyNow(o);

                string scene = SceneManager.pending;
                SceneManager.pending = null;
                if (scene != null)
                    SceneManager.Build(scene);
            } while (destroyQueue.Count > 0 || SceneManager.pending != null);

            StartPass();
        }

        internal static void StartPass()
        {
            List<Component> fresh;
            do
            {
                fresh = LiveComponents().Where(c => c.awoken && !c.started).ToList();
                foreach (Component c in fresh)
                {
                    if (!IsLive(c) || c.started)
                        continue;
                    c.started = true;
                    Call(c, "Start");
                }
            } while (fresh.Count > 0);
        }

        static bool IsLive(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return roots.Where(r => !r.asset).ToList().SelectMany(PostOrder);
        }

        static IEnumerable<GameObject> PostOrder(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in PostOrder(child.gameObject))
                    yield return g;
            yield return go;
        }

        static List<Component> LiveComponents()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).Where(IsLive).ToList();
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building > 0)
                return;
            foreach (GameObject g in PostOrder(go).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (c.awoken || c.destroyed || !g.activeInHierarchy)
                        continue;
                    c.awoken = true;
                    Call(c, "Awake");
                }
            }
        }

        /// <summary>Calls a message method of a component (public or not), if it has one; an exception is printed.</summary>
        internal static void Call(Component component, string name, object value = null)
        {
            Type type = component.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject go)
            {
                Transform parent = go.transform.parent;
                if (parent != null)
                    parent.children.Remove(go.transform);
                else
                    roots.Remove(go);
                foreach (GameObject g in PostOrder(go).ToList())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                        c.destroyed = true;
                }
            }
            else if (o is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else
            {
                o.destroyed = true;
                if (o is Component c)
                    c.gameObject.components.Remove(c);
            }
        }

        /// <summary>
        /// Clones the whole tree of the original's game object; references into that tree point
        /// into the clone, events start without runtime listeners, and private fields of the
        /// project's scripts keep their initial values, as Unity's serialisation does.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
            }
            finally
            {
                building--;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy)
                AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            if (parent != null)
                copy.transform.SetParent(parent, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
                map[c] = copy.Attach(c.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
                        continue;
                    if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField)))
                        continue;
                    f.SetValue(copy, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is UnityEventBase)
                return Activator.CreateInstance(value.GetType());
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
