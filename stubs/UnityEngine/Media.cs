// A stand-in for the Unity engine, not the engine: animator, sound and renderers, written from what the scripts call. Every sound is written to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// The host plays the states; the parameters and triggers set by the scripts are kept for it to read.
	public class Animator : Behaviour {
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		public List<string> triggers = new List<string>();
		public string state;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => this.bools[name] = value;
		public bool GetBool(string name) => this.bools.TryGetValue(name, out var value) && value;
		public void SetTrigger(string name) => this.triggers.Add(name);
		public void Play(string stateName) {
			if (this.state != null) foreach (var b in this.behaviours) b.OnStateExit(this, new AnimatorStateInfo(this.state), 0);
			this.state = stateName;
			foreach (var b in this.behaviours) b.OnStateEnter(this, new AnimatorStateInfo(stateName), 0);
		}
		internal override Component CloneTo(GameObject owner) {
			var a = (Animator)base.CloneTo(owner);
			a.triggers = new List<string>();
			a.bools = new Dictionary<string, bool>();
			return a;
		}
	}

	public struct AnimatorStateInfo {
		readonly string name;
		public AnimatorStateInfo(string name) { this.name = name; }
		public bool IsName(string name) => this.name == name;
	}

	public class StateMachineBehaviour {
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class AudioClip : Object {
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f;
		float end;

		public bool isPlaying => Time.unscaledTime < this.end;
		public void Play() {
			this.end = Time.unscaledTime + this.clip.length;
			this.Write(this.clip, 1f);
		}
		public void Stop() {
			if (this.isPlaying) Console.WriteLine("sound stopped: " + this.clip.name);
			this.end = 0f;
		}
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => this.Write(clip, volumeScale);
		void Write(AudioClip sound, float volume) => Console.WriteLine($"sound: {sound.name} ({this.gameObject.name}, pitch {this.pitch}, volume {volume})");
	}

	// isVisible is set by the host each frame.
	public class Renderer : Behaviour {
		public bool isVisible;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer { }
}
