// Stand-in for Core GameKit's world variables (DarkTonic.CoreGameKit): each WorldVariable in the
// scene (its GameObject's name is the variable's name) holds an int that starts at startingValue.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit {
	public class InGameWorldVariable {
		public int CurrentIntValue { get; set; }
	}

	public class WorldVariable : MonoBehaviour {
		public int startingValue;
		internal InGameWorldVariable variable;

		void Awake() {
			variable = new InGameWorldVariable { CurrentIntValue = startingValue };
			WorldVariableTracker.variables[name] = this;
		}
	}

	public static class WorldVariableTracker {
		internal static readonly Dictionary<string, WorldVariable> variables = new Dictionary<string, WorldVariable>();

		// The loaded scene's variable of that name (null if it has none).
		public static InGameWorldVariable GetWorldVariable(string variableName) {
			WorldVariable v;
			return variables.TryGetValue(variableName, out v) && v != null ? v.variable : null;
		}
	}
}
