// Stand-in for the ICode kit's action bases: the array variable, and the Animator or AudioSource
// of the gameObject variable taken on entering the node.
using System;
using UnityEngine;

namespace ICode.Actions.Array
{
	[Serializable]
	public abstract class ArrayAction : StateAction
	{
		[Shared]
		public FsmArray array;
	}
}

namespace ICode.Actions.UnityAnimator
{
	[Serializable]
	public abstract class AnimatorAction : StateAction
	{
		[SharedPersistent]
		public FsmGameObject gameObject;

		protected Animator animator;

		public override void OnEnter()
		{
			animator = gameObject.Value.GetComponent<Animator>();
		}
	}
}

namespace ICode.Actions.UnityAudioSource
{
	[Serializable]
	public abstract class AudioSourceAction : StateAction
	{
		[SharedPersistent]
		public FsmGameObject gameObject;

		protected AudioSource audio;

		public override void OnEnter()
		{
			audio = gameObject.Value.GetComponent<AudioSource>();
		}
	}
}
