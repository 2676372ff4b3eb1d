// Stand-in for Unity's rendering types: cameras, renderers, materials, shaders, textures and fonts keep their state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Most classes below keep whatever state is set and hand it back; Camera projects points from
	/// its transform and its rect scaled by Screen.width and Screen.height, and a Renderer copies
	/// its shared materials once, on the first read of materials.
	/// </summary>
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, ETC_RGB4 = 34 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Shader : Object
	{
		static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
		static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();
		static readonly HashSet<string> keywords = new HashSet<string>();

		public static int globalMaximumLOD { get; set; } = int.MaxValue;
		public int maximumLOD { get; set; } = int.MaxValue;
		/// <summary>
		/// Always true here, while Unity reports whether the shader can run on the current
		/// hardware.
		/// </summary>
		public bool isSupported { get { return true; } }

		/// <summary>Shaders are not compiled here: any name gives a shader object of that name.</summary>
		public static Shader Find(string name) { return new Shader { name = name }; }

		public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
		public static void SetGlobalFloat(string propertyName, float value) { globalFloats[propertyName] = value; }
		public static void SetGlobalVector(string propertyName, Vector4 value) { globalVectors[propertyName] = value; }
		public static void SetGlobalColor(string propertyName, Color value) { globalVectors[propertyName] = value; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			foreach (var kv in source.properties)
				properties[kv.Key] = kv.Value;
			name = source.name;
		}
		public Material() { }

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		// Without compiled shaders every property the code sets or knows exists is taken to exist.
		public bool HasProperty(string propertyName) { return true; }

		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return properties.TryGetValue(propertyName, out object v) && v is float f ? f : 0f; }
		public void SetInt(string propertyName, int value) { properties[propertyName] = (float)value; }
		public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
		public Color GetColor(string propertyName) { return properties.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white; }
		public void SetVector(string propertyName, Vector4 value) { properties[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { return properties.TryGetValue(propertyName, out object v) && v is Vector4 c ? c : Vector4.zero; }
		public void SetTexture(string propertyName, Texture value) { properties[propertyName] = value; }
		public Texture GetTexture(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? v as Texture : null; }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (var kv in mat.properties) properties[kv.Key] = kv.Value; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 4;
		public virtual int height { get; set; } = 4;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		/// <summary>Reads the size of a PNG or JPEG image (the pixels are not kept); false for other data.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
				return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						return true;
					}
					i += 2 + length;
				}
				return true;
			}
			return false;
		}

		public void Apply() { }
		/// <summary>
		/// No pixels are kept, so these do nothing and GetPixel gives clear, whereas Unity stores
		/// and reads pixels.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public Color GetPixel(int x, int y) { return Color.clear; }
		/// <summary>
		/// Gives an empty array, where Unity returns the texture encoded as PNG bytes.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Font : Object
	{
		public Material material { get; set; }
		/// <summary>
		/// Always true in this stub, while in Unity it is true only for fonts imported as dynamic.
		/// </summary>
		public bool dynamic { get { return true; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
		public void RecalculateBounds() { }
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		internal bool enabledFlag = true;
		Material[] sharedMats = new Material[] { new Material() };
		Material[] instanceMats;

		public bool enabled
		{
			get { return enabledFlag; }
			set { enabledFlag = value; }
		}

		internal override bool IsEnabledFlag { get { return enabledFlag; } }

		/// <summary>
		/// Unity makes this true only while some camera renders the object; here enabled and active
		/// suffice.
		/// </summary>
		public bool isVisible { get { return enabledFlag && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		/// <summary>
		/// A zero-size box at the transform's position, where Unity gives the world bounding box of
		/// the rendered geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Material sharedMaterial
		{
			get { return sharedMats.Length > 0 ? sharedMats[0] : null; }
			set { sharedMats = new Material[] { value }; instanceMats = null; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])sharedMats.Clone(); }
			set { sharedMats = value ?? new Material[0]; instanceMats = null; }
		}

		/// <summary>Like Unity, reading materials gives this renderer its own copies of the shared ones.</summary>
		public Material[] materials
		{
			get
			{
				if (instanceMats == null)
				{
					instanceMats = new Material[sharedMats.Length];
					for (int i = 0; i < sharedMats.Length; i++)
						instanceMats[i] = sharedMats[i] == null ? null : new Material(sharedMats[i]);
				}
				return (Material[])instanceMats.Clone();
			}
			set { instanceMats = value; sharedMats = value ?? new Material[0]; }
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new Material[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
	public class LineRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time { get; set; } = 5f; }

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		/// <summary>
		/// Both names share one mesh here, while Unity's mesh getter gives the filter its own copy.
		/// </summary>
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
	}

	public class Skybox : Behaviour
	{
		public Material material { get; set; }
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }
		public float aspect { get { return pixelWidth / (float)pixelHeight; } }

		public Rect pixelRect
		{
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		/// <summary>The first enabled camera tagged MainCamera or named "Main Camera".</summary>
		public static Camera main
		{
			// Unity matches only the MainCamera tag; the name check here is extra.
			get
			{
				foreach (Object o in EngineLoop.FindSceneObjects(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (c.enabled && (c.gameObject.tag == "MainCamera" || c.gameObject.name == "Main Camera"))
						return c;
				}
				return null;
			}
		}

		/// <summary>
		/// Unity's current is the camera rendering right now and null outside rendering; here it is
		/// always the main camera.
		/// </summary>
		public static Camera current { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in EngineLoop.FindSceneObjects(typeof(Camera), false))
					if (((Camera)o).enabled)
						list.Add((Camera)o);
				return list.ToArray();
			}
		}

		// Projection: orthographic cameras map orthographicSize world units to half the screen height;
		// perspective ones use the field of view at the point's depth.
		float HalfHeightAt(float depth)
		{
			return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float half = HalfHeightAt(local.z);
			Rect pr = pixelRect;
			if (half == 0f)
				return new Vector3(pr.center.x, pr.center.y, local.z);
			float sx = local.x / (half * aspect), sy = local.y / half;
			return new Vector3(pr.x + (sx + 1f) * 0.5f * pr.width, pr.y + (sy + 1f) * 0.5f * pr.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect pr = pixelRect;
			float half = HalfHeightAt(position.z);
			float sx = pr.width == 0f ? 0f : (position.x - pr.x) / pr.width * 2f - 1f;
			float sy = pr.height == 0f ? 0f : (position.y - pr.y) / pr.height * 2f - 1f;
			Vector3 local = new Vector3(sx * half * aspect, sy * half, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			Rect pr = pixelRect;
			return new Vector3((s.x - pr.x) / pr.width, (s.y - pr.y) / pr.height, s.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Rect pr = pixelRect;
			return ScreenToWorldPoint(new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect pr = pixelRect;
			return new Vector3((position.x - pr.x) / pr.width, (position.y - pr.y) / pr.height, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			// A perspective ray starts at the camera's position here, whereas Unity starts it on
			// the near clip plane.
			return new Ray(orthographic ? near : transform.position, orthographic ? transform.forward : near - transform.position);
		}

		public void Render() { }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static Color ambientLight { get; set; } = Color.gray;
		public static Material skybox { get; set; }
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
		/// <summary>
		/// Always level 0, and setting a level is ignored, while Unity tracks the level chosen.
		/// </summary>
		public static int GetQualityLevel() { return 0; }
		public static void SetQualityLevel(int index) { }
	}

	public static class StaticBatchingUtility
	{
		// Batching is a rendering optimisation; there is no rendering here.
		public static void Combine(GameObject staticBatchRoot) { }
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}
}
