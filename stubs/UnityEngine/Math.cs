// Stand-in for the engine (not rebuilt): its vectors, rects and number helpers, with only what src/ and
// examples/Scene call.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}

		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ")";
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		/// <summary>
		/// Ignores the angles and returns a default Quaternion, unlike Unity, which builds the
		/// rotation from them.
		/// </summary>
		public static Quaternion Euler (Vector3 euler)
		{
			return new Quaternion();
		}
	}

	// A GUI rect, counted from the top-left corner.
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + width + ", " + height + ")";
		}
	}

	public static class Mathf
	{
		public static float Abs (float f)
		{
			return System.Math.Abs(f);
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static int Range (int min, int max)
		{
			return random.Next(min, max);
		}
	}
}
