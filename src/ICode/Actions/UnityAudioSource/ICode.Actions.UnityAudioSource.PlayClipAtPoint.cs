/*
 * Plays clip as a one-off sound at a world position on entry, then finishes; it needs no
 * AudioSource on the owner, since PlayClipAtPoint is static.
 */
using ICode.Reflection;

using UnityEngine;

namespace ICode.Actions.UnityAudioSource
{	
	[System.Serializable]
    [Tooltip("Plays an AudioClip at a given position in world space.")]
    [CategoryAttribute(Category.AudioSource)]
    [HelpUrl("https://docs.unity3d.com/Documentation/ScriptReference/AudioSource.PlayClipAtPoint.html")]
    public class PlayClipAtPoint : StateAction
	{
		[Tooltip("Audio data to play.")]
		public FsmObject clip;
		
		[NotRequired]
		[Tooltip("Position in world space from which sound originates.")]
		public FsmVector3 position;

		[SharedPersistent]
		[NotRequired]
		[Tooltip("Optional plays at targets position.")]
		public FsmGameObject target;

		[Tooltip("Playback volume.")]
		public FsmFloat volume;
		
		public PlayClipAtPoint(){}
		
		public override void OnEnter()
		{
			base.OnEnter();

			// FsmUtility.GetPosition gets both target and position to pick the spot; clip.Value is
			// cast to AudioClip, so any other object type throws on the cast.
			AudioSource.PlayClipAtPoint((AudioClip)clip.Value , FsmUtility.GetPosition(target , position) , volume.Value);

			Finish();
		}
	}
}
