// Stands in for the Unity engine, which no registry serves: bodies, colliders, renderers and a
// plain physics step, not a physics engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;
		public bool freezeRotation;
		internal Vector3 m_Force;

		public void AddForce(Vector3 force)
		{
			m_Force += force;
		}
	}

	// size is set by the host: the bounds' extents are half of it, times localScale.
	public class Collider : Component
	{
		public Vector3 size;
		public bool isTrigger;
		public Bounds bounds { get { return Bounds.Of(transform, size); } }
	}

	public class Collision
	{
		public Collider collider;
	}

	public class Renderer : Component
	{
		public Vector3 size;
		public Material[] materials = { new Material() };
		public Bounds bounds { get { return Bounds.Of(transform, size); } }

		public Material material
		{
			get { return materials[0]; }
			set { materials[0] = value; }
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class GUIText : Component
	{
		public int fontSize;
		public Color color = Color.white;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			s_Ignored.Add((collider1, collider2));
			s_Ignored.Add((collider2, collider1));
		}

		// The scene's colliders whose bounds come within the radius.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().FindAll(c =>
			{
				Bounds b = c.bounds;
				Vector3 d = b.center - position;
				d = new Vector3(Mathf.Max(0, Mathf.Abs(d.x) - b.extents.x), Mathf.Max(0, Mathf.Abs(d.y) - b.extents.y), Mathf.Max(0, Mathf.Abs(d.z) - b.extents.z));
				return d.magnitude <= radius;
			}).ToArray();
		}

		static List<Collider> Colliders()
		{
			return Engine.Scene.ConvertAll(o => o.collider).FindAll(c => c != null);
		}

		internal static void Reset()
		{
			s_Ignored.Clear();
			s_Touching.Clear();
		}

		// Forces become velocity, velocity moves the bodies; colliders that begin to overlap get
		// OnTriggerEnter (the trigger's object) or OnCollisionEnter (both).
		internal static void Step()
		{
			foreach (Rigidbody r in Engine.Scene.ConvertAll(o => o.rigidbody).FindAll(r => r != null))
			{
				if (!r.isKinematic)
				{
					r.velocity += r.m_Force * (0.02f / r.mass);
					r.transform.position += r.velocity * 0.02f;
				}
				r.m_Force = new Vector3();
			}
			var touching = new HashSet<(Collider, Collider)>();
			List<Collider> colliders = Colliders();
			for (int i = 0; i < colliders.Count; ++i)
			{
				for (int j = i + 1; j < colliders.Count; ++j)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.rigidbody == null && b.rigidbody == null) || s_Ignored.Contains((a, b)) || !Bounds.Overlap(a.bounds, b.bounds))
					{
						continue;
					}
					touching.Add((a, b));
					if (!s_Touching.Contains((a, b)))
					{
						if (a.isTrigger || b.isTrigger)
						{
							if (a.isTrigger)
							{
								a.gameObject.SendMessage("OnTriggerEnter", b);
							}
							if (b.isTrigger)
							{
								b.gameObject.SendMessage("OnTriggerEnter", a);
							}
						}
						else
						{
							a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
							b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
						}
					}
				}
			}
			s_Touching = touching;
		}
	}
}
