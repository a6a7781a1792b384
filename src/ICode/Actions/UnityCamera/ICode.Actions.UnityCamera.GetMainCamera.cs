/*
 * Writes Camera.main and its GameObject into two optional shared outputs on entry, then finishes.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityCamera
{	
	[System.Serializable]
    [Tooltip("Gets the main camera.")]
    [CategoryAttribute(Category.Camera)]
    public class GetMainCamera : StateAction
	{
		[Tooltip("Store the GameObject.")]
		[Shared]
		[NotRequired]
		public FsmGameObject gameObject;
		
		[Tooltip("Store the Camera.")]
		[Shared]
		[NotRequired]
		public FsmObject camera;
		
		public GetMainCamera(){}
		
		public override void OnEnter()
		{
			// IsNone checks skip outputs left unbound, so either one can be used alone.
			if(!camera.IsNone)
			{
				camera.Value = Camera.main;
			}
			
			if(!gameObject.IsNone)
			{
				// Camera.main is null when no enabled camera is tagged MainCamera, so the
				// GameObject output gets null instead of a failed member access.
				gameObject.Value = Camera.main != null ? Camera.main.gameObject : null;
			}

			Finish();
		}
	}
}
