/*
 * Starts the audio source's assigned clip after delay seconds on entry, then finishes without
 * waiting for playback.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAudioSource
{	
	[System.Serializable]
    [Tooltip("Plays the clip with an optional certain delay.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("https://docs.unity3d.com/Documentation/ScriptReference/AudioSource.Play.html")]
    public class Play : AudioSourceAction
	{						
		[Tooltip("Delay in seconds.")]
		public FsmFloat delay;
		
		public Play(){}
		
		public override void OnEnter()
		{
			base.OnEnter();

			// A delay of 0 plays at once; 1.5 starts the clip one and a half seconds later.
			audio.PlayDelayed(delay.Value);

			Finish();
		}
	}
}
