// Stand-in for Unity's colliders, physics queries and Input: colliders keep their values, queries hit nothing, Input reports what a caller set (nothing by default).

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
	}

	public class PhysicMaterial : Object
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public Vector2 offset { get; set; }

		public Vector2 center
		{
			get { return offset; }
			set { offset = value; }
		}
	}

	public struct Ray
	{
	}

	public struct RaycastHit
	{
		public Collider collider
		{
			get { return null; }
		}
	}

	public class Physics
	{
		/// <summary>
		/// Always false with an empty hit, whereas Unity's Raycast tests the ray against the
		/// scene's colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public class Physics2D
	{
		/// <summary>
		/// Always null, whereas Unity returns a 2D collider overlapping the point.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return null;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public float deltaTime { get; set; }
	}

	/// <summary>Touches and mouse state as a caller set them; none by default.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static readonly bool[] mouseButton = new bool[3];
		public static readonly bool[] mouseButtonDown = new bool[3];
		public static readonly bool[] mouseButtonUp = new bool[3];

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButton(int button)
		{
			return mouseButton[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseButtonDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return mouseButtonUp[button];
		}
	}
}
