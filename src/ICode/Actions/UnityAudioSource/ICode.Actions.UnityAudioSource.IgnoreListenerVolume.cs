/*
 * Copies value into the audio source's ignoreListenerVolume flag on entry and finishes.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAudioSource
{	
	[System.Serializable]
    [Tooltip("This makes the audio source not take into account the volume of the audio listener.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/AudioSource-ignoreListenerVolume.html")]
    public class IgnoreListenerVolume : AudioSourceAction
	{	
		[Tooltip("Check to ignore.")]
		public FsmBool value;
		
		public IgnoreListenerVolume(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			// When true, AudioListener.volume no longer scales this source; when false it does.
			audio.ignoreListenerVolume = value.Value;

			Finish();
		}
	}
}
