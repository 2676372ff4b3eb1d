// Stand-in for Unity's Object.Instantiate (not Unity API itself): copies a tree with its components' fields, references inside the tree pointing into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceRoot == null)
			{
				// An asset (text, material, texture ...): a shallow copy with its own identity.
				Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), original.GetType(), typeof(object));
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			bool was = EngineLoop.buildingTemplate;
			EngineLoop.buildingTemplate = true;
			GameObject copyRoot;
			try
			{
				copyRoot = CopyTree(sourceRoot, null, map, pairs);
			}
			finally
			{
				EngineLoop.buildingTemplate = was;
			}
			foreach (var pair in pairs)
				CopyFields(pair.from, pair.to, map, pair.from.GetType(), null);

			copyRoot.name = sourceRoot.name + "(Clone)";
			if (position.HasValue)
				copyRoot.transform.position = position.Value;
			if (rotation.HasValue)
				copyRoot.transform.rotation = rotation.Value;
			EngineLoop.SetInScene(copyRoot, true);
			EngineLoop.AddRoot(copyRoot);
			EngineLoop.Refresh(copyRoot);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfFlag = source.activeSelfFlag;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (parent != null)
				copy.transform.AttachRaw(parent);
			copy.transform.CopyLocal(source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = copy;
				copy.components.Add(cc);
				map[c] = cc;
				pairs.Add((c, cc));
			}
			foreach (Transform child in source.transform.children)
				if (!child.destroyed)
					CopyTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		/// <summary>Instance fields declared from the type up to (not including) the engine's own bookkeeping bases.</summary>
		static FieldInfo[] Fields(Type type, Type stopAt)
		{
			lock (fieldCache)
			{
				FieldInfo[] found;
				if (fieldCache.TryGetValue(type, out found))
					return found;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
				{
					if (t == typeof(MonoBehaviour) || t == typeof(Component) || t == typeof(Object))
						continue;
					// Every instance field is copied, private and unserialized ones included, with
					// only delegate and readonly fields left out. Unity copies just the fields it
					// serializes, so the others keep their constructor values there.
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly)
							list.Add(f);
				}
				found = list.ToArray();
				fieldCache[type] = found;
				return found;
			}
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, Type type, Type stopAt)
		{
			foreach (FieldInfo f in Fields(type, stopAt))
				f.SetValue(to, Remap(f.GetValue(from), map));
		}

		/// <summary>Objects of the copied tree become their copies; lists, arrays, dictionaries, sets and serializable objects get new ones.</summary>
		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			object mapped;
			if (map.TryGetValue(value, out mapped))
				return mapped;
			if (value is Array array && !(value is string))
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			Type t = value.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(Remap(item, map));
				return list;
			}
			if (value is IDictionary dictionary && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dictionary)
					copy[Remap(e.Key, map)] = Remap(e.Value, map);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>))
			{
				object set = Activator.CreateInstance(t);
				MethodInfo add = t.GetMethod("Add");
				foreach (object item in (IEnumerable)value)
					add.Invoke(set, new[] { Remap(item, map) });
				return set;
			}
			// A [System.Serializable] class of the game is copied with the component, as Unity serializes it.
			if (t.IsSerializable && t.IsClass && t.Assembly != typeof(object).Assembly && !t.Assembly.GetName().Name.StartsWith("System")
				&& !(value is Object))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				// The copy is registered before its fields are filled, so two fields sharing one
				// serializable object end up sharing one copy. Unity's serializer without
				// SerializeReference gives each field its own copy.
				map[value] = copy;
				CopyFields(value, copy, map, t, typeof(object));
				return copy;
			}
			return value;
		}
	}
}
