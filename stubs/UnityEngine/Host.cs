// The host's surface of the engine stand-in (not Unity's API): scenes registered by index and
// name, prefab objects that never run, the frame loop (50 frames a simulated second), keys and
// axes, pointer down/drag/up and taps, context-menu commands. Messages go by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> coroutines = new List<Routine>();
        static List<(Object obj, float due)> pending = new List<(Object, float)>();
        static List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static int requested = -1;
        static bool building;
        internal static int level = -1;
        /// <summary>Exceptions thrown by the scripts and messages that found no receiver, logged as the engine logs them.</summary>
        public static readonly List<string> errors = new List<string>();

        internal class Routine
        {
            public MonoBehaviour owner; public IEnumerator routine; public string name; public object wait; public float until; public int frame;
        }

        // ---- scenes ----
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); pending.Clear(); scenes.Clear(); errors.Clear();
            level = -1; requested = -1; building = false;
            Time.now = Time.realNow = Time.levelStart = 0; Time.frames = 0; Time.timeScale = 1;
            Input.axes.Clear(); Input.down.Clear();
            PlayerPrefs.Load(null); Random.InitState(0);
            Physics2D.ignored.Clear(); Physics2D.touching.Clear();
            AdmobAd.calls.Clear(); OnePF.OpenIAB.paid.Clear();
        }
        public static void UsePrefsFile(string path) { PlayerPrefs.Load(path); }
        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }
        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }
        internal static string LevelName(int i) { return i >= 0 && i < scenes.Count ? scenes[i].name : null; }
        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded"); return; }
            requested = index;
        }
        /// <summary>Loads a scene at once, as Play on it in the editor.</summary>
        public static void Load(int index)
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); pending.Clear(); Physics2D.touching.Clear(); Physics2D.ignored.Clear();
            level = index; Time.levelStart = Time.now; requested = -1;
            building = true;
            try { scenes[index].build(); } finally { building = false; }
            foreach (var g in objects.ToArray())
                if (!g.prefab && g.activeInHierarchy) foreach (var c in g.components.ToArray()) if (c is Behaviour b) Wake(b);
        }
        public static void Load(string name) { Load(SceneIndex(name)); }
        /// <summary>Marks an object and its children as an asset: it never runs and only its clones play.</summary>
        public static GameObject MakePrefab(GameObject g)
        {
            g.prefab = true;
            foreach (Transform t in g.transform) MakePrefab(t.gameObject);
            return g;
        }

        // ---- frames ----
        public static void Step()
        {
            // Each Step advances time by exactly 0.02 seconds (game time scaled by timeScale).
            // Unity's frames instead take however long they actually take. A second passed to Run
            // is therefore always 50 frames.
            Time.frames++; Time.now += 0.02f * Time.timeScale; Time.realNow += 0.02f;
            foreach (var b in Live()) if (!b.started && b.enabled && b.go.activeInHierarchy && !b.destroyed) { b.started = true; Call(b, "Start"); }
            if (Time.timeScale > 0)
            {
                Time.inFixed = true;
                // FixedUpdate and the physics step run once per Step whenever timeScale is above
                // zero, even if scaled time advanced by less than one fixed step. Unity runs them
                // as many times as fixed steps fit into the scaled time elapsed, so at timeScale
                // 0.5 it would run them only every other such frame.
                try { Each("FixedUpdate"); Physics2D.Step(); } finally { Time.inFixed = false; }
            }
            Each("Update");
            Resume(false);
            Each("LateUpdate");
            Resume(true);
            foreach (var p in pending.ToArray())
                if (p.due <= Time.now) { pending.Remove(p); DestroyNow(p.obj); }
            objects.RemoveAll(g => g.destroyed);
            Input.down.Clear();
            if (requested >= 0) Load(requested);
            PlayerPrefs.Save();
        }
        public static void Run(float seconds) { for (int i = 0, n = (int)Math.Round(seconds * 50); i < n; i++) Step(); }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects.ToArray())
                if (!g.destroyed && !g.prefab && g.activeInHierarchy)
                    foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m && m.awoken) list.Add(m);
            return list;
        }
        static void Each(string message)
        {
            foreach (var b in Live()) if (b.started && b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, message);
        }

        // ---- input ----
        public static void Key(KeyCode key) { Input.down.Add(key); Step(); }
        public static void Axis(string name, float value) { Input.axes[name] = value; }
        /// <summary>
        /// The event position is the object's world position plus the offset, not a screen position
        /// as in Unity. Each handler also gets a freshly built event.
        /// </summary>
        static PointerEventData At(GameObject g, Vector2 offset) { return new PointerEventData { position = (Vector2)g.transform.position + offset }; }
        static void Pointer<T>(GameObject g, Vector2 offset, Action<T, PointerEventData> call)
        {
            for (var t = g.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<T>();
                bool any = false;
                foreach (var h in handlers)
                    if (!(h is Behaviour b) || b.isActiveAndEnabled) { any = true; Guard(() => call(h, At(g, offset)), h.GetType().Name); }
                if (any) return;
            }
        }
        public static void PointerDown(GameObject g, Vector2 offset) { Pointer<IPointerDownHandler>(g, offset, (h, e) => h.OnPointerDown(e)); }
        public static void PointerDrag(GameObject g, Vector2 offset) { Pointer<IDragHandler>(g, offset, (h, e) => h.OnDrag(e)); }
        public static void PointerUp(GameObject g, Vector2 offset) { Pointer<IPointerUpHandler>(g, offset, (h, e) => h.OnPointerUp(e)); }
        /// <summary>A tap: down on one frame, up on the next with the Button's onClick if it is still enabled and active; OnMouseDown for an active, enabled collider.</summary>
        public static void Tap(GameObject g)
        {
            var button = g.GetComponent<UI.Button>();
            var collider = g.GetComponent<Collider2D>();
            if (button == null && collider != null) { if (collider.isActiveAndEnabled) Broadcast(g, "OnMouseDown", null); Step(); return; }
            PointerDown(g, Vector2.zero);
            Step();
            PointerUp(g, Vector2.zero);
            if (button != null && button.isActiveAndEnabled) Guard(() => button.onClick.Invoke(), "Button");
            Step();
        }
        /// <summary>A player's edit of an InputField: the text, then onEndEdit as the edit ends.</summary>
        public static void EndEdit(GameObject g, string text)
        {
            var field = g.GetComponent<UI.InputField>();
            field.text = text;
            Guard(() => field.onEndEdit.Invoke(text), "InputField");
            Step();
        }
        public static bool ContextMenu(GameObject g, string item)
        {
            foreach (var c in g.components.ToArray())
                for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttribute<ContextMenu>() is ContextMenu cm && cm.menuItem == item) { Guard(() => m.Invoke(c, null), t.Name); return true; }
            return false;
        }

        /// <summary>The scene object at a name or a path a/b/c (its nearest named ancestors), active ones first.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            GameObject found = null;
            foreach (var g in objects)
            {
                if (g.destroyed || g.prefab || g.name != parts[parts.Length - 1]) continue;
                int i = parts.Length - 2;
                for (var t = g.transform.parent; t != null && i >= 0; t = t.parent) if (t.gameObject.name == parts[i]) i--;
                if (i >= 0) continue;
                if (g.activeInHierarchy) return g;
                if (found == null) found = g;
            }
            return found;
        }
        public static List<GameObject> FindAll(string name)
        {
            return objects.FindAll(g => !g.destroyed && !g.prefab && g.name == name);
        }
        public static IEnumerable<GameObject> Roots() { return objects.FindAll(g => !g.destroyed && !g.prefab && g.transform.parent == null); }

        // ---- life cycle ----
        static void Wake(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
        }
        internal static void Added(Component c)
        {
            if (!building && !c.go.prefab && c is Behaviour b && c.go.activeInHierarchy) Wake(b);
        }
        internal static void ActiveChanged(GameObject g, bool active)
        {
            if (building || g.prefab) return;
            foreach (var c in g.components.ToArray())
            {
                if (!(c is Behaviour b) || c.destroyed) continue;
                if (active) Wake(b);
                else if (b.awoken && b.enabled) Call(b, "OnDisable");
            }
            if (!active) coroutines.RemoveAll(r => r.owner.go == g);
            foreach (var t in g.transform.children.ToArray()) if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, active);
        }
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            pending.Add((obj, t > 0 ? Time.now + t : float.MinValue));
        }
        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.go); return; }
                if (c is Behaviour b && b.awoken && b.enabled && c.go.activeInHierarchy) Call(b, "OnDisable");
                if (c is Behaviour b2 && b2.awoken) Call(b2, "OnDestroy");
                c.destroyed = true; c.go.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
                return;
            }
            var g = (GameObject)obj;
            if (g.activeInHierarchy) ActiveChanged(g, false);
            DestroyTree(g);
            if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
        }
        static void DestroyTree(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c is Behaviour b && b.awoken && !c.destroyed) Call(b, "OnDestroy");
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
            coroutines.RemoveAll(r => r.owner.go == g);
            foreach (var t in g.transform.children.ToArray()) DestroyTree(t.gameObject);
        }

        // ---- messages ----
        static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            if (methods.TryGetValue((type, name), out found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
            return methods[(type, name)] = list.ToArray();
        }
        static object Arg(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value)) return value;
            if (value is IConvertible && (to.IsPrimitive || to.IsEnum)) return to.IsEnum ? Enum.ToObject(to, value) : Convert.ChangeType(value, to);
            return value;
        }
        static void Guard(Action a, string where)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + " in " + where + ": " + e.InnerException.Message); }
            catch (Exception e) { Debug.LogError(e.GetType().Name + " in " + where + ": " + e.Message); }
        }
        /// <summary>Calls a method of a component by name, with 0 or 1 argument; true when one was found.</summary>
        internal static bool TryInvoke(Component c, string name, object value, bool hasArg, out object result)
        {
            result = null;
            foreach (var m in Methods(c.GetType(), name))
            {
                var ps = m.GetParameters();
                object r = null;
                Guard(() => r = m.Invoke(c, ps.Length == 0 ? null : new[] { Arg(value, ps[0].ParameterType) }), c.GetType().Name + "." + name);
                result = r;
                return true;
            }
            return false;
        }
        internal static object Invoke(Component c, string name, object value, bool hasArg)
        {
            object r;
            if (!TryInvoke(c, name, value, hasArg, out r)) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
            return r;
        }
        internal static void Call(Component c, string name) { object r; TryInvoke(c, name, null, false, out r); }
        internal static void Broadcast(GameObject g, string name, object value)
        {
            foreach (var c in g.components.ToArray()) if (!c.destroyed) { object r; TryInvoke(c, name, value, true, out r); }
        }
        internal static void SendMessage(GameObject g, string name, object value, bool hasArg)
        {
            bool any = false;
            foreach (var c in g.components.ToArray()) if (!c.destroyed) { object r; any |= TryInvoke(c, name, value, hasArg, out r); }
            if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name = null)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return null; }
            var r = new Routine { owner = owner, routine = routine, name = name };
            if (Advance(r)) coroutines.Add(r);
            return new Coroutine();
        }
        /// <summary>Stops the owner's coroutines, or only those started by that method name.</summary>
        internal static void StopCoroutines(MonoBehaviour owner, string name) { coroutines.RemoveAll(r => r.owner == owner && (name == null || r.name == name)); }
        static bool Advance(Routine r)
        {
            bool more = false;
            Guard(() => more = r.routine.MoveNext(), r.owner.GetType().Name + " coroutine");
            if (!more) return false;
            r.wait = r.routine.Current; r.frame = Time.frames;
            if (r.wait is WaitForSeconds w) r.until = Time.now + w.seconds;
            if (r.wait is WaitForSecondsRealtime rt) r.until = Time.realNow + rt.seconds;
            return true;
        }
        static void Resume(bool endOfFrame)
        {
            foreach (var r in coroutines.ToArray())
            {
                if (!coroutines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { coroutines.Remove(r); continue; }
                // Any yielded value other than the waits tested here resumes on the next frame,
                // after Update. Unlike Unity, yielding a Coroutine or an IEnumerator does not make
                // the routine wait until that nested routine has finished.
                bool ready = endOfFrame ? r.wait is WaitForEndOfFrame
                    : !(r.wait is WaitForEndOfFrame) && r.frame < Time.frames && (
                        r.wait is WaitForSeconds ? Time.now >= r.until - 1e-4f :
                        r.wait is WaitForSecondsRealtime ? Time.realNow >= r.until - 1e-4f : true);
                if (ready && !Advance(r)) coroutines.Remove(r);
            }
        }

        // ---- clones ----
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map);
            root.name = src.name + "(Clone)";
            if (parent != null) { root.transform._parent = parent; parent.children.Add(root.transform); }
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (!building && root.activeInHierarchy) ActiveChanged(root, true);
            return (T)(original is GameObject ? root : map[original]);
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.tag = src.tag; g.layer = src.layer; g.SetActive(src.activeSelf);
            map[src] = g; map[src.transform] = g.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = g; g.components.Add(copy); map[c] = copy;
            }
            foreach (var t in src.transform.children)
            {
                var child = CopyTree(t.gameObject, map);
                child.transform._parent = g.transform; g.transform.children.Add(child.transform);
            }
            return g;
        }
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) { object m; return map.TryGetValue(o, out m) ? m : o; }
            var type = v.GetType();
            // Structs are copied whole whether or not they are marked Serializable, whereas Unity
            // copies fields of custom struct types only when they are.
            if (type.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) list.Add(CopyValue(x, map));
                return list;
            }
            if (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = Activator.CreateInstance(type);
                CopyFields(v, copy, type, map);
                return copy;
            }
            // Values that reach this line, such as dictionaries or instances of classes not marked
            // Serializable, are shared by reference between original and clone. Unity does not
            // serialize those, so its clone keeps whatever value its own field initializer gives.
            return v;
        }
    }
}
