// Stand-in for Unity's UnityEngine.Time and UnityEngine.Input: fixed-step time and input fed by the player's commands.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD;
		internal static double unscaledD;
		internal static double levelLoadTime;
		static float scale = 1f;

		public static float time { get { return (float)timeD; } }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// This is the raw frame step in this stub, while Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get { return (float)unscaledD; } }
		/// <summary>
		/// This follows the stub's unscaled game clock and not wall-clock time, unlike Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaledD; } }
		public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadTime); } }
		public static float fixedTime { get { return (float)timeD; } }
		/// <summary>FixedUpdate runs once per frame here, so by default its step is the frame's.</summary>
		public static float fixedDeltaTime { get; set; } = EngineLoop.FrameTime;
		public static float maximumDeltaTime { get; set; } = 0.333f;
		public static int frameCount { get { return EngineLoop.FrameCount; } }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float step)
		{
			deltaTime = step * scale;
			unscaledDeltaTime = step;
			timeD += deltaTime;
			unscaledD += step;
		}

		internal static void Reset()
		{
			timeD = unscaledD = levelLoadTime = 0;
			deltaTime = unscaledDeltaTime = 0f;
			scale = 1f;
			fixedDeltaTime = EngineLoop.FrameTime;
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		internal static void Press(KeyCode key) { pressed.Add(key); }

		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
			up.ExceptWith(down);
		}

		/// <summary>Clears the frame's key presses; a key that was down shows as up on the next frame.</summary>
		internal static void EndFrame()
		{
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			mouseWasHeld = mouseHeld;
		}

		internal static void Reset()
		{
			pressed.Clear();
			down.Clear();
			up.Clear();
			mouseHeld = mouseWasHeld = false;
			mousePosition = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// A key is held here only on the frame it was pressed, unlike Unity, where GetKey stays
		/// true as long as the key is down.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Names are parsed as KeyCode members, ignoring case, so an unknown name gives false;
		/// Unity uses its own key names such as "left shift" and throws for unknown ones.
		/// </summary>
		public static bool GetKeyDown(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k); }
		public static bool GetKey(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKey(k); }
		public static bool GetKeyUp(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKeyUp(k); }
		/// <summary>
		/// These always give false or zero for any name here; Unity reads the named button or axis
		/// from its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButton(string buttonName) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool anyKey { get { return down.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }

		// The left button (a finger) only moves in EngineLoop.Drag; clicks reach NGUI objects through the NGUI stand-in instead.
		static bool mouseHeld, mouseWasHeld;

		internal static void SetMouse(bool held, Vector3 position) { mouseHeld = held; mousePosition = position; }

		/// <summary>
		/// Only button 0 is tracked in this stub, so any other button always reads as not pressed.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
		Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
		KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, LeftCommand = 310, LeftWindows = 311, RightCommand = 309, RightWindows = 312,
		Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
	}
}
