// Stands in for Unity's Input and KeyCode, plus the mouse and UI drag dispatch of the player loop.
// Input.PressKey, SetMousePosition, SetMouseButton and Scroll are not Unity API: the start drives input with them.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<(int button, bool down)> pendingButtons = new List<(int, bool)>();
        static readonly HashSet<int> held = new HashSet<int>(), pressed = new HashSet<int>(), released = new HashSet<int>();
        static float pendingScroll, scroll;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Every axis other than the scroll wheel reads 0 here, unknown names included, whereas
        /// Unity reads the axes of the Input Manager and throws an ArgumentException for a name it
        /// does not define.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0f; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return pressed.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return released.Contains(button); }

        // ---- driving (not Unity API) ----

        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetMouseButton(int button, bool down) { pendingButtons.Add((button, down)); }
        public static void Scroll(float amount) { pendingScroll += amount; }

        internal static void BeginFrame()
        {
            foreach (var k in pendingKeys) keysDown.Add(k);
            pendingKeys.Clear();
            foreach (var (button, down) in pendingButtons)
            {
                if (down == held.Contains(button)) continue;
                if (down) { held.Add(button); pressed.Add(button); }
                else { held.Remove(button); released.Add(button); }
            }
            pendingButtons.Clear();
            scroll = pendingScroll;
            pendingScroll = 0;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            pressed.Clear();
            released.Clear();
            scroll = 0;
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            pendingButtons.Clear();
            held.Clear();
            pendingScroll = 0;
            mousePosition = Vector3.zero;
            EndFrame();
        }
    }

    // Left-button dispatch: OnMouseDown/Drag/Up to the collider under the mouse, and the UI drag handlers.
    static class Pointer
    {
        static GameObject mouseTarget, dragTarget;
        static Vector3 lastPoint;

        internal static void Reset() { mouseTarget = dragTarget = null; }

        internal static void Dispatch()
        {
            Vector3 point = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = Physics2D.ColliderAt(point)?.gameObject;
                if (mouseTarget != null) Send(mouseTarget, "OnMouseDown");
                dragTarget = HandlerAt(point);
                // OnBeginDrag goes out on the press itself, whereas Unity's event system sends it
                // only once the pointer has moved past the drag threshold.
                if (dragTarget != null)
                    foreach (var h in Handlers<IBeginDragHandler>(dragTarget)) Try(() => h.OnBeginDrag(Event(point)));
            }
            else if (Input.GetMouseButton(0))
            {
                if (mouseTarget != null) Send(mouseTarget, "OnMouseDrag");
            }
            if (dragTarget != null && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && point != lastPoint)
                foreach (var h in Handlers<IDragHandler>(dragTarget)) Try(() => h.OnDrag(Event(point)));
            lastPoint = point;
            if (Input.GetMouseButtonUp(0))
            {
                if (mouseTarget != null) Send(mouseTarget, "OnMouseUp");
                if (dragTarget != null)
                    foreach (var h in Handlers<IEndDragHandler>(dragTarget)) Try(() => h.OnEndDrag(Event(point)));
                mouseTarget = dragTarget = null;
            }
        }

        static void Try(System.Action action)
        {
            try { action(); }
            catch (System.Exception e) { Engine.Report(e); }
        }

        static PointerEventData Event(Vector3 point) { return new PointerEventData { position = point }; }

        static void Send(GameObject go, string message)
        {
            if (go == null) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.isOn) Engine.Call(mb, message);
        }

        // Handlers that are still live and enabled; exceptions are recorded like those of messages.
        static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.components)
                if (c is T h && (!(c is Behaviour b) || b.enabled)) list.Add(h);
            return list;
        }

        // The topmost (last created) active object whose rect holds the point and which has a drag handler.
        static GameObject HandlerAt(Vector3 point)
        {
            // Unlike Unity's raycasters, this picks by creation order, accepts any event handler,
            // looks only at the object's own components where Unity also walks up its parents, and
            // tests a rect centred on the position with pivot and rotation ignored.
            var objects = Engine.Objects;
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                var go = objects[i];
                if (!go.activeInHierarchy) continue;
                bool handler = false;
                foreach (var c in go.components)
                    if (c is IEventSystemHandler && (!(c is Behaviour b) || b.enabled)) handler = true;
                if (!handler) continue;
                var t = (RectTransform)go.transform;
                Vector3 center = t.position, scale = t.lossyScale;
                float hw = Mathf.Abs(t.sizeDelta.x * scale.x) / 2, hh = Mathf.Abs(t.sizeDelta.y * scale.y) / 2;
                if (Mathf.Abs(point.x - center.x) <= hw && Mathf.Abs(point.y - center.y) <= hh) return go;
            }
            return null;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightCommand = 309, RightApple = 309, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
