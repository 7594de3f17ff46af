// Stands in for the Unity engine: its vector and rotation math, with Unity's axes (+z forward,
// +y up, angles in degrees); System.Numerics does the quaternion work.
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Quaternion {
		N.Quaternion q;

		Quaternion(N.Quaternion q) {
			this.q = q;
		}

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}

		public static Quaternion LookRotation(Vector3 forward) {
			return Euler(-(float)System.Math.Asin(forward.y / forward.magnitude) / Mathf.Deg2Rad, (float)System.Math.Atan2(forward.x, forward.z) / Mathf.Deg2Rad, 0);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			return new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
		}

		public static Quaternion Inverse(Quaternion rotation) {
			return new Quaternion(N.Quaternion.Inverse(rotation.q));
		}

		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0, 0), u = this * new Vector3(0, 1, 0);
				return new Vector3(Degrees(System.Math.Asin(-f.y)), Degrees(System.Math.Atan2(f.x, f.z)), Degrees(System.Math.Atan2(r.y, u.y)));
			}
		}

		static float Degrees(double radians) {
			return (float)((radians / Mathf.Deg2Rad + 360) % 360);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.q * b.q);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 v) {
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), rotation.q);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	// Only the editor's gizmos use it, and they draw nothing here.
	public struct Color {
		/// <summary>
		/// The arguments are dropped here; Unity's Color keeps them in its r, g, b and a fields.
		/// </summary>
		public Color(float r, float g, float b, float a) {
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float)System.Math.PI / 180f;

		public static float Clamp(float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
		public static float Range(float min, float max) {
			// max is never returned here, since NextDouble stays below 1; Unity's float Range can
			// return max.
			return min + (float)random.NextDouble() * (max - min);
		}
	}
}
