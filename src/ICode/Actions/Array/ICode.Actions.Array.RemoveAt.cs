/*
 * Removes the array item at index on entry; the array ArrayUtility.RemoveAt returns replaces
 * array.Value before the action finishes.
 */
using ICode.Reflection;

namespace ICode.Actions.Array
{
	[System.Serializable]
	[CategoryAttribute(Category.Array)]
    [Tooltip("Removes an element at given index.")]
    public class RemoveAt : ArrayAction
	{
		[Tooltip("Index to remove at.")]
		public FsmInt index;
		
		public RemoveAt(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			array.Value = ArrayUtility.RemoveAt(array.Value , index.Value);

			Finish();
		}
	}
}
