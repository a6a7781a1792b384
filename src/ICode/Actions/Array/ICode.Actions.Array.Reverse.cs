/*
 * Reverses the array's order on entry, assigning ArrayUtility.Reverse's result back to
 * array.Value, then finishes.
 */
using ICode.Reflection;

namespace ICode.Actions.Array
{
	[System.Serializable]
    [Tooltip("Reverse the array.")]
    [CategoryAttribute(Category.Array)]
    public class Reverse : ArrayAction
	{	
		public Reverse(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
		
			array.Value = ArrayUtility.Reverse(array.Value);

			Finish();
		}
	}
}
