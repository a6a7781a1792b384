/*
 * Sets the audio source's loop flag from value on entry, then finishes.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAudioSource
{	
	[System.Serializable]
    [Tooltip("f you disable looping on a playing AudioSource the sound will stop after the end of the current loop.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/AudioSource-loop.html")]
    public class SetLoop : AudioSourceAction
	{
		[Tooltip("Value to set.")]
		public FsmBool value;
		
		public SetLoop(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			// The flag stays on the AudioSource after the state exits; nothing here restores the
			// earlier value.
			audio.loop = value.Value;
			
			Finish();
		}
	}
}
