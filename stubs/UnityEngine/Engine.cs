// The host's side of the engine stand-in (Unity itself is not available here): reset, frames, taps, drags, touches, keys, the hierarchy as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        // parts of a frame in which coroutines go on
        internal const int Fixed = 0, Update = 1, EndOfFrame = 2;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(GameObject self, GameObject other)> touching = new List<(GameObject, GameObject)>();

        // pointed: the object under the pointer, which Physics hits; the rest follow one press as Unity's EventSystem does.
        internal static GameObject pointed;
        static PointerEventData pointer;
        static GameObject pressed, dragged;
        static bool clickable, dragging;

        public static event Action OnReset;
        public static event Action OnFrame;
        public static float FrameTime = 1f / 30;

        public static void Reset()
        {
            foreach (GameObject g in roots.Concat(Resources.loaded.Values.OfType<GameObject>()).ToArray()) Forget(g);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            touching.Clear();
            Resources.loaded.Clear();
            Time.now = 0;
            Time.frames = 0;
            Time.timeScale = 1;
            Input.held = Input.down = Input.up = false;
            Input.key = null;
            Input.mousePosition = Vector3.zero;
            pointed = pressed = dragged = null;
            PlayerPrefs.Load();
            OnReset?.Invoke();
        }

        // Gone without messages.
        static void Forget(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ForEach(t => Forget(t.gameObject));
        }

        public static void Step() { Frame(null); }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame(null);
        }

        // Input, Start of new scripts, FixedUpdate, Update, coroutines and invokes due, LateUpdate, OnFrame, end-of-frame coroutines, destroys.
        static void Frame(Action input)
        {
            Time.frames++;
            Time.now += Time.deltaTime;
            Input.down = Input.up = false;
            Input.key = null;
            input?.Invoke();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.live && !b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame here whenever time is not paused. Unity
                // runs it as many times per frame as fixed time steps have passed, which can be
                // none or several.
                SendAll("FixedUpdate");
                Resume(Fixed);
            }
            SendAll("Update");
            Resume(Update);
            foreach (var call in invokes.ToArray())
            {
                if (Time.now >= call.at - 1e-4f && invokes.Remove(call) && !call.target.destroyed) call.target.Call(call.method);
            }
            SendAll("LateUpdate");
            try
            {
                OnFrame?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Resume(EndOfFrame);
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                Kill(o);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.live) b.Call(message);
            }
        }

        static void Resume(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Due(phase)) c.Run();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Doom(Object o)
        {
            if (o != null && !doomed.Contains(o)) doomed.Add(o);
        }

        static void Kill(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                End(g);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                else roots.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) End(b);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void End(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b) End(b);
            }
            foreach (Transform t in g.transform.children.ToArray()) End(t.gameObject);
            g.components.ForEach(c => c.destroyed = true);
            g.destroyed = true;
        }

        static void End(MonoBehaviour b)
        {
            if (b.live)
            {
                b.live = false;
                b.Call("OnDisable");
            }
            if (b.awoken) b.Call("OnDestroy");
            b.destroyed = true;
        }

        // Press and release: pointer enter, down, up, click (Button.onClick), exit; OnMouseDown/OnMouseUp of its scripts.
        public static void Tap(string path)
        {
            GameObject g = Target(path);
            Press(g);
            Release(g, g);
        }

        public static void Drag(string path, float dx, float dy, float seconds = 0.5f)
        {
            GameObject g = Target(path);
            Press(g);
            Slide(new Vector3(dx, dy, 0), seconds, null);
            Release(g, g);
        }

        // Ends over toPath: it gets the pointer's enter and the two touch, then the release.
        public static void Drag(string path, string toPath, float seconds = 0.5f)
        {
            GameObject g = Target(path), to = Target(toPath);
            Press(g);
            Slide(to.transform.position - g.transform.position, seconds, () =>
            {
                Hover(g, to);
                pointed = to;
                Contact(g, to);
                Contact(to, g);
            });
            Release(g, to);
        }

        public static void Touch(string pathA, string pathB)
        {
            GameObject a = Target(pathA), b = Target(pathB);
            Frame(() =>
            {
                Contact(a, b);
                Contact(b, a);
            });
        }

        public static void Key(string keyName)
        {
            KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), keyName);
            Frame(() => Input.key = key);
        }

        public static string Show(string path = null)
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject g in path == null ? roots.Where(r => r.self).ToArray() : new[] { Target(path) }) Print(text, g, 0);
            return text.ToString();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live) b.Call("OnApplicationPause", true);
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live) b.Call("OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        static GameObject Target(string path)
        {
            return GameObject.Find(path, false) ?? throw new ArgumentException("no active object at " + path, nameof(path));
        }

        // name, "text" of a Text, [sprite] of an Image; active children indented by two spaces.
        static void Print(StringBuilder text, GameObject g, int depth)
        {
            text.Append(' ', depth * 2).Append(g.name);
            Text t = g.Raw<Text>();
            if (t != null) text.Append(" \"").Append((t.text ?? "").Replace("\n", "\\n")).Append('"');
            Image image = g.Raw<Image>();
            if (image != null && image.sprite != null) text.Append(" [").Append(image.sprite.name).Append(']');
            text.Append('\n');
            foreach (Transform c in g.transform.children)
            {
                if (c.gameObject.self) Print(text, c.gameObject, depth + 1);
            }
        }

        static void Press(GameObject g)
        {
            Frame(() =>
            {
                pointed = g;
                Input.mousePosition = g.transform.position;
                Input.held = Input.down = true;
                pointer = new PointerEventData(EventSystem.current) { position = Input.mousePosition, enterEventCamera = CameraOf(g) };
                Hover(null, g);
                // OnMouseDown goes to the pressed object's scripts whether or not it has a
                // collider, whereas Unity sends it only to an object whose collider is under the
                // pointer.
                Broadcast(g, "OnMouseDown");
                pressed = Handler<IPointerDownHandler>(g);
                if (pressed != null) Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(pointer));
                else pressed = Handler<IPointerClickHandler>(g);
                // No OnInitializePotentialDrag is sent to the drag handler here, though Unity's
                // input module sends one as soon as the press finds a drag handler.
                dragged = Handler<IDragHandler>(g);
                clickable = true;
                dragging = false;
            });
        }

        // The pointer moves by d over those seconds' frames; a drag begins on the first, at the press point, moving the pressed object off what it touches, and last runs on the last; the press then gives no click.
        static void Slide(Vector3 d, float seconds, Action last)
        {
            Vector3 start = Input.mousePosition;
            // Any slide cancels the click here. Unity's input module clears the click only when a
            // drag begins on an object other than the pressed one, so there a press that slides
            // without such a drag and is released over its object still clicks.
            clickable = false;
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 1; i <= n; i++)
            {
                Vector3 at = start + d * ((float)i / n);
                bool first = i == 1, end = i == n;
                Frame(() =>
                {
                    if (first) Part(pointed);
                    if (first && dragged != null)
                    {
                        if (pressed != dragged)
                        {
                            Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(pointer));
                            pressed = null;
                        }
                        dragging = true;
                        Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(pointer));
                    }
                    Input.mousePosition = at;
                    pointer.delta = new Vector2(at.x - pointer.position.x, at.y - pointer.position.y);
                    pointer.position = at;
                    if (dragging) Execute<IDragHandler>(dragged, h => h.OnDrag(pointer));
                    if (end) last?.Invoke();
                });
            }
        }

        // over: the object under the pointer at the release.
        static void Release(GameObject g, GameObject over)
        {
            Frame(() =>
            {
                Input.held = false;
                Input.up = true;
                Broadcast(g, "OnMouseUp");
                Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(pointer));
                if (clickable && pressed != null && pressed == Handler<IPointerClickHandler>(over)) Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(pointer));
                // No OnDrop is sent here. When a dragging press is released, Unity sends OnDrop up
                // from the object under the pointer before OnEndDrag.
                if (dragging) Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(pointer));
                Hover(over, null);
                pressed = dragged = null;
            });
        }

        // A touch screen: exit up from `from` and enter up to `to`, below their common parent; OnMouseExit/OnMouseEnter of the two.
        static void Hover(GameObject from, GameObject to)
        {
            Transform common = null;
            for (Transform t = from?.transform; t != null && common == null; t = t.parent)
            {
                for (Transform u = to?.transform; u != null; u = u.parent)
                {
                    if (u == t) common = t;
                }
            }
            for (Transform t = from?.transform; t != null && t != common; t = t.parent) Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(pointer));
            for (Transform t = to?.transform; t != null && t != common; t = t.parent) Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(pointer));
            if (from != null) Broadcast(from, "OnMouseExit");
            if (to != null) Broadcast(to, "OnMouseEnter");
        }

        // Every active, enabled handler on that object.
        static void Execute<T>(GameObject g, Action<T> call) where T : class
        {
            if (g == null || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is T) || c is Behaviour b && !b.enabled) continue;
                try
                {
                    call(c as T);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // The object or its nearest parent with an enabled handler, as events bubble in Unity.
        static GameObject Handler<T>(GameObject g) where T : class
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                if (t.gameObject.components.Any(c => c is T && !(c is Behaviour b && !b.enabled))) return t.gameObject;
            }
            return null;
        }

        static void Broadcast(GameObject g, string message, params object[] args)
        {
            if (!g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) b.Call(message, args);
        }

        // What Unity's physics sends as two objects start touching; the other's collider is added if it has none.
        static void Contact(GameObject self, GameObject other)
        {
            if (!touching.Contains((self, other))) touching.Add((self, other));
            if (Declares(self, "OnTriggerEnter")) Broadcast(self, "OnTriggerEnter", other.Raw<Collider>() ?? other.AddComponent<BoxCollider>());
            if (Declares(self, "OnTriggerEnter2D")) Broadcast(self, "OnTriggerEnter2D", other.Raw<Collider2D>() ?? other.AddComponent<Collider2D>());
            if (Declares(self, "OnCollisionEnter2D")) Broadcast(self, "OnCollisionEnter2D", new Collision2D { gameObject = other, collider = other.Raw<Collider2D>() ?? other.AddComponent<Collider2D>() });
        }

        // What Unity's physics sends as they stop touching.
        static void Part(GameObject g)
        {
            // Only trigger exits are sent here. Unity also sends OnCollisionExit2D when a 2D
            // collision that began with OnCollisionEnter2D ends.
            foreach (var (self, other) in touching.Where(p => p.self == g || p.other == g).ToArray())
            {
                touching.Remove((self, other));
                if (self == null || other == null) continue;
                if (Declares(self, "OnTriggerExit")) Broadcast(self, "OnTriggerExit", other.Raw<Collider>());
                if (Declares(self, "OnTriggerExit2D")) Broadcast(self, "OnTriggerExit2D", other.Raw<Collider2D>());
            }
        }

        static bool Declares(GameObject g, string message)
        {
            return g.components.Any(c => c is MonoBehaviour && MonoBehaviour.Method(c.GetType(), message, 1) != null);
        }

        // The camera of the nearest canvas above, else the main one.
        static Camera CameraOf(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                Canvas c = t.gameObject.Raw<Canvas>();
                if (c != null) return c.worldCamera;
            }
            return Camera.main;
        }
    }
}
