/*
 * Finds a component on gameObject by its type name and, if it is a Behaviour, sets its enabled
 * flag from _enabled, then finishes.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityBehaviour
{	
	[System.Serializable]
    [HelpUrl("http://docs.unity3d.com/ScriptReference/Behaviour-enabled.html")]
    [CategoryAttribute(Category.Behaviour)]
    [Tooltip("Enabled Behaviours are Updated, disabled Behaviours are not.")]
    public class SetEnabled : StateAction
	{
		[Tooltip("GameObject to use.")]
		[SharedPersistent]
		public FsmGameObject gameObject;
		
		[Tooltip("The name of the component.")]
		[Component(typeof(Behaviour))]
		public FsmString component;
		
		[InspectorLabel("Enabled")]
		public FsmBool _enabled;

		public SetEnabled(){}

		public override void OnEnter()
		{
			// TypeUtility.GetType turns the stored name into the Type that GetComponent looks up.
			Component comp = gameObject.Value.GetComponent(TypeUtility.GetType(component.Value));
			
			// A missing component or one that is not a Behaviour fails the is test and changes
			// nothing, yet the action still finishes.
			if(comp is Behaviour) (comp as Behaviour).enabled = _enabled.Value;
	
			Finish();
		}
	}
}
