// Stand-in for Unity's prefab loading (not Unity API): builds a GameObject template from a view file (plain XML, see DESIGN.md "View files").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
	/// <summary>
	/// Read parses the XML and Build walks it depth first, making one GameObject per GameObject
	/// element while EngineLoop.buildingTemplate is set. Any other child element names a Component
	/// type, found by simple name across the loaded assemblies, and its attributes set public
	/// fields or properties through Parse. Values starting with @ are queued and resolved as paths
	/// from the root only after the whole tree exists, so they may name nodes that come later in
	/// the file.
	/// </summary>
	internal static class PrefabReader
	{
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		/// <summary>A GameObject outside the scene: no scripts run on it, it is only copied by Instantiate.</summary>
		internal static GameObject NewTemplate(string name)
		{
			bool was = EngineLoop.buildingTemplate;
			EngineLoop.buildingTemplate = true;
			try
			{
				return new GameObject(name);
			}
			finally
			{
				EngineLoop.buildingTemplate = was;
			}
		}

		internal static GameObject Read(string xml, string fallbackName)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			XmlElement rootElement = doc.DocumentElement;
			if (rootElement == null || rootElement.Name != "GameObject")
				throw new FormatException("A view file must have a GameObject element at its root: " + fallbackName);
			bool was = EngineLoop.buildingTemplate;
			EngineLoop.buildingTemplate = true;
			try
			{
				List<Action> references = new List<Action>();
				GameObject root = null;
				root = Build(rootElement, null, () => root, references);
				if (root.name.Length == 0)
					root.name = fallbackName;
				foreach (Action setReference in references)
					setReference();
				return root;
			}
			finally
			{
				EngineLoop.buildingTemplate = was;
			}
		}

		static GameObject Build(XmlElement element, Transform parent, Func<GameObject> root, List<Action> references)
		{
			GameObject go = new GameObject(element.GetAttribute("name"));
			if (parent != null)
				go.transform.AttachRaw(parent);
			if (string.Equals(element.GetAttribute("active"), "false", StringComparison.OrdinalIgnoreCase))
				go.activeSelfFlag = false;
			if (element.HasAttribute("tag"))
				go.tag = element.GetAttribute("tag");
			if (element.HasAttribute("layer"))
				go.layer = int.Parse(element.GetAttribute("layer"), CultureInfo.InvariantCulture);
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				if (child.Name == "GameObject")
				{
					Build(child, go.transform, root, references);
					continue;
				}
				Type type = ResolveType(child.Name);
				if (type == null)
					throw new FormatException("Unknown component type '" + child.Name + "' in view file (object " + go.name + ")");
				Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				foreach (XmlAttribute attr in child.Attributes)
					SetMember(c, attr.Name, attr.Value, root, references);
				foreach (XmlNode member in child.ChildNodes)
					if (member is XmlElement items)
						SetItems(c, items, root, references);
			}
			return go;
		}

		/// <summary>The Component subclass of that simple name, from any loaded assembly (Game and NGUI are loaded if needed).</summary>
		internal static Type ResolveType(string name)
		{
			lock (typeCache)
			{
				Type found;
				if (typeCache.TryGetValue(name, out found))
					return found;
				found = Search(name);
				if (found == null)
				{
					foreach (string assembly in new[] { "Game", "NGUI", "iTween", "MecanimControl" })
						try { Assembly.Load(assembly); } catch (Exception) { }
					found = Search(name);
				}
				if (found != null)
					typeCache[name] = found;
				return found;
			}
		}

		static Type Search(string name)
		{
			Type best = null;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in types)
					if (t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
						if (best == null || (best.IsNested && !t.IsNested))
							best = t;
			}
			return best;
		}

		static void SetMember(object target, string memberName, string text, Func<GameObject> root, List<Action> references)
		{
			Type memberType;
			Action<object> assign = Member(target, memberName, out memberType);
			if (text.StartsWith("@"))
			{
				references.Add(() => assign(Reference(root(), text.Substring(1), memberType)));
				return;
			}
			assign(Parse(text, memberType));
		}

		/// <summary>An element inside a component's element names an array or List member; its child elements are the items
		/// (plain serializable objects of the item type, their attributes setting the item's fields).</summary>
		static void SetItems(object target, XmlElement member, Func<GameObject> root, List<Action> references)
		{
			Type memberType;
			Action<object> assign = Member(target, member.Name, out memberType);
			Type itemType = memberType.IsArray ? memberType.GetElementType() : memberType.GetGenericArguments()[0];
			IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
			foreach (XmlNode node in member.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
					continue;
				object item = Activator.CreateInstance(itemType);
				foreach (XmlAttribute attr in element.Attributes)
					SetMember(item, attr.Name, attr.Value, root, references);
				items.Add(item);
			}
			if (memberType.IsArray)
			{
				Array array = Array.CreateInstance(itemType, items.Count);
				items.CopyTo(array, 0);
				assign(array);
			}
			else
				assign(items);
		}

		static Action<object> Member(object target, string memberName, out Type memberType)
		{
			Type type = target.GetType();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
			FieldInfo field = type.GetField(memberName, flags);
			PropertyInfo prop = field == null ? type.GetProperty(memberName, flags) : null;
			if (field == null && (prop == null || !prop.CanWrite))
			{
				field = type.GetField(memberName, flags | BindingFlags.IgnoreCase);
				prop = field == null ? type.GetProperty(memberName, flags | BindingFlags.IgnoreCase) : null;
			}
			if (field == null && (prop == null || !prop.CanWrite))
				throw new FormatException("No public field or property '" + memberName + "' on " + type.Name);
			memberType = field != null ? field.FieldType : prop.PropertyType;
			return v => { if (field != null) field.SetValue(target, v); else prop.SetValue(target, v); };
		}

		/// <summary>A node of the same file by path from its root, as GameObject, Transform or the component of the asked type.</summary>
		static object Reference(GameObject root, string path, Type memberType)
		{
			// An array member takes a comma-separated list: "@A,@B/C".
			if (memberType.IsArray)
			{
				string[] paths = path.Split(',');
				Array array = Array.CreateInstance(memberType.GetElementType(), paths.Length);
				for (int i = 0; i < paths.Length; i++)
					array.SetValue(Reference(root, paths[i].Trim().TrimStart('@'), memberType.GetElementType()), i);
				return array;
			}
			Transform node = path.Length == 0 ? root.transform : root.transform.Find(path);
			if (node == null)
				throw new FormatException("View reference '@" + path + "' names no node under " + root.name);
			if (memberType == typeof(GameObject) || memberType == typeof(Object))
				return node.gameObject;
			if (memberType == typeof(Transform))
				return node;
			return node.gameObject.GetComponent(memberType);
		}

		internal static object Parse(string text, Type type)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (type == typeof(string))
				return text;
			if (type == typeof(int))
				return int.Parse(text, inv);
			if (type == typeof(float))
				return float.Parse(text, inv);
			if (type == typeof(double))
				return double.Parse(text, inv);
			if (type == typeof(long))
				return long.Parse(text, inv);
			if (type == typeof(bool))
				return bool.Parse(text);
			if (type.IsEnum)
				return Enum.Parse(type, text, true);
			// Any other engine object (an atlas, a texture, a font ...) is named by its Resources path.
			if (typeof(Object).IsAssignableFrom(type))
				return text.Length == 0 ? null : Resources.Load(text, type);
			if (!type.IsValueType || type.IsPrimitive || type == typeof(decimal))
				return Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, inv);
			float[] n = Numbers(text);
			if (type == typeof(Color))
				return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
			if (type == typeof(Vector3))
				return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
			if (type == typeof(Vector2))
				return new Vector2(n[0], n[1]);
			if (type == typeof(Vector4))
				return new Vector4(n[0], n[1], n[2], n[3]);
			if (type == typeof(Quaternion))
				return n.Length == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]);
			if (type == typeof(Rect))
				return new Rect(n[0], n[1], n[2], n[3]);
			return Convert.ChangeType(text, type, inv);
		}

		static float[] Numbers(string text)
		{
			string[] parts = text.Split(',');
			float[] n = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				n[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
			return n;
		}
	}
}
