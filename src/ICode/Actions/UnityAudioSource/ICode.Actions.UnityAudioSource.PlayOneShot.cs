/*
 * Plays clip once through the audio source on entry, scaled by volumeScale, and finishes without
 * waiting.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAudioSource
{	
	[System.Serializable]
    [Tooltip("Plays an AudioClip, and scales the AudioSource volume by volumeScale.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("https://docs.unity3d.com/Documentation/ScriptReference/AudioSource.PlayOneShot.html")]
    public class PlayOneShot : AudioSourceAction
	{
		[Tooltip("The clip being played.")]
		public FsmObject clip;

		[Tooltip("The scale of the volume (0-1).")]
		public FsmFloat volumeScale;

		public PlayOneShot(){}
		
		public override void OnEnter()
		{
			base.OnEnter();

			// PlayOneShot leaves audio.clip untouched, so this sound can overlap whatever the
			// source is already playing.
			audio.PlayOneShot((AudioClip)clip.Value, volumeScale.Value);

			Finish();
		}
	}
}
