/*
 * Base for camera actions: on entry it fetches the Camera on gameObject into the protected camera
 * field, for subclasses to read after calling base.OnEnter; it never calls Finish itself.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityCamera
{	
	[System.Serializable]
    public abstract class CameraAction : StateAction
    {
    	[Tooltip("GameObject to use.")]
		[SharedPersistent]
    	public FsmGameObject gameObject;
    	
	    protected Camera camera;

		protected CameraAction(){}
  		
		public override void OnEnter()
		{
			camera = gameObject.Value.GetComponent<Camera>();
		}
    }
}
