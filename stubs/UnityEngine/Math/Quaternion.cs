// Stand-in for the Unity engine: Quaternion and Matrix4x4, Unity's semantics on System.Numerics maths.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		internal Quaternion (N.Quaternion q) : this(q.X, q.Y, q.Z, q.W) {}
		internal N.Quaternion ToNumerics () { return new N.Quaternion(x, y, z, w); }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity's order: z, then x, then y (rotation = Y * X * Z), angles in degrees.
		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}
		public static Quaternion Euler (Vector3 e) { return Euler(e.x, e.y, e.z); }
		public Vector3 eulerAngles {
			get {
				float sx = Mathf.Clamp(2 * (w * x - y * z), -1, 1), ex = (float)Math.Asin(sx), ey, ez;
				if (Math.Abs(sx) > 0.9999f) { ey = (float)Math.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z)); ez = 0; }
				else { ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)); ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)); }
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
			set { this = Euler(value); }
		}
		static float Deg (float r) { return Mathf.Repeat(r * Mathf.Rad2Deg, 360); }

		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards) {
			Vector3 f = forward.normalized;
			// A zero forward gives identity without the warning Unity logs for a zero viewing
			// vector.
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-10f) r = Vector3.Cross(new Vector3(f.y, f.z, f.x), f);
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1))));
		}
		public static Quaternion Inverse (Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.ToNumerics())); }

		// a * b: b applied first, then a.
		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion(a.ToNumerics() * b.ToNumerics()); }
		public static Vector3 operator * (Quaternion q, Vector3 v) { return new Vector3(N.Vector3.Transform(v.ToNumerics(), q.ToNumerics())); }
		public override string ToString () { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	// Unity's matrices act on column vectors; System.Numerics on row vectors, so m holds the transpose.
	public struct Matrix4x4 {
		internal N.Matrix4x4 m;
		internal Matrix4x4 (N.Matrix4x4 m) { this.m = m; }
		public static Matrix4x4 identity { get { return new Matrix4x4(N.Matrix4x4.Identity); } }
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) {
			return new Matrix4x4(N.Matrix4x4.CreateScale(s.ToNumerics()) * N.Matrix4x4.CreateFromQuaternion(q.ToNumerics()) * N.Matrix4x4.CreateTranslation(pos.ToNumerics()));
		}
		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4(b.m * a.m); }
		public Vector3 MultiplyPoint3x4 (Vector3 p) { return new Vector3(N.Vector3.Transform(p.ToNumerics(), m)); }
	}
}
