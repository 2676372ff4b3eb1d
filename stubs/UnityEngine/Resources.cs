// Stand-in for Unity's UnityEngine.Resources, TextAsset and AssetBundle: view files (*.prefab) and text files under EngineLoop.ResourcesRoot; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		string textCache;

		public TextAsset() { data = new byte[0]; }
		public TextAsset(string text) { textCache = text ?? ""; data = Encoding.UTF8.GetBytes(textCache); }
		internal TextAsset(byte[] bytes) { data = bytes; }

		public byte[] bytes { get { return data; } }

		/// <summary>The content as UTF-8 text (a leading byte-order mark is dropped).</summary>
		public string text
		{
			get
			{
				if (textCache == null)
					textCache = TextAsset.Decode(data);
				return textCache;
			}
		}

		public override string ToString() { return text; }

		/// <summary>Bytes as UTF-8 text, a leading byte-order mark dropped.</summary>
		internal static string Decode(byte[] data)
		{
			int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(data, skip, data.Length - skip);
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] TextExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv" };
		static readonly string[] TextureExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };
		static readonly string[] AudioExtensions = { ".mp3", ".ogg", ".wav" };

		internal static void ClearCache() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>
		/// Reads Resources/&lt;path&gt;.prefab as a GameObject template, a text file as a TextAsset, an art file as a blank
		/// object of its kind; asked with a type that no file gives, returns a blank placeholder of that type.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			string key = path + "|" + (systemTypeInstance == null ? "" : systemTypeInstance.FullName);
			Object cached;
			if (cache.TryGetValue(key, out cached) && !Object.IsNull(cached))
				return cached;
			Object result = LoadUncached(path, systemTypeInstance);
			if (result != null)
				cache[key] = result;
			return result;
		}

		static Object LoadUncached(string path, Type type)
		{
			string basePath = Path.Combine(EngineLoop.ResourcesRoot, path);
			string file;
			if ((type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				&& (file = FindFile(basePath, ".prefab")) != null)
			{
				GameObject go = PrefabReader.Read(File.ReadAllText(file, Encoding.UTF8), Path.GetFileName(path));
				if (type != null && typeof(Component).IsAssignableFrom(type))
					return go.GetComponent(type);
				return go;
			}
			if (type == null || type == typeof(Object) || type == typeof(TextAsset))
				foreach (string ext in TextExtensions)
					if ((file = FindFile(basePath, ext)) != null)
						return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			if (type == null)
			{
				if (FindAny(basePath, TextureExtensions) != null)
					type = typeof(Texture2D);
				else if (FindAny(basePath, AudioExtensions) != null)
					type = typeof(AudioClip);
				else if (FindFile(basePath, ".mat") != null)
					type = typeof(Material);
				else if (FindFile(basePath, ".ttf") != null || FindFile(basePath, ".fontsettings") != null)
					type = typeof(Font);
				else
					return null;
			}
			// Asked with a type but finding no file, this stub still returns a blank placeholder
			// named after the path, unlike Unity, where Resources.Load gives null for a path that
			// holds no asset.
			return Placeholder(type, Path.GetFileName(path));
		}

		/// <summary>A blank object of the asked type (a component comes on a template object of its own).</summary>
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject) || type == typeof(TextAsset) || type == typeof(Object) || type.IsAbstract)
				return null;
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject holder = PrefabReader.NewTemplate(name);
				return holder.AddComponent(type);
			}
			if (type == typeof(Texture2D) || type == typeof(Texture))
				return new Texture2D(4, 4) { name = name };
			if (type == typeof(Material))
				return new Material(Shader.Find("Diffuse")) { name = name };
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		static string FindAny(string basePath, string[] extensions)
		{
			foreach (string ext in extensions)
			{
				string f = FindFile(basePath, ext);
				if (f != null)
					return f;
			}
			return null;
		}

		/// <summary>The file basePath+ext, matched without regard to case as on the phone.</summary>
		internal static string FindFile(string basePath, string ext)
		{
			string exact = basePath + ext;
			if (File.Exists(exact))
				return exact;
			string dir = Path.GetDirectoryName(exact);
			string wanted = Path.GetFileName(exact);
			string realDir = FindDirectory(dir);
			if (realDir == null)
				return null;
			foreach (string f in Directory.EnumerateFiles(realDir))
				if (string.Equals(Path.GetFileName(f), wanted, StringComparison.OrdinalIgnoreCase))
					return f;
			return null;
		}

		static string FindDirectory(string dir)
		{
			if (Directory.Exists(dir))
				return dir;
			string parent = Path.GetDirectoryName(dir);
			if (string.IsNullOrEmpty(parent) || parent == dir)
				return null;
			string realParent = FindDirectory(parent);
			if (realParent == null)
				return null;
			string name = Path.GetFileName(dir);
			foreach (string d in Directory.EnumerateDirectories(realParent))
				if (string.Equals(Path.GetFileName(d), name, StringComparison.OrdinalIgnoreCase))
					return d;
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = FindDirectory(Path.Combine(EngineLoop.ResourcesRoot, path));
			if (dir == null)
				return list.ToArray();
			foreach (string f in Directory.EnumerateFiles(dir))
			{
				Object o = Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), systemTypeInstance == typeof(Object) ? null : systemTypeInstance);
				if (o != null && systemTypeInstance.IsInstanceOfType(o) && !list.Contains(o))
					list.Add(o);
			}
			return list.ToArray();
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// This request is already finished when returned, because the asset was loaded at once
			// on this call; in Unity the load runs in the background and completes on a later
			// frame.
			return new ResourceRequest { asset = Load(path, type), isDone = true, progress = 1f };
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, null); }

		/// <summary>
		/// This does nothing in this stub, unlike Unity, which frees the given asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		/// <summary>
		/// The returned operation is already done and nothing is unloaded, unlike Unity, which
		/// frees assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get; private set; }

		/// <summary>Reads a bundle file: a view file gives its GameObject template, a text file a TextAsset, anything else a placeholder.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path))
				return null;
			return FromBytes(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path));
		}

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return FromBytes(binary, "bundle"); }

		internal static AssetBundle FromBytes(byte[] data, string name)
		{
			AssetBundle bundle = new AssetBundle { name = name };
			string text = LooksLikeText(data) ? new TextAsset(data).text : null;
			if (text != null && text.TrimStart().StartsWith("<GameObject"))
				bundle.mainAsset = PrefabReader.Read(text, name);
			else if (text != null)
				bundle.mainAsset = new TextAsset(data) { name = name };
			else
				bundle.mainAsset = new Object { name = name };
			return bundle;
		}

		static bool LooksLikeText(byte[] data)
		{
			if (Array.IndexOf(data, (byte)0) >= 0)
				return false;
			try
			{
				new UTF8Encoding(false, true).GetString(data);
				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		/// <summary>
		/// A bundle here holds only its one main asset, matched by exact name, whereas a Unity
		/// bundle can hold many named assets.
		/// </summary>
		public Object Load(string name) { return mainAsset != null && (mainAsset.name == name) ? mainAsset : null; }
		public Object Load(string name, Type type) { Object o = Load(name); return o != null && type.IsInstanceOfType(o) ? o : null; }
		public bool Contains(string name) { return mainAsset != null && mainAsset.name == name; }

		/// <summary>Frees the bundle; with true the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && mainAsset != null)
				mainAsset.destroyed = true;
			destroyed = true;
		}
	}
}
