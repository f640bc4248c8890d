// A plain stand-in for the Unity engine: vectors, rotations and numbers, with only the members that the
// game's scripts and its host call.
namespace UnityEngine {

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public Vector3 normalized {
			get {
				float m = (float) System.Math.Sqrt(sqrMagnitude);
				// Only an exact zero length gives zero here. Unity also returns zero for lengths
				// below 1e-5.
				return m > 0 ? this * (1 / m) : zero;
			}
		}

		public static float Distance(Vector3 a, Vector3 b){
			return (float) System.Math.Sqrt((a - b).sqrMagnitude);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion {

		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w){
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		//Unity's order: z, then x, then y
		public static Quaternion Euler(Vector3 euler){
			return axis(0, 1, 0, euler.y) * axis(1, 0, 0, euler.x) * axis(0, 0, 1, euler.z);
		}

		static Quaternion axis(float x, float y, float z, float degrees){
			double half = degrees * System.Math.PI / 360;
			float s = (float) System.Math.Sin(half);
			return new Quaternion(x * s, y * s, z * s, (float) System.Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q){
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b){
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v){
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = cross(u, v) * 2;
			return v + t * q.w + cross(u, t);
		}

		static Vector3 cross(Vector3 a, Vector3 b){
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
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

	public static class Mathf {

		public const float Rad2Deg = (float) (180 / System.Math.PI);

		public static float Atan2(float y, float x){
			return (float) System.Math.Atan2(y, x);
		}
	}

	public static class Random {

		static System.Random random = new System.Random();

		//The maximum left out
		public static int Range(int min, int max){
			// The maximum is excluded, as in Unity, and equal bounds give min. System.Random.Next
			// throws when min exceeds max, which Unity's Range does not.
			return random.Next(min, max);
		}
	}
}
