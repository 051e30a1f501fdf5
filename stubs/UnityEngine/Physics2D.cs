// Stands in for the Unity engine's 2D physics: colliders, and Physics2D.Raycast as a hit test of
// the colliders of active objects at a point.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;

		internal abstract bool Contains(Vector2 point);

		protected Vector2 Center { get { return (Vector2)transform.position + Vector2.Scale(offset, transform.lossyScale); } }

		internal override void CopyTo(Component copy)
		{
			base.CopyTo(copy);
			((Collider2D)copy).offset = offset;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		public Vector2 center { get { return offset; } set { offset = value; } }

		internal override bool Contains(Vector2 point)
		{
			// Ignores the transform's rotation, so the box stays aligned with the axes, unlike
			// Unity, where a Box Collider 2D turns with its object.
			Vector3 s = transform.lossyScale;
			Vector2 d = point - Center;
			return System.Math.Abs(d.x) <= System.Math.Abs(size.x * s.x) / 2f && System.Math.Abs(d.y) <= System.Math.Abs(size.y * s.y) / 2f;
		}

		internal override void CopyTo(Component copy)
		{
			base.CopyTo(copy);
			((BoxCollider2D)copy).size = size;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		public Vector2 center { get { return offset; } set { offset = value; } }

		internal override bool Contains(Vector2 point)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
			return (point - Center).sqrMagnitude <= r * r;
		}

		internal override void CopyTo(Component copy)
		{
			base.CopyTo(copy);
			((CircleCollider2D)copy).radius = radius;
		}
	}

	public class Rigidbody2D : Component
	{
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;

		public Transform transform { get { return collider == null ? null : collider.transform; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public int value;

		public static int NameToLayer(string layerName)
		{
			// An unknown name is appended as a new layer here and its number returned, where Unity
			// returns -1.
			int i = s_names.IndexOf(layerName);
			if (i >= 0) return i;
			s_names.Add(layerName);
			return s_names.Count - 1;
		}

		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

		/// <summary>The collider under origin, nearest the camera (smallest z), the newest on a tie.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			// direction and distance are never read, and point is origin itself; Unity casts along
			// direction up to distance and reports where the ray meets the collider.
			RaycastHit2D hit = new RaycastHit2D();
			hit.point = origin;
			foreach (GameObject go in Engine.Objects())
			{
				if (((1 << go.layer) & layerMask) == 0 || !go.activeInHierarchy) continue;
				foreach (Collider2D c in go.GetComponents<Collider2D>())
					if (c.enabled && c.Contains(origin) && (hit.collider == null || go.transform.position.z <= hit.collider.transform.position.z))
						hit.collider = c;
			}
			return hit;
		}
	}
}
