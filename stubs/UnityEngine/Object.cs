// Stands in for the Unity engine, which no registry serves: objects, components and the
// hierarchy, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;

		public string name { get; set; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_Destroyed, bNull = (object)b == null || b.m_Destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Copies the whole hierarchy with its components' fields; references inside it point at
		// the copies, and each copy has its own materials.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				for (Type t = pair.Key.GetType(); t.IsSubclassOf(typeof(Component)) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(pair.Key);
						Object o = v as Object, n;
						if (v is Material[])
						{
							v = Array.ConvertAll((Material[])v, m => new Material { color = m.color });
						}
						else if (o != null && map.TryGetValue(o, out n))
						{
							v = n;
						}
						f.SetValue(pair.Value, v);
					}
				}
			}
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.parent = parent;
			copy.transform.m_Local = original.transform.m_Local;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			map[original] = copy;
			foreach (Component c in original.m_Components)
			{
				map[c] = c is Transform ? copy.transform : copy.Add((Component)Activator.CreateInstance(c.GetType()));
			}
			foreach (Transform child in original.transform.m_Children)
			{
				Copy(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		// The object leaves the scene at the end of the frame; null is passed over.
		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				// Destroying a component throws an invalid cast in this stub, while Unity removes
				// just that component.
				Engine.s_Dying.Add((GameObject)obj);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		public string tag = "Untagged";
		public readonly Transform transform;

		// A new object joins the scene, as in Unity.
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Scene.Add(this);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}

		internal Component Add(Component c)
		{
			c.gameObject = this;
			m_Components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)m_Components.Find(c => c is T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in m_Components.OfType<MonoBehaviour>().ToArray())
			{
				Engine.Send(b, methodName, value);
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.Scene.Find(o => o.tag == tag);
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUIText guiText { get { return gameObject.guiText; } }

		public bool CompareTag(string tag)
		{
			return gameObject.tag == tag;
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_Started;
	}

	// Children keep their offset from the parent's position; rotation and scale stay each
	// object's own.
	public class Transform : Component
	{
		internal Vector3 m_Local;
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return m_Parent == null ? m_Local : m_Parent.position + m_Local; }
			set { m_Local = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 p = position;
				if (m_Parent != null)
				{
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if (value != null)
				{
					value.m_Children.Add(this);
				}
				position = p;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis.x * angle, axis.y * angle, axis.z * angle, Space.Self);
		}

		// Adds the angles to the Euler angles: exact for the turns about one axis that the game makes.
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			rotation.eulerAngles += new Vector3(xAngle, yAngle, zAngle);
		}
	}
}
