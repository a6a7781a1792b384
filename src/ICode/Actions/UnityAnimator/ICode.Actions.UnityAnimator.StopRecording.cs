/*
 * Ends the animator's recording on entry, then copies the recorder's start and stop times into two
 * shared float outputs and finishes.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAnimator
{		
	[System.Serializable]
    [CategoryAttribute(Category.Animator)]
    [Tooltip("Stops animator record mode.")]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/Animator.StopRecording.html")]
    public  class StopRecording : AnimatorAction
	{				
		[Shared]
		[Tooltip("The recorder StartTime")]
		[NotRequired]
		public FsmFloat recorderStartTime;
		[Shared]
		[Tooltip("The recorder StopTime")]
		[NotRequired]
		public FsmFloat recorderStopTime;

		public StopRecording(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
            animator.StopRecording();

			// Both times are read after StopRecording so they describe the recording that just
			// ended.
			recorderStartTime.Value = animator.recorderStartTime;
			recorderStopTime.Value = animator.recorderStopTime;

			Finish();
		}
	}
}
