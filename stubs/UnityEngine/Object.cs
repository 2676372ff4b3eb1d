// Stand-in for Unity's UnityEngine.Object: names, destroyed-is-null comparison, Destroy/Instantiate/DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		static int nextId;
		/// <summary>
		/// Ids here count up from 1 in creation order. Unity's instance ids follow no such order
		/// and can be negative.
		/// </summary>
		readonly int instanceId = ++nextId;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		public int GetInstanceID() { return instanceId; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null)
				return IsNull(this);
			return other is Object o && this == o;
		}

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Destroys the object at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

		/// <summary>
		/// allowDestroyingAssets is ignored and the object is destroyed either way. Unity refuses
		/// to destroy an asset unless this argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go))
				return;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindSceneObjects(type, true))
				return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindSceneObjects(type, false).ToArray(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<Object> found = EngineLoop.FindSceneObjects(typeof(T), false);
			T[] result = new T[found.Count];
			for (int i = 0; i < found.Count; i++)
				result[i] = (T)found[i];
			return result;
		}
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }
}
