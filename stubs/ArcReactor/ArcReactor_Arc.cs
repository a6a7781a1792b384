// Stand-in for Arc Reactor's arc renderer (ArcReactor_Arc): it keeps the points the arc passes through.
using UnityEngine;

public class ArcReactor_Arc : MonoBehaviour {
	public Vector3[] shapePoints = new Vector3[0];
}
