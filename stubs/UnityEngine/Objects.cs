// Stand-in for Unity 4's object model (UnityEngine): objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps every game object built outside Engine.assetMode in Engine.s_objects and builds
	/// Unity's object model over that list. Objects whose m_destroyed flag is set count as null in
	/// comparisons and bool tests. Game objects hold their components in a list searched by type.
	/// Transforms work out world position, rotation and scale by walking the parent chain on every
	/// read.
	/// </summary>
	public class Object
	{
		string m_name = string.Empty;
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go) { go.transform.root.gameObject.m_keep = true; }
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		/// <summary>
		/// The components of that type on the scene's active objects, in an array of that type.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.s_objects.ToArray())
			{
				if (!go.activeInHierarchy) { continue; }
				if (type.IsInstanceOfType(go)) { found.Add(go); }
				found.AddRange(go.m_components.Where(c => type.IsInstanceOfType(c)));
			}
			var result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public enum PrimitiveType
	{
		Sphere,
		Capsule,
		Cylinder,
		Cube,
		Plane,
		Quad
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keep;
		internal bool m_asset;
		Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_asset = Engine.assetMode;
			if (!m_asset) { Engine.s_objects.Add(this); }
			m_transform = new Transform { m_gameObject = this };
			m_components.Add(m_transform);
			foreach (Type t in components) { AddComponent(t); }
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) { return; }
			List<Behaviour> before = transform.Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<Behaviour>()).ToList();
			m_activeSelf = value;
			if (value)
			{
				foreach (GameObject go in transform.Subtree().Where(g => g.activeInHierarchy).ToList())
				{
					foreach (Component c in go.m_components.ToArray()) { Engine.Wake(c); }
				}
			}
			else
			{
				foreach (Behaviour b in before.Where(b => b.enabled)) { Engine.Send(b, "OnDisable"); }
			}
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!GetComponent(req.m_Type0)) { AddComponent(req.m_Type0); }
			}
			Component c = Add(type);
			if (activeInHierarchy) { Engine.Wake(c); }
			return c;
		}

		internal Component Add(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			Engine.FillSerialized(c);
			m_components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return m_components.OfType<T>().Where(c => !c.m_destroyed).ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return transform.Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
			{
				received |= Engine.Send(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
			}
		}

		/// <summary>
		/// Only the name is compared, so a path such as "a/b" matches only an object literally
		/// named that, unlike Unity, which follows such a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.s_objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// A tag that was never defined gives null or a match here, unlike Unity, which throws for
		/// an undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return Engine.s_objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		/// <summary>
		/// Only the cube is built: a unit cube mesh, a BoxCollider and the one default material.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
			go.GetComponent<MeshFilter>().sharedMesh = Mesh.s_cube;
			go.GetComponent<MeshRenderer>().sharedMaterial = Material.s_default;
			return go;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) { return; }
				m_enabled = value;
				if (gameObject.activeInHierarchy) { Engine.Send(this, value ? "OnEnable" : "OnDisable"); }
			}
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator m_routine;
		internal MonoBehaviour m_owner;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awake;
		internal bool m_started;
		internal int m_guiDepth;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { m_routine = routine, m_owner = this };
			if (routine.MoveNext()) { Engine.s_coroutines.Add(co); }
			return co;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform m_parentRaw
		{
			set
			{
				m_parent = value;
				value.m_children.Add(this);
			}
		}

		public Transform root { get { return m_parent ? m_parent.root : this; } }
		public int childCount { get { return m_children.Count; } }

		/// <summary>
		/// Setting a parent keeps the world pose.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (m_parent) { m_parent.m_children.Remove(this); }
				m_parent = value;
				if (value) { value.m_children.Add(this); }
				position = pos;
				rotation = rot;
				Vector3 ps = value ? value.lossyScale : Vector3.one;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return m_parent ? m_parent.localToWorldMatrix * local : local;
			}
		}

		public Vector3 position
		{
			get { return m_parent ? m_parent.localToWorldMatrix.MultiplyPoint(localPosition) : localPosition; }
			set { localPosition = m_parent ? m_parent.localToWorldMatrix.inverse.MultiplyPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_parent ? m_parent.rotation * localRotation : localRotation; }
			set { localRotation = m_parent ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 ps = m_parent ? m_parent.lossyScale : Vector3.one;
				return new Vector3(ps.x * localScale.x, ps.y * localScale.y, ps.z * localScale.z);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint(p); }

		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		/// <summary>
		/// Only direct children whose name equals the argument match here; Unity's FindChild also
		/// follows a path such as "a/b" into deeper children.
		/// </summary>
		public Transform FindChild(string childName) { return m_children.FirstOrDefault(c => c.name == childName && !c.m_destroyed); }

		public Transform GetChild(int index) { return m_children[index]; }

		public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

		internal IEnumerable<GameObject> Subtree()
		{
			yield return gameObject;
			foreach (Transform child in m_children.ToList())
			{
				foreach (GameObject go in child.Subtree()) { yield return go; }
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
