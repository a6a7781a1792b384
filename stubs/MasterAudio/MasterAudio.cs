// Stand-in for Master Audio (DarkTonic.MasterAudio), the audio device: it plays nothing and keeps
// what was played, what is muted, the playlist's clip and volume, for a run to read.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio {
	public static class MasterAudio {
		public static List<string> playedSounds = new List<string>();
		public static HashSet<string> mutedGroups = new HashSet<string>();
		public static HashSet<string> mutedBuses = new HashSet<string>();
		public static string playlistClip; // null while stopped
		public static float playlistVolume = 1f;

		public static void PlaySound(string sType, float volumePercentage = 1f, float pitch = 1f) {
			if (mutedGroups.Contains(sType)) {
				return;
			}
			playedSounds.Add(sType);
		}

		public static void MuteGroup(string sType) { mutedGroups.Add(sType); }
		public static void UnmuteGroup(string sType) { mutedGroups.Remove(sType); }
		public static void MuteBus(string busName) { mutedBuses.Add(busName); }
		public static void UnmuteBus(string busName) { mutedBuses.Remove(busName); }

		public static void TriggerPlaylistClip(string clipName) { playlistClip = clipName; }
		public static void StopPlaylist() { playlistClip = null; }
		// The fade is the device's: the volume is kept at once.
		public static void FadeAllPlaylistsToVolume(float targetVolume, float fadeTime) { playlistVolume = targetVolume; }
	}
}
