/*
 * Destroys the direct children of a target GameObject when the state is entered, optionally
 * skipping inactive ones, then finishes at once.
 */
using UnityEngine;
namespace ICode.Actions
{
	[System.Serializable]
	[HelpUrl("http://docs.unity3d.com/Documentation/ScriptReference/Object.Destroy.html")]
	[Category(Category.GameObject)]
	[Tooltip("Destroys all children of the target.")]
	public class DestroyChildren : StateAction
	{
		[Tooltip("GameObject to use.")]
		[SharedPersistent]
		public FsmGameObject gameObject;

		[Tooltip("Should inactive children be destroyed?")]
		public FsmBool includeInactive;

		public override void OnEnter()
		{
			Transform trans = gameObject.Value.transform;

			// Enumerating a Transform visits only direct children; Object.Destroy is deferred to
			// the frame's end, so the loop is not disturbed.
			foreach(Transform eachTrans in trans)
			{
				// activeSelf reads the child's own flag, so a child under an inactive parent still
				// counts as active.
				if(!includeInactive.Value && !eachTrans.gameObject.activeSelf)
				{
					continue;
				}
				UnityEngine.Object.Destroy(eachTrans.gameObject);
			}

			Finish();
		}
	}
}
