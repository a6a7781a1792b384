// Stand-in for the Unity engine: Transform, the position, rotation and scale of an object in its hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Matrix4x4 localToWorldMatrix {
			get {
				var m = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parent == null ? m : parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = parent == null ? value : parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>
		/// No OnTransformParentChanged or OnTransformChildrenChanged is sent here, while Unity
		/// sends them to the moved object and to the parents.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 pos = position, scale = localScale;
			Quaternion rot = rotation;
			gameObject.ChangeActive(() => {
				parentTransform?.children.Remove(this);
				parentTransform = p;
				p?.children.Add(this);
			});
			if (worldPositionStays) { position = pos; rotation = rot; localScale = scale; }
		}

		// A child by name, or a path of names separated by '/'.
		public Transform Find(string n) {
			var t = this;
			foreach (var part in n.Split('/'))
				if ((t = t?.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}

		internal IEnumerable<Transform> Subtree() { yield return this; foreach (var c in children.ToList()) foreach (var d in c.Subtree()) yield return d; }
		internal string Path() { return parent == null ? "/" + name : parent.Path() + "/" + name; }
	}
}
