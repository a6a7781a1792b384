// Stand-in for the engine (UnityEngine) rotation maths: Quaternion and Matrix4x4 as Unity defines them
// (left-handed, Euler angles applied Z, then X, then Y: Euler(x, y, z) = y * x * z).
using System;

namespace UnityEngine {
	/// <summary>
	/// Quaternions combined by the Hamilton product build rotations from angles, look directions
	/// and interpolation. TRS turns a rotation and scale into the columns of an affine matrix whose
	/// products and inverse map points and vectors.
	/// </summary>
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			axis = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad / 2);
			return new Quaternion(axis.x, axis.y, axis.z, Mathf.Cos(angle * Mathf.Deg2Rad / 2));
		}
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		// Each angle in 0..360; x in -90..90 before wrapping; z is 0 when x is at ±90 (gimbal lock).
		public Vector3 eulerAngles {
			get {
				double sx = 2.0 * (w * x - y * z), ax, ay, az = 0;
				if (Math.Abs(sx) > 0.999999) {
					ax = Math.PI / 2 * Math.Sign(sx);
					ay = Math.Atan2(-2.0 * (x * z - w * y), 1 - 2.0 * (y * y + z * z));
				} else {
					ax = Math.Asin(sx);
					ay = Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y));
					az = Math.Atan2(2.0 * (x * y + w * z), 1 - 2.0 * (x * x + z * z));
				}
				return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
			}
			set { this = Euler(value); }
		}
		static float Wrap(double rad) {
			float d = (float)(rad * 180 / Math.PI % 360);
			if (d < 0) d += 360;
			return d >= 360 ? 0 : d;
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		/// <summary>
		/// A zero forward gives identity without a message here, while Unity also returns identity
		/// but logs that the look rotation viewing vector is zero.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			if (forward.sqrMagnitude < 1e-12f) return identity;
			Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized, u = Vector3.Cross(f, r);
			float t = r.x + u.y + f.z, s;
			if (t > 0) {
				s = Mathf.Sqrt(t + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			s = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
		}

		static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		public static float Angle(Quaternion a, Quaternion b) {
			float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return d > 0.999999f ? 0 : (float)Math.Acos(d) * 2 * Mathf.Rad2Deg;
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			double d = Dot(a, b), sa = 1 - t, sb = t;
			if (d < 0) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			if (d < 0.9999) {
				double th = Math.Acos(d), sn = Math.Sin(th);
				sa = Math.Sin(sa * th) / sn;
				sb = Math.Sin(t * th) / sn;
			}
			var q = new Quaternion((float)(sa * a.x + sb * b.x), (float)(sa * a.y + sb * b.y), (float)(sa * a.z + sb * b.z), (float)(sa * a.w + sb * b.w));
			float m = Mathf.Sqrt(Dot(q, q));
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion operator *(Quaternion l, Quaternion r) => new Quaternion(
			l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
			l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
			l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
			l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public struct Matrix4x4 {
		readonly float[] e; // row-major, never changed once built; null is the zero matrix
		Matrix4x4(float[] e) { this.e = e; }
		/// <summary>
		/// Elements can only be read here, unlike Unity, whose indexer also sets them.
		/// </summary>
		public float this[int row, int column] => e == null ? 0 : e[row * 4 + column];

		public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s) {
			Vector3 r = q * new Vector3(s.x, 0, 0), u = q * new Vector3(0, s.y, 0), f = q * new Vector3(0, 0, s.z);
			return new Matrix4x4(new[] { r.x, u.x, f.x, p.x, r.y, u.y, f.y, p.y, r.z, u.z, f.z, p.z, 0, 0, 0, 1 });
		}
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
			var m = new float[16];
			for (int i = 0; i < 16; i++) for (int k = 0; k < 4; k++) m[i] += a[i / 4, k] * b[k, i % 4];
			return new Matrix4x4(m);
		}
		public Vector3 MultiplyVector(Vector3 v) => new Vector3(
			this[0, 0] * v.x + this[0, 1] * v.y + this[0, 2] * v.z,
			this[1, 0] * v.x + this[1, 1] * v.y + this[1, 2] * v.z,
			this[2, 0] * v.x + this[2, 1] * v.y + this[2, 2] * v.z);
		public Vector3 MultiplyPoint3x4(Vector3 v) => MultiplyVector(v) + new Vector3(this[0, 3], this[1, 3], this[2, 3]);
		public Vector3 MultiplyPoint(Vector3 v) => MultiplyPoint3x4(v) / (this[3, 0] * v.x + this[3, 1] * v.y + this[3, 2] * v.z + this[3, 3]);

		// Inverse of an affine matrix (last row 0 0 0 1): all that TRS and products of TRS give.
		public Matrix4x4 inverse { get {
			// Only the upper 3x4 part is inverted, with the last row taken as 0 0 0 1, unlike
			// Unity's inverse, which handles any 4x4 matrix.
			float a = this[0, 0], b = this[0, 1], c = this[0, 2], d = this[1, 0], e = this[1, 1], f = this[1, 2], g = this[2, 0], h = this[2, 1], i = this[2, 2];
			float k = 1 / (a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g));
			var m = new Matrix4x4(new[] {
				(e * i - f * h) * k, (c * h - b * i) * k, (b * f - c * e) * k, 0,
				(f * g - d * i) * k, (a * i - c * g) * k, (c * d - a * f) * k, 0,
				(d * h - e * g) * k, (b * g - a * h) * k, (a * e - b * d) * k, 0, 0, 0, 0, 1 });
			Vector3 t = -m.MultiplyVector(new Vector3(this[0, 3], this[1, 3], this[2, 3]));
			m.e[3] = t.x; m.e[7] = t.y; m.e[11] = t.z;
			return m;
		} }
	}
}
