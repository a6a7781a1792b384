// Stand-in for the engine (UnityEngine): AudioSource and AudioClip.
// Plain: a source keeps its settings, whether it plays and the one-shots it was given; no sound is made.
using System.Collections.Generic;

namespace UnityEngine {
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop, ignoreListenerPause, ignoreListenerVolume;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public float playDelay { get; private set; }
		public readonly List<(AudioClip clip, float volumeScale)> oneShots = new List<(AudioClip, float)>();

		public void PlayDelayed(float delay) { playDelay = delay; isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { oneShots.Add((clip, volumeScale)); }

		// As in Unity: a new object "One shot audio" at the position plays the clip.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) {
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.isPlaying = true;
		}
	}
}
