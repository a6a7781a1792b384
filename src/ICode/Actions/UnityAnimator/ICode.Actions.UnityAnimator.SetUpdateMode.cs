/*
 * Assigns the chosen AnimatorUpdateMode to the animator on entry and finishes at once.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityAnimator
{		
	[System.Serializable]
    [CategoryAttribute(Category.Animator)]
    [Tooltip("Specifies the update mode of the Animator.")]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/Animator-updateMode.html")]
    public  class SetUpdateMode : AnimatorAction
	{				
		/// <summary>
		/// mode is a plain enum field, not an Fsm variable like most inputs here, so it is set in
		/// the inspector only.
		/// </summary>
		public AnimatorUpdateMode mode;
		
		public SetUpdateMode(){}
		
		public override void OnEnter()
		{
			base.OnEnter();

			animator.updateMode = mode;

			Finish();
		}
	}
}
