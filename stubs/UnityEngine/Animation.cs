// Stand-in for Unity's animation and particle types: they keep the state that is set; nothing is animated or emitted.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		readonly Dictionary<int, string> names = new Dictionary<int, string>();

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		/// <summary>The state last asked by Play/CrossFade (stand-in only: what the controller would show).</summary>
		public string currentState { get; private set; }
		/// <summary>The normalized time last forced with ForceStateNormalizedTime/Play.</summary>
		public float normalizedTime { get; private set; }

		public static int StringToHash(string name)
		{
			// A stable hash (not the runtime's randomised string hash), so ids agree across runs.
			unchecked
			{
				int h = (int)2166136261;
				foreach (char ch in name)
					h = (h ^ ch) * 16777619;
				return h;
			}
		}

		int Id(string name)
		{
			int id = StringToHash(name);
			names[id] = name;
			return id;
		}

		T Get<T>(int id) { return parameters.TryGetValue(id, out object v) && v is T t ? t : default(T); }

		public void SetBool(string name, bool value) { parameters[Id(name)] = value; }
		public void SetBool(int id, bool value) { parameters[id] = value; }
		public bool GetBool(string name) { return Get<bool>(Id(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetInteger(string name, int value) { parameters[Id(name)] = value; }
		public void SetInteger(int id, int value) { parameters[id] = value; }
		public int GetInteger(string name) { return Get<int>(Id(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		public void SetFloat(string name, float value) { parameters[Id(name)] = value; }
		public void SetFloat(int id, float value) { parameters[id] = value; }
		public float GetFloat(string name) { return Get<float>(Id(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetTrigger(string name) { parameters[Id(name)] = true; }
		public void ResetTrigger(string name) { parameters.Remove(Id(name)); }

		public void ForceStateNormalizedTime(float normalizedTime) { this.normalizedTime = normalizedTime; }
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; this.normalizedTime = normalizedTime; }
		/// <summary>
		/// The state switches at once here, unlike Unity, which blends over transitionDuration; the
		/// layer overload below drops its layer.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { currentState = stateName; normalizedTime = 0f; }
		public void CrossFade(string stateName, float transitionDuration, int layer) { CrossFade(stateName, transitionDuration); }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which rebinds the animated properties and
		/// resets the state machine.
		/// </summary>
		public void Rebind() { }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float normalizedTime { get; set; }
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get; set; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return playing != null; } }

		/// <summary>
		/// An unknown name gets a new state here, unlike Unity, which gives null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
					states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
		/// <summary>
		/// Returns true even with no clip, unlike Unity, which returns false when the animation
		/// cannot be played.
		/// </summary>
		public bool Play() { playing = clip != null ? clip.name : ""; return true; }
		public bool Play(string animation) { playing = animation; return true; }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public void CrossFade(string animation) { playing = animation; }
		public void CrossFade(string animation, float fadeLength) { playing = animation; }
		public bool IsPlaying(string name) { return playing == name; }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		/// <summary>
		/// Empty here, unlike Unity, which applies the current state's pose.
		/// </summary>
		public void Sample() { }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		bool paused;

		public bool isPlaying { get { return playing && !paused; } }
		public bool isStopped { get { return !playing; } }
		public bool isPaused { get { return paused; } }
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		/// <summary>
		/// Always 0 here, and Clear, Simulate and Emit do nothing, unlike Unity, which makes and
		/// counts particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public float time { get; set; }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; paused = false; ForChildren(withChildren, p => p.Play(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing = false; paused = false; ForChildren(withChildren, p => p.Stop(false)); }
		/// <summary>
		/// Pauses only this system, unlike Unity's Pause(), which pauses its children too.
		/// </summary>
		public void Pause() { paused = true; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }

		void ForChildren(bool withChildren, Action<ParticleSystem> action)
		{
			if (!withChildren)
				return;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
				if (p != this)
					action(p);
		}
	}
}
