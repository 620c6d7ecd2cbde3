// Stand-in for ParticleSystem, AudioClip, AudioSource, AudioListener and TextAsset: plain state, no particles or sound.
using System;

namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
		private bool playing;
		private MainModuleData mainData = new MainModuleData();

		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public int particleCount { get; private set; }
		public MainModule main { get { return new MainModule(mainData); } }

		public void Play() { Play(true); }
		public void Play(bool aWithChildren) { playing = true; }
		public void Stop() { Stop(true); }
		/// <summary>
		/// This stub clears the particle count at once. Unity's default Stop only ends emission and
		/// lets the existing particles live out their lifetime.
		/// </summary>
		public void Stop(bool aWithChildren) { playing = false; particleCount = 0; }
		/// <summary>
		/// After Pause, isStopped reads true in this stub, unlike Unity, where a paused system
		/// reports neither playing nor stopped.
		/// </summary>
		public void Pause() { playing = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int aCount) { particleCount += aCount; }
		public bool IsAlive() { return playing; }

		internal sealed class MainModuleData
		{
			public Color startColor = Color.white;
			public float startSize = 1f;
			public float startSpeed = 5f;
			public float startLifetime = 5f;
			public float duration = 5f;
			public float simulationSpeed = 1f;
			public bool loop = true;
			public bool playOnAwake = true;
			public int maxParticles = 1000;
		}

		// A view on the system's settings, as Unity's module structs are.
		public partial struct MainModule
		{
			private readonly MainModuleData data;
			internal MainModule(MainModuleData aData) { data = aData; }
			public MinMaxGradient startColor { get { return new MinMaxGradient(data.startColor); } set { data.startColor = value.color; } }
			public MinMaxCurve startSize { get { return data.startSize; } set { data.startSize = value.constant; } }
			public MinMaxCurve startSpeed { get { return data.startSpeed; } set { data.startSpeed = value.constant; } }
			public MinMaxCurve startLifetime { get { return data.startLifetime; } set { data.startLifetime = value.constant; } }
			public float duration { get { return data.duration; } set { data.duration = value; } }
			public float simulationSpeed { get { return data.simulationSpeed; } set { data.simulationSpeed = value; } }
			public bool loop { get { return data.loop; } set { data.loop = value; } }
			public bool playOnAwake { get { return data.playOnAwake; } set { data.playOnAwake = value; } }
			public int maxParticles { get { return data.maxParticles; } set { data.maxParticles = value; } }
		}

		public partial struct MinMaxCurve
		{
			public float constant { get; set; }
			public MinMaxCurve(float aConstant) { constant = aConstant; }
			public static implicit operator MinMaxCurve(float aConstant) { return new MinMaxCurve(aConstant); }
		}

		public partial struct MinMaxGradient
		{
			public Color color { get; set; }
			public MinMaxGradient(Color aColor) { color = aColor; }
			public static implicit operator MinMaxGradient(Color aColor) { return new MinMaxGradient(aColor); }
		}
	}

	public partial class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;
	}

	public partial class AudioSource : Behaviour
	{
		private bool playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// In this stub isPlaying then stays true until Stop or Pause, even for a clip that does
		/// not loop. In Unity it turns false once the clip ends.
		/// </summary>
		public void Play() { playing = clip != null; }
		public void Play(ulong aDelay) { Play(); }
		public void PlayDelayed(float aDelay) { Play(); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void UnPause() { playing = clip != null; }
		public void PlayOneShot(AudioClip aClip) { }
		public void PlayOneShot(AudioClip aClip, float aVolumeScale) { }
	}

	public partial class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public partial class TextAsset : Object
	{
		private readonly string content;
		public TextAsset() : this("") { }
		public TextAsset(string aText) { content = aText ?? ""; }
		public string text { get { return content; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
		public override string ToString() { return content; }
	}
}
