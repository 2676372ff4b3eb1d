// Stand-in for Unity's UnityEngine.Application, Screen, SystemInfo and AsyncOperation: a phone-like Android player on this machine.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage { Chinese = 6, English = 10, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		internal bool isAsyncLoad;
		internal bool activateAtEnd;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
		/// <summary>While false a scene load stops at progress 0.9.</summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Every Debug.Log* message (Unity 5's logMessageReceived).</summary>
		public static event LogCallback logMessageReceived;

		public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null)
				handler(condition, stackTrace, type);
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get { return 0; } }
		/// <summary>
		/// Always false here, even while a load started by LoadLevel or LoadLevelAsync is pending,
		/// unlike Unity.
		/// </summary>
		public static bool isLoadingLevel { get { return false; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
		public static string unityVersion { get { return "4.6.9f1"; } }
		public static string version { get { return "1.0"; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>The env var PROGRAM_DATA, else save/ under the working folder (created on demand).</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PROGRAM_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Directory.GetCurrentDirectory(), "save");
				path = Path.GetFullPath(path);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static void Quit() { EngineLoop.QuitRequested = true; }

		/// <summary>
		/// Only logs the link, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		/// <summary>Scenes are not written: the load destroys every root object not kept by DontDestroyOnLoad, at the frame's end.</summary>
		public static void LoadLevel(string name) { EngineLoop.StartLoad(name, false); }

		public static void LoadLevel(int index) { LoadLevel(index.ToString()); }

		public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.StartLoad(levelName, true); }

		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(index.ToString()); }

		// A blank 1x1 PNG: nothing is rendered, but the file the game then shares exists.
		static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		/// <summary>Writes a blank image to that file under persistentDataPath (as the phone player does).</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, BlankPng);
		}

		/// <summary>
		/// superSize is ignored here, where Unity scales the capture by it.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize) { CaptureScreenshot(filename); }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; } = true;
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool showCursor { get; set; } = true;

		public static Resolution currentResolution { get { return new Resolution { width = 1280, height = 720, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		/// <summary>
		/// preferredRefreshRate is ignored, and the new size holds at once, where Unity applies it
		/// when the frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }

		internal static void Reset() { width = 1280; height = 720; }
	}

	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
		/// <summary>
		/// Memory the .NET GC reports as available, in MB (8589934592 bytes gives 8192), not the
		/// device memory Unity reports.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int graphicsMemorySize { get { return 512; } }
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
		public static string deviceModel { get { return "StandIn Phone"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static bool supportsImageEffects { get { return true; } }
	}
}
