/*
 * Writes the array's length into store on entry; with everyFrame set it skips Finish and keeps
 * refreshing store on each update.
 */
using ICode.Reflection;

namespace ICode.Actions.Array
{
	[System.Serializable]
    [Tooltip("Gets the length of the array array.")]
    [CategoryAttribute(Category.Array)]
    public class GetLength : ArrayAction
	{				
		[Shared]
		[Tooltip("Store the result.")]
		public FsmInt store;
		
		[Tooltip("Execute the action every frame.")]
		public bool everyFrame;
		
		public GetLength(){}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			store.Value = array.Value.Length;

			// Leaving the action unfinished is what lets OnUpdate run and follow later size
			// changes.
			if(everyFrame == false)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			store.Value = array.Value.Length;
		}
	}
}
