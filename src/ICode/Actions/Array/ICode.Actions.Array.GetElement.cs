/*
 * Reads the array element at index into the element variable on entry, then finishes.
 */
using ICode.Reflection;

namespace ICode.Actions.Array
{
	[System.Serializable]
    [Tooltip("Gets an element at index.")]
    [CategoryAttribute(Category.Array)]
    public class GetElement : ArrayAction
	{
		public FsmInt index;
		
		[ParameterType]
		[Shared]
		public FsmVariable element;
		
		public GetElement(){}
		
		public override void OnEnter()
		{					
			base.OnEnter();
			
			// index must lie in 0..Length-1, or the array access throws.
			element.SetValue(array.Value[index.Value]);
			
			Finish();
		}
	}
}
