/*
 * Assigns a randomly chosen clip from clips to the audio source and starts it after delay seconds,
 * then finishes.
 */
using System.Collections.Generic;

using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAudioSource
{	
	[System.Serializable]
    [Tooltip("Plays a random clip with an optional certain delay.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("https://docs.unity3d.com/Documentation/ScriptReference/AudioSource.Play.html")]
    public class PlayRandom : AudioSourceAction
	{
		public List<AudioClip> clips;
		
		[Tooltip("Delay in seconds.")]
		public FsmFloat delay;
		
		public PlayRandom(){}
		
		public override void OnEnter()
		{			
			base.OnEnter();

			// Unlike PlayOneShot, this replaces audio.clip, so the chosen clip stays assigned
			// after the action.
			audio.clip = FsmUtility.GetRandom(clips);

			audio.PlayDelayed(delay.Value);

			Finish();
		}
	}
}
