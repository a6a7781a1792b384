/*
 * Stores whether Unity runs with a Pro license into store on entry, then finishes; unlike most
 * actions here it uses no component and calls no base OnEnter.
 */
using ICode.Reflection;

namespace ICode.Actions.UnityApplication
{	
    [System.Serializable]
    [CategoryAttribute(Category.Application)]
    [Tooltip("Is Unity activated with the Pro license?")]
    [HelpUrl("https://docs.unity3d.com/Documentation/ScriptReference/Application.HasProLicense.html")]
    public class HasProLicense : StateAction
	{		
		[Shared]
		[Tooltip("Result to store.")]
		public FsmBool store;
		
		public HasProLicense(){}
		
		public override void OnEnter()
		{
			store.Value = UnityEngine.Application.HasProLicense();
			
			Finish();
		}
	}
}
