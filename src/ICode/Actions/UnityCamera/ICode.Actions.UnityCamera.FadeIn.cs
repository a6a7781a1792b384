/*
 * Draws a full-screen overlay that fades from color to transparent over time seconds after an
 * optional delay, then sends finishEvent. OnEnter builds a 1x1 white texture and a proxy
 * GameObject whose onGUI callback draws it, OnUpdate advances the fade, and OnExit destroys both.
 */
using UnityEngine;

using ICode.Reflection;

namespace ICode.Actions.UnityCamera
{	
	[System.Serializable]
	[CategoryAttribute(Category.Camera)]
    [Tooltip("Fade from a color.")]
    public class FadeIn : StateAction
	{
		[Tooltip("Color to fade from.")]
		public FsmColor color;
		
		[Tooltip("Fade in time in seconds.")]
		public FsmFloat time;
	
		[Tooltip("Delay start.")]
		public FsmFloat delay;
		
		[Tooltip("Sends finish event.")]
		public FsmString finishEvent;
		
		private float currentTime;
		private Color colorLerp;
		private Texture2D texture;
		private GameObject proxyObject;
		
		public FadeIn(){}
		
		public override void OnEnter()
		{
			// Starting below zero holds the full color for delay seconds, because Color.Lerp
			// clamps a negative t to 0.
			currentTime = -delay.Value;			
			colorLerp = color.Value;
			
			// White lets GUI.color alone decide the overlay's color and alpha when drawn.
			texture = new Texture2D(1,1);
			texture.SetPixel(0 , 0 , Color.white);
			texture.Apply();
			
			proxyObject = new GameObject("OnGUIProxy");
			OnGUIProxy proxy = proxyObject.GetComponent<OnGUIProxy>();
			
			if(proxy == null)
			{
				proxy = proxyObject.AddComponent<OnGUIProxy>();				
			}
			
			proxy.onGUI += OnGUI;
		}

		public override void OnExit()
		{
			// The overlay and its texture go with the state, so no entry leaves one drawing.
			UnityEngine.Object.Destroy(proxyObject);
			UnityEngine.Object.Destroy(texture);
		}

		public override void OnUpdate()
		{
			currentTime += Time.deltaTime;
			
			// With delay 1 and time 2, two seconds after entry currentTime is 1, so t is 0.5 and
			// the overlay is half faded.
			colorLerp = Color.Lerp(color.Value , Color.clear , currentTime / time.Value);

			// The event is sent on updates once currentTime passes time, that is after delay plus
			// time seconds.
			if(currentTime > time.Value)
			{
				Root.Owner.SendEvent(finishEvent.Value, null);
			}
		}
		
		private void OnGUI()
		{
			// GUI.color is saved and restored so the tint does not spill into other GUI drawing
			// that frame.
			Color tmpCol = GUI.color;
			
			GUI.color = colorLerp;
			GUI.DrawTexture(new Rect(0 , 0 , Screen.width , Screen.height) , texture);
			
			GUI.color = tmpCol;
		}
	}
}
