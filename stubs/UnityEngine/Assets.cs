// Stand-in for Unity 4's assets and built-in components (UnityEngine): textures, materials, meshes,
// renderers, colliders and the raycast, audio, particles, GUI textures and cameras. Nothing is
// rendered or simulated; each keeps the data that the scripts read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Stores nothing. In Unity, SetPixel changes the texture's pixel data, but here neither
		/// SetPixel nor Apply has any effect.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }

		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }

		/// <summary>
		/// The pivot argument is ignored here, unlike Unity, which keeps the pivot on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader shader;
			// Any name gives a shader, made on first request and reused afterwards. Unity returns
			// null for a shader it cannot find.
			if (!s_shaders.TryGetValue(name, out shader)) { s_shaders[name] = shader = new Shader { name = name }; }
			return shader;
		}
	}

	public class Material : Object
	{
		internal static readonly Material s_default = new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" };

		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
		}

		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return m_floats.TryGetValue(propertyName, out f) ? f : 0; }
	}

	public class Mesh : Object
	{
		internal static readonly Mesh s_cube = Cube();

		Vector3[] m_vertices = new Vector3[0];
		List<int[]> m_submeshes = new List<int[]> { new int[0] };

		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Color32[] colors32 = new Color32[0];
		public Bounds bounds;

		public Vector3[] vertices
		{
			get { return m_vertices; }
			set
			{
				m_vertices = value;
				RecalculateBounds();
			}
		}

		public int vertexCount { get { return m_vertices.Length; } }

		public int[] triangles
		{
			get { return m_submeshes.SelectMany(s => s).ToArray(); }
			// Indices are stored with no check against the vertex count. Unity logs an error for
			// out-of-range indices.
			set { m_submeshes = new List<int[]> { value }; }
		}

		public int subMeshCount
		{
			get { return m_submeshes.Count; }
			set
			{
				while (m_submeshes.Count < value) { m_submeshes.Add(new int[0]); }
				m_submeshes.RemoveRange(value, m_submeshes.Count - value);
			}
		}

		public int[] GetTriangles(int submesh) { return m_submeshes[submesh]; }

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 lo = m_vertices.Aggregate(Vector3.Min), hi = m_vertices.Aggregate(Vector3.Max);
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		static Mesh Cube()
		{
			var vertices = new List<Vector3>();
			var normals = new List<Vector3>();
			var uvs = new List<Vector2>();
			var tangents = new List<Vector4>();
			var tris = new List<int>();
			Vector3[] faceNormals = { Vector3.up, Vector3.down, Vector3.forward, -Vector3.forward, new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };
			foreach (Vector3 n in faceNormals)
			{
				Vector3 u = n.y != 0 ? new Vector3(1, 0, 0) : Vector3.up;
				Vector3 v = Vector3.Cross(n, u);
				int first = vertices.Count;
				for (int i = 0; i < 4; i++)
				{
					vertices.Add(n * 0.5f + u * ((i & 1) - 0.5f) + v * ((i >> 1) - 0.5f));
					normals.Add(n);
					uvs.Add(new Vector2(i & 1, i >> 1));
					tangents.Add(new Vector4(u.x, u.y, u.z, -1));
				}
				tris.AddRange(new[] { first, first + 2, first + 1, first + 1, first + 2, first + 3 });
			}
			return new Mesh { name = "Cube", vertices = vertices.ToArray(), normals = normals.ToArray(), uv = uvs.ToArray(), tangents = tangents.ToArray(), triangles = tris.ToArray() };
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		bool m_instanced;

		public bool enabled = true;

		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value; } }

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { m_materials = new[] { value }; }
		}

		/// <summary>
		/// As in Unity, the first use makes the renderer its own copy of the shared material.
		/// </summary>
		public Material material
		{
			get
			{
				if (!m_instanced && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					m_instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				m_instanced = true;
			}
		}

		internal virtual Mesh DrawnMesh { get { MeshFilter f = GetComponent<MeshFilter>(); return f ? f.sharedMesh : null; } }

		public Bounds bounds
		{
			get
			{
				Mesh mesh = DrawnMesh;
				return mesh ? Bounds.Transform(mesh.bounds, transform.localToWorldMatrix) : new Bounds(transform.position, Vector3.zero);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		internal override Mesh DrawnMesh { get { return sharedMesh; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return Bounds.Transform(new Bounds(center, size), transform.localToWorldMatrix); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r);
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest solid collider whose bounds the ray enters.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
		{
			// Tests each collider's axis-aligned bounds rather than its shape, and takes no layer
			// mask. A ray that starts inside those bounds hits at distance 0, whereas Unity skips
			// colliders that contain the ray's origin.
			hitInfo = new RaycastHit { distance = distance };
			Vector3 d = direction.normalized;
			foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !c.isTrigger))
			{
				Bounds b = c.bounds;
				float near = 0, far = distance;
				float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(dir[i]) < 1e-8f)
					{
						if (o[i] < lo[i] || o[i] > hi[i]) { far = -1; }
						continue;
					}
					float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hitInfo.distance)
				{
					hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = c };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>
	/// Plays nothing: a clip counts as playing until its length has passed in real time.
	/// </summary>
	public class AudioSource : Behaviour
	{
		float m_end = -1;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		/// <summary>
		/// The stand-in's own record of the last clip started, for a host to read.
		/// </summary>
		public AudioClip lastPlayed;

		public bool isPlaying { get { return m_end >= 0 && (loop || Time.realtimeSinceStartup < m_end); } }

		public void Play()
		{
			if (!clip) { return; }
			lastPlayed = clip;
			m_end = Time.realtimeSinceStartup + clip.length;
		}

		public void Stop() { m_end = -1; }

		public void PlayOneShot(AudioClip oneShot)
		{
			if (!oneShot) { return; }
			lastPlayed = oneShot;
			m_end = Math.Max(m_end, Time.realtimeSinceStartup + oneShot.length);
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Only sets the flag, which never clears. In Unity, a system that does not loop stops
		/// playing after its duration.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}
	}
}
