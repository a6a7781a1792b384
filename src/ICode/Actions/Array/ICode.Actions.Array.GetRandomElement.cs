/*
 * Copies a randomly chosen array element into element on entry, then finishes.
 */
using ICode.Reflection;

using UnityEngine;

namespace ICode.Actions.Array
{
	[System.Serializable]
    [Tooltip("Gets a random element.")]
    [CategoryAttribute(Category.Array)]
    public class GetRandomElement : ArrayAction
    {
		[ParameterType]
		[Shared]
		public FsmVariable element;
		
		public GetRandomElement(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			// The int overload of Random.Range excludes its maximum, so a length of 3 yields 0, 1
			// or 2; an empty array has no valid index.
			int val = Random.Range(0 , array.Value.Length);

			element.SetValue(array.Value[val]);
			
			Finish();
		}
	}
}
