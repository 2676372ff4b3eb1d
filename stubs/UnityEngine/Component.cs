// Stand-in for Unity's UnityEngine.Component and Behaviour: parts attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		// Lifecycle bookkeeping driven by EngineLoop.
		internal bool awoken;
		internal bool started;
		internal bool enabledState;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }

		public override string name
		{
			get { return go == null ? base.name : go.name; }
			set { if (go != null) go.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		/// <summary>Whether the component counts as enabled (Behaviours and Colliders/Renderers can be switched off).</summary>
		internal virtual bool IsEnabledFlag { get { return true; } }

		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return go.GetComponent<ParticleSystem>(); } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
		/// <summary>
		/// Only this generic form exists here; Unity also offers GetComponentInParent(Type) and
		/// GetComponentsInParent.
		/// </summary>
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public bool CompareTag(string tag) { return go.CompareTag(tag); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				EngineLoop.RefreshComponent(this);
			}
		}

		public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }

		internal override bool IsEnabledFlag { get { return enabledFlag; } }
	}
}
