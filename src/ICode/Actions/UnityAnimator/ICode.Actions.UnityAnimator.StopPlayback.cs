/*
 * Takes the animator out of playback mode on entry and finishes at once, undoing StartPlayback.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAnimator
{		
	[System.Serializable]
    [CategoryAttribute(Category.Animator)]
    [Tooltip("Stops the animator playback mode. When playback stops, the avatar resumes getting control from game logic.")]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/Animator.StopPlayback.html")]
    public  class StopPlayback : AnimatorAction
	{				
		public StopPlayback(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			animator.StopPlayback();
			
			Finish();
		}
	}
}
