/*
 * Appends the variable's current value to the array on state entry and finishes at once; the array
 * ArrayUtility.Add returns replaces array.Value.
 */
using ICode.Reflection;

namespace ICode.Actions.Array
{
	[System.Serializable]
    [Tooltip("Add a new item of type to the array.")]
    [CategoryAttribute(Category.Array)]
    public class Add : ArrayAction
    {
		[ParameterType]
		public FsmVariable variable;
	
		public Add(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			array.Value = ArrayUtility.Add(array.Value, variable.GetValue());
			
			Finish();
		}
	}
}
