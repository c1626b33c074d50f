/*
 * Inspector-serialized settings for one sector, covering objects, grass, enemies, helicopters, an
 * intro message and audio. It also holds the types Populate uses for placement and merging. The
 * partial class's Populate and AddEnemies read these settings. ChunkDefinition carries one mesh
 * submesh and its matrix into a merged mesh. ObjectMatrix scores a candidate placement by its
 * distance from earlier ones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class SectorData : MonoBehaviour
{

    [HeaderAttribute("Terrain system")]
    public string TerrainTitle;

    /// <summary>
    /// AddEnemies spaces enemies of a type only when that type's minDist exceeds this value.
    /// </summary>
    [Range(0.0f, 50.0f)]
    public float globalMinDist = 1.0f;

    public GameObject specialGround;
    public ObjectList objectList = new ObjectList();
    public GrassSystem grassSystem = new GrassSystem();
    public EnemySystem enemySystem = new EnemySystem();
    public HelicopterSystem helicopterSystem = new HelicopterSystem();
    public MessageSystem messageSystem = new MessageSystem();
    public List<AudioSource> audioSources = new List<AudioSource>();

    [System.Serializable]
    public class ObjectList
    {
        [HeaderAttribute("Object List")]
        public string Title;

        public List<ObjectData> objects;
    }

    [System.Serializable]
    public class ObjectData
    {
        [Label("object")]
        public string Title;
        public GameObject obj;

        /// <summary>
        /// Count per 100 by 100 area: Populate scales it by sizeX * sizeZ / 10000.
        /// </summary>
        [Range(0, 500)]
        public int number;
        public bool canRotate;
        [Range(0.0f, 1.0f)]
        public float indoorSpawnProbability = 0.0f;

        /// <summary>
        /// Degrees between allowed yaw angles when canRotate is set; values below 1 count as 1.
        /// </summary>
        public int rotationStep = 1;
        [Range(1.0f, 5.0f)]
        public float scaleDiversity = 1.5f;
    }

    [System.Serializable]
    public class GrassSystem
    {
        [HeaderAttribute("Grass System")]
        public string Title;

        public GameObject obj;
        [Range(0, 500)]
        public int density = 50;

        [Range(0.2f, 1.0f)]
        public float minHeigthFactor = 1.0f;
        [Range(1.0f, 3.0f)]
        public float maxHeigthFactor = 1.0f;

        public Texture terrainTexture;
        public Material terrainMaterial;
    }

    [System.Serializable]
    public class EnemyType
    {
        [Label("enemy")]
        public GameObject obj;
        /// <summary>
        /// When set, this type keeps its own stats even if the enemy system or TerrainManager
        /// override is on.
        /// </summary>
        public bool Override = false;
        [Range(0, 100)]
        public int number;
        /// <summary>
        /// Minimum spacing between this type's randomly placed enemies, used only above
        /// globalMinDist.
        /// </summary>
        [Range(0, 60)]
        public float minDist = 10;
        [Range(0.0f, 100)]
        public float health = 100;
        [Range(0.0f, 2.0f)]
        public float speed = 1.0f;
        [Range(0.0f, 300)]
        public float sightRange = 40;
        [Range(0.0f, 100)]
        public float reactionRange = 25;
        [Range(0.0f, 20)]
        public float stabRange = 3.5f;
        [Range(0.0f, 100)]
        public float damage = 20;
        [Range(0.0f, 20)]
        public float precision = 20;
        [Range(0.0f, 10)]
        public float followDamping = 6;
		public bool aware = true;
        public float resetOffset = 0.0f;
        [Range(0.0f, 1.0f)]
        public float indoorSpawnProbability = 0.5f;
    }

    [System.Serializable]
    public class EnemySystem
    {
        [HeaderAttribute("Enemy System")]
        public string Title;
        public GameObject prefabSet;
        /// <summary>
        /// When set, every type without its own Override takes the stats below.
        /// </summary>
        public bool Overide = false;
        [Range(0.0f, 100)]
        public float health = 100;
        [Range(0.0f, 2.0f)]
        public float speed = 1.0f;
        [Range(0.0f, 300)]
        public float sightRange = 40;
        [Range(0.0f, 100)]
        public float reactionRange = 25;
        [Range(0.0f, 25)]
        public float stabRange = 20;
        [Range(0.0f, 100)]
        public float damage = 20;
        [Range(0.0f, 20)]
        public float precision = 20;
        [Range(0.0f, 10)]
        public float followDamping = 6;
		public bool aware = true;
        public float resetOffset = 0.0f;
        [Range(0.0f, 1.0f)]
        public float indoorSpawnProbability = 0.5f;

        /// <summary>
        /// initEnemySystem replaces this list.
        /// </summary>
        public List<EnemyType> enemyTypes;
    }


    [System.Serializable]
    public class HelicopterSystem
    {
        [HeaderAttribute("Helicopters List")]
        public string Title;

        public List<Helicopter> helicopters;
    }

    [System.Serializable]
    public class Helicopter
    {
        public GameObject obj;
        /// <summary>
        /// These values are copied onto the hunting controller outside survival mode.
        /// </summary>
        public Helicopter_Controller_Hunting.Mode mode;
        [Range(0.0f, 20.0f)]
        public float spawnDelay;
        [Range(0.0f, 1.0f)]
        public float speed = 0.1f;
        [Range(0.0f, 20.0f)]
        public float shootingTime = 5;
        [Range(0.0f, 100)]
        public float enemyPrecision = 100;
        [Range(0.0f, 100)]
        public float enemyDamage = 100;
        [Range(0.0f, 100)]
        public float enemyFollowDamping = 50;
    }

    [System.Serializable]
    public class MessageSystem
    {
        [HeaderAttribute("Message System")]
        public string Title;
        public float startDelay = 0;
        public bool pauseGame = false;
        [HideInInspector]
        public bool seen = false;
        [HeaderAttribute("Text")]
        public string TextTitle;
        public uxString localizedText;
        [HeaderAttribute("Images")]
        public string ImagesTitle;
        public List<Texture2D> icons;

        public HudManager.HudVisible hudVisible = HudManager.HudVisible.ALL;

        public float typingDelay = 0.1f;
        public float delayFactor = 0.1f;
        public float imageChangeDelay = 0.2f;
    }

    void Start()
    {
    }

    /// <summary>
    /// Random tries per candidate before accepting one that overlaps.
    /// </summary>
    const int MaxPlacingIterations = 20;
    /// <summary>
    /// Candidates compared per random placement; the farthest from earlier placements wins.
    /// </summary>
    const int MaxPlacingChoices = 5;

    /// <summary>
    /// One submesh of a shared mesh with the matrix placing it in sector space, plus offsets that
    /// AddTo applies to every normal and UV.
    /// </summary>
    public struct ChunkDefinition
    {
        public Mesh mesh;
        public int submesh;

        public Matrix4x4 transform;
        public Vector3 addNormal;
        public Vector2 addUV;

        /// <summary>
        /// The submesh's triangles are appended, but all of the mesh's vertices are added. Indices
        /// are shifted by the earlier vertex count: with 100 vertices already present, index 3
        /// becomes 103. Vertices are transformed and normals are offset and renormalized.
        /// </summary>
        public void AddTo(ref List<Vector3> vertices, ref List<Vector2> uv, ref List<int> triangles, ref List<Vector3> normals, ref List<Vector4> tangents, ref List<Color32> colors)
        {
            float maxHeight = 0;

            int indexOffset = triangles.Count;
            int vertexOffset = vertices.Count;

            triangles.AddRange(mesh.GetTriangles(submesh));
            vertices.AddRange(mesh.vertices);
            uv.AddRange(mesh.uv);
            normals.AddRange(mesh.normals);
            tangents.AddRange(mesh.tangents);

            for (int i = indexOffset; i < triangles.Count; i++)
                triangles[i] += vertexOffset;

            for (int i = vertexOffset; i < vertices.Count; i++)
            {
                vertices[i] = transform.MultiplyPoint(vertices[i]);

                normals[i] = (normals[i] + addNormal).normalized;
                uv[i] += addUV;

                // maxHeight starts at 0, so for a chunk lying fully at or below y=0 it stays 0 and
                // its red channel is left at 0.
                maxHeight = Mathf.Max(vertices[i].y, maxHeight);
            }

            // One value per chunk from 0 to 254 (the integer max is exclusive), stored in blue.
            // Red is the vertex height as a share of the chunk's highest point: y 2 with a maximum
            // of 4 gives 127.
            byte randomness = (byte)UnityEngine.Random.Range(0, 255);

            Color32[] colors2 = new Color32[mesh.vertexCount];
            for (int i = 0, j = vertexOffset; i < mesh.vertexCount; i++, j++)
            {
                colors2[i].r = maxHeight > 0 ? (byte)(255 * Mathf.Max(0, vertices[j].y) / maxHeight) : (byte)0;
                colors2[i].b = randomness;
            }

            colors.AddRange(colors2);
        }
    }

    /// <summary>
    /// Merge existing matrix with merching transform generation.
    /// </summary>
    public class ObjectMatrix : IComparable
    {
        float m_value = 0;

        public Matrix4x4 m_matrix;
        public Vector3 m_position;
        public Quaternion m_rotation;
        public Vector3 m_scale;

        public ObjectMatrix(IEnumerable<Matrix4x4> existing, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            if (existing != null)
            {
                Vector3[] points = new Vector3[]
                {
                    Vector3.zero,
                    new Vector3(100, 0, 0),
                    new Vector3(-100, 0, 0),
                    new Vector3(0, 0, 100),
                    new Vector3(0, 0, -100),
                };

                // An empty list leaves the score at float.MaxValue, while a null list sets it to
                // 0.
                m_value = float.MaxValue;

                foreach (Matrix4x4 old in existing)
                {
                    // Transforming the zero point yields the matrix's translation.
                    Vector3 oldPos = old.MultiplyPoint(Vector3.zero);

                    foreach (Vector3 delta in points)
                    {
                        float newValue = (oldPos + delta - position).sqrMagnitude;
                        m_value = m_value > newValue ? newValue : m_value;
                    }
                }
            }
            else
            {
                m_value = 0;
            }

            m_matrix = Matrix4x4.TRS(position, rotation, scale);

            m_position = position;
            m_rotation = rotation;
            m_scale = scale;
        }

        public int CompareTo(object obj)
        {
            // The comparison is reversed so that sorting puts the highest score first;
            // non-ObjectMatrix arguments compare as equal.
            return (obj is ObjectMatrix) ? (obj as ObjectMatrix).m_value.CompareTo(m_value) : 0;
        }
    }
};
