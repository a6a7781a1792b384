/*
 * Inserts element's value into the array at index on entry, stores the array ArrayUtility.Insert
 * returns back into array.Value, then finishes.
 */
using ICode.Reflection;

namespace ICode.Actions.Array
{
	[System.Serializable]
    [Tooltip("Adds an element at given index.")]
    [CategoryAttribute(Category.Array)]
    public class Insert : ArrayAction
    {
    	[Tooltip("Index to add at.")]
		public FsmInt index;
		
		[ParameterType]
		public FsmVariable element;
	
		public Insert(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			array.Value = ArrayUtility.Insert(array.Value , element.GetValue() , index.Value);

			Finish();
		}
	}
}
