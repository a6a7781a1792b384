/*
 * Switches the animator into playback mode on entry, then finishes; StopPlayback reverses it.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAnimator
{	
	[System.Serializable]
    [CategoryAttribute(Category.Animator)]
    [Tooltip("Sets the animator in playback mode.")]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/Animator.StartPlayback.html")]
    public class StartPlayback : AnimatorAction
	{			
		public StartPlayback(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			// Playback replays what the animator recorded instead of live game-driven motion.
			animator.StartPlayback();
			
			Finish();
		}
	}
}
