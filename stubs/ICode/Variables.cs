// Stand-in for the ICode kit's Fsm variables: a value an action reads or stores, IsNone when left unbound.
using System;
using UnityEngine;

namespace ICode
{
	[Serializable]
	public abstract class FsmVariable
	{
		public bool IsNone { get; set; }

		public abstract object GetValue();
		public abstract void SetValue(object value);
	}

	[Serializable]
	public class FsmVariable<T> : FsmVariable
	{
		public T Value;

		public override object GetValue()
		{
			return Value;
		}

		public override void SetValue(object value)
		{
			Value = (T)(value ?? default(T));
		}
	}

	[Serializable] public class FsmInt : FsmVariable<int> {}
	[Serializable] public class FsmFloat : FsmVariable<float> {}
	[Serializable] public class FsmBool : FsmVariable<bool> {}
	[Serializable] public class FsmString : FsmVariable<string> {}
	[Serializable] public class FsmColor : FsmVariable<Color> {}
	[Serializable] public class FsmVector3 : FsmVariable<Vector3> {}
	[Serializable] public class FsmGameObject : FsmVariable<GameObject> {}
	[Serializable] public class FsmObject : FsmVariable<UnityEngine.Object> {}

	[Serializable]
	public class FsmArray : FsmVariable<object[]>
	{
		public FsmArray()
		{
			Value = new object[0];
		}
	}
}
