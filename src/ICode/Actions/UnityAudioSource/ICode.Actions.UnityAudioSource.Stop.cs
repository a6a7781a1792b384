/*
 * Stops the audio source on entry, resetting playback to the clip's start unlike Pause, then
 * finishes.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAudioSource
{	
	[System.Serializable]
    [Tooltip("Stops playing the clip.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/AudioSource.Stop.html")]
    public class Stop : AudioSourceAction
	{
		public Stop(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			audio.Stop();

			Finish();
		}
	}
}
