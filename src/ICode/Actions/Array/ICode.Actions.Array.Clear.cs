/*
 * Resets every element of the array to its type's default on entry, keeping the same array and
 * length, then finishes.
 */
using ICode.Reflection;

namespace ICode.Actions.Array
{
	[System.Serializable]
    [Tooltip("Clear the array.")]
    [CategoryAttribute(Category.Array)]
    public class Clear : ArrayAction
    {
		public Clear(){}
		
		public override void OnEnter()
		{
			base.OnEnter();

			System.Array.Clear (array.Value, 0, array.Value.Length);
			
			Finish();
		}
	}
}
