/*
 * Pauses the audio source on entry, keeping its playback position unlike Stop, then finishes.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAudioSource
{	
	[System.Serializable]
    [Tooltip("Pauses playing the clip.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("https://docs.unity3d.com/Documentation/ScriptReference/AudioSource.Pause.html")]
    public class Pause : AudioSourceAction
	{
		public Pause(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			audio.Pause();

			Finish();
		}
	}
}
