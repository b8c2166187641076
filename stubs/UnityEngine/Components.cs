// A plain stand-in for the Unity engine, not the engine: components that only hold state. No physics, no
// drawing, no sound and no animation curves; the host sets an Animator's state with Play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Rigidbody : Component
	{
		public bool active = true;
	}

	// Move adds the motion to the position; nothing collides.
	public class CharacterController : Component
	{
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName(string name) { return name == state; }
	}

	// Stands in for an animator controller asset: the state is the one the host plays.
	public class Animator : Behaviour
	{
		public string state = "";
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();

		public void Play(string stateName) { state = stateName; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
	}

	public class Animation : Behaviour
	{
		public string playing = "";

		public void CrossFade(string animation) { playing = animation; }
		public void CrossFade(string animation, float fadeLength) { playing = animation; }
	}

	public class AudioSource : Behaviour
	{
		public bool loop, isPlaying;
		public AudioClip clip;
		public float volume = 1;

		public void Play() { isPlaying = true; }
	}

	public class AudioClip : Object { }
}
