/*
 * Passes url's string to Application.OpenURL on entry and finishes straight away, without waiting
 * on the browser.
 */
using ICode.Reflection;

namespace ICode.Actions.UnityApplication
{	
	[System.Serializable]
    [CategoryAttribute(Category.Application)]
    [Tooltip("Opens the url in a browser.")]
    [HelpUrl("https://docs.unity3d.com/Documentation/ScriptReference/Application.OpenURL.html")]
    public class OpenURL : StateAction
    {
	
		[Tooltip("Url to open.")]
		public FsmString url;
		
		public OpenURL(){}
		
		public override void OnEnter()
		{
			UnityEngine.Application.OpenURL(url.Value);
			
			Finish();
		}
	}
}
