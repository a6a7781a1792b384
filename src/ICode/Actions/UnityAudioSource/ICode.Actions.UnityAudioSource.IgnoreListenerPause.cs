/*
 * Sets the audio source's ignoreListenerPause flag from value on entry, then finishes.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAudioSource
{
	[System.Serializable]
    [Tooltip("Allows AudioSource to play even though AudioListener.pause is set to true. This is useful for the menu element sounds or background music in pause menus.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/AudioSource-ignoreListenerPause.html")]
    public class IgnoreListenerPause : AudioSourceAction
	{
		[Tooltip("Check to ignore.")]
		public FsmBool value;
		
		public IgnoreListenerPause(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			// True keeps this source audible while AudioListener.pause is set; false lets that
			// pause silence it with the rest.
			audio.ignoreListenerPause = value.Value;

			Finish();
		}
	}
}
