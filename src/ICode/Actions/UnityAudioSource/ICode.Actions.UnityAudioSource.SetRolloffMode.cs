/*
 * Applies the chosen AudioRolloffMode to the audio source on entry, then finishes.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAudioSource
{	
	[System.Serializable]
    [Tooltip("Sets how the AudioSource attenuates over distance.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/AudioSource-rolloffMode.html")]
    public class SetRolloffMode : AudioSourceAction
	{
		[Tooltip("Mode to set.")]
		public AudioRolloffMode mode;
		
		public SetRolloffMode(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			// The mode stays on the AudioSource after the state exits, as nothing here restores
			// the previous one.
			audio.rolloffMode = mode;

			Finish();
		}
	}
}
