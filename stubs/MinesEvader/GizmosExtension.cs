// Stand-in for the mines kit's GizmosExtension: a circle drawn as Gizmos line segments in the XY plane.
using UnityEngine;

namespace MinesEvader
{
	public static class GizmosExtension
	{
		public static void DrawCircle(Vector3 centre, float radius)
		{
			const int segments = 32;
			Vector3 last = centre + new Vector3(radius, 0, 0);
			for (int i = 1; i <= segments; i++)
			{
				float angle = i * 2 * Mathf.PI / segments;
				Vector3 next = centre + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * radius;
				Gizmos.DrawLine(last, next);
				last = next;
			}
		}
	}
}
