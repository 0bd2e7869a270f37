// Stand-in for Unity's Input: keys, mouse and touches, set by Driver for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds keys, mouse buttons and a single tap that Driver sets for one frame; EndFrame clears
    /// all of it except the mouse position, which only Clear resets.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly bool[] mouseDown = new bool[3];
        static readonly bool[] mouseHeld = new bool[3];
        static readonly bool[] mouseUp = new bool[3];
        static Touch[] m_Touches = new Touch[0];
        static Vector3 m_MousePosition;

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        /// <summary>
        /// Fixed at false here, whereas Unity reports whether a mouse is actually present.
        /// </summary>
        public static bool mousePresent { get { return false; } }
        public static Vector3 mousePosition { get { return m_MousePosition; } }
        public static int touchCount { get { return m_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])m_Touches.Clone(); } }
        public static bool anyKey { get { return keysDown.Count > 0 || mouseHeld[0]; } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseDown[0]; } }

        public static Touch GetTouch(int index) { return m_Touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Same as GetKeyDown, unlike Unity, where GetKey stays true for every frame the key is
        /// held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Always false here, whereas Unity returns true in the frame a key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouseDown[button]; }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouseHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && mouseUp[button]; }

        internal static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void SetTap(Vector3 position)
        {
            m_MousePosition = position;
            mouseDown[0] = true;
            mouseHeld[0] = true;
            m_Touches = new[] { new Touch { fingerId = 0, position = position, rawPosition = position, phase = TouchPhase.Began, tapCount = 1 } };
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = false;
                mouseHeld[i] = false;
                mouseUp[i] = false;
            }
            m_Touches = new Touch[0];
        }

        internal static void Clear()
        {
            EndFrame();
            m_MousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        End = 279,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        LeftShift = 304,
        LeftControl = 306,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
