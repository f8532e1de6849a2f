// Stand-in for the engine's vector, rotation and colour types (the engine does not run here).
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator -(Vector2 a, Vector2 b){ return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3(Vector2 v){ return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Exact, per component, unlike Unity, whose == also counts vectors within a very small
		/// distance of each other as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b){ return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b){ return !(a == b); }
		public override bool Equals(object other){ return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode(){ return HashCode.Combine(x, y, z); }

		public static float Distance(Vector3 a, Vector3 b){
			Vector3 d = a - b;
			return Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString(){
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// Kept as Euler angles in degrees; turning a vector applies Z, then X, then Y.
	/// </summary>
	public struct Quaternion {
		Vector3 angles;

		public static Quaternion Euler(float x, float y, float z){
			return new Quaternion { angles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
		}

		static float Wrap(float degrees){
			degrees %= 360f;
			return degrees < 0 ? degrees + 360f : degrees;
		}

		public Vector3 eulerAngles { get { return angles; } }

		/// <summary>Turns v by this rotation, or back by it when inverse is set.</summary>
		internal Vector3 Turn(Vector3 v, bool inverse){
			if(inverse){
				Spin(ref v.z, ref v.x, -angles.y);
				Spin(ref v.y, ref v.z, -angles.x);
				Spin(ref v.x, ref v.y, -angles.z);
			}else{
				Spin(ref v.x, ref v.y, angles.z);
				Spin(ref v.y, ref v.z, angles.x);
				Spin(ref v.z, ref v.x, angles.y);
			}
			return v;
		}

		/// <summary>Turns the pair (a, b) in its plane, from a toward b.</summary>
		static void Spin(ref float a, ref float b, float degrees){
			double r = degrees / Mathf.Rad2Deg, c = Math.Cos(r), s = Math.Sin(r);
			float turned = (float)(a * c - b * s);
			b = (float)(a * s + b * c);
			a = turned;
		}
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Atan2(float y, float x){ return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f){ return (float)Math.Sqrt(f); }
		public static float Abs(float f){ return Math.Abs(f); }
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
		public static Color yellow { get { return new Color { r = 1, g = 0.92f, b = 0.016f, a = 1 }; } }

		public override string ToString(){
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height){
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}
