/*
 * Fills a sector of sizeX by sizeZ under root with randomly placed objects and one row of grass,
 * then merges their meshes into one renderer per material. Populate instantiates each configured
 * object once as a working template and picks every placement for it, either a free loot point or
 * the best of several random candidates. It copies the template's colliders into the shared
 * Obstacles and Bulletblocks holders and its loot points into Loots, then hands the placement
 * matrices to BuildWorldMap. BuildWorldMap groups mesh chunks by material in a dictionary that
 * BuildWorld turns into meshes last. The returned bounds are the random placements that had bound
 * checking, which enemy placement then avoids.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
 
public partial class SectorData : MonoBehaviour 
{
    public List<Bounds> Populate(GameObject root, float sizeX, float sizeZ, int randomSeed)
    {
        //----------------------------------------------------------------------
        //Get shared material
        GameObject tmp = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Material sharedMaterial = tmp.GetComponent<Renderer>().sharedMaterial;
        Destroy(tmp);

        // A seed of 0 leaves the generator's current state alone; any other value makes the whole
        // layout repeatable, because every later Random call in this method and in BuildWorld
        // draws from the same sequence.
        if (randomSeed != 0)
            UnityEngine.Random.seed = randomSeed;

        // Keyed by material so that chunks from different objects sharing a material end up in the
        // same merged mesh; the grass block adds to it too.
        Dictionary<Material, List<ChunkDefinition>> worldMap = new Dictionary<Material, List<ChunkDefinition>>();

        //----------------------------------------------------------------------
		GameObject obstacles = new GameObject("Obstacles", typeof(SphereCollider), typeof(ObstacleCollider));
		obstacles.transform.parent = root.transform;
		obstacles.transform.localRotation = Quaternion.identity;
		obstacles.transform.localPosition = Vector3.zero;

        GameObject bulletBlock = new GameObject("Bulletblocks");
        bulletBlock.transform.parent = root.transform;
        bulletBlock.transform.localRotation = Quaternion.identity;
        bulletBlock.transform.localPosition = Vector3.zero;
        // Colliders of placed objects go here only when their own layer equals this one; every
        // other collider goes to Obstacles.
        bulletBlock.layer = Layers.NAVMESH;

        GameObject loots = new GameObject("Loots");
        loots.transform.parent = root.transform;
        loots.transform.localRotation = Quaternion.identity;
        loots.transform.localPosition = Vector3.zero;

        //----------------------------------------------------------------------
        List<Bounds> usedPos = new List<Bounds>();

        ObjectData[] objectArray = objectList.objects.ToArray();
        List<LootObject> lootObjects = new List<LootObject>();
        // The ascending sort handles objects with a low loot-point chance first, so the loot
        // points their LootObject children create are in the pool by the time objects with a
        // higher chance look for one.
        System.Array.Sort(objectArray, (ObjectData a, ObjectData b) => { return a.indoorSpawnProbability.CompareTo(b.indoorSpawnProbability); });

        foreach (ObjectData element in objectArray)
        {
            if (!element.obj)
                continue;


			// Not parented to root; the instance is a scratch copy that is moved to each placement
			// to read collider and loot positions, reset, passed to BuildWorldMap and destroyed.
			GameObject tmpObj = Instantiate(element.obj) as GameObject;

			//----------------------------------------------------------------------
			if (TerrainManager.s_quickMode)
            {
                // In these two quick-mode menus, objects carrying a pickup are dropped unless they
                // also carry a health pickup.
                if(TerrainManager.s_quickModeType == "menu_knife" || TerrainManager.s_quickModeType == "menu_escape")
                {
					if (tmpObj.GetComponentInChildren<vp_Pickup>() || tmpObj.GetComponentInChildren<PickupWeapon>() || tmpObj.GetComponentInChildren<PickupAmmo>())
					{
						if(!tmpObj.GetComponentInChildren<vp_HealthPickup>())
						{
							Destroy(tmpObj);
							continue;
						}
					}
                }
			}

			//----------------------------------------------------------------------
			tmpObj.transform.localPosition = Vector3.zero;
            tmpObj.transform.localRotation = Quaternion.identity;

			//----------------------------------------------------------------------
			int max = (int)(element.number * sizeX * sizeZ / 10000);
            // On Easy and Hard, medikitsAmount is a percentage added with integer division: 40 +
            // 40 * 50 / 100 = 60 for medikitsAmount 50. Other difficulties leave max unchanged.
            if (element.obj.name.Contains("Medikit"))
            {
                if (GameSettings.instance.gameDifficulty == GameSettings.GameDifficulty.Easy)
                {
                    max += max * GameSettings.instance.Difficulties[0].medikitsAmount / 100;
                }
                else if (GameSettings.instance.gameDifficulty == GameSettings.GameDifficulty.Hard)
                {
                    max += max * GameSettings.instance.Difficulties[1].medikitsAmount / 100;
                }
            }

			//----------------------------------------------------------------------
			List<Matrix4x4> merging = new List<Matrix4x4>(max);

            //Bound optimization
			bool boundOpt = false;
            // itemBound is the world-space bounds of the first renderer using the default
            // material, taken while the template sits at the origin. Without such a renderer no
            // overlap test is done and nothing is added to usedPos.
            Bounds itemBound = new Bounds();
            foreach (MeshRenderer mesh in tmpObj.GetComponentsInChildren<MeshRenderer>())
            {
                if (mesh.sharedMaterial == sharedMaterial)
                {
                    itemBound = mesh.bounds;
                    boundOpt = true;
                    break;
                }
            }

			//----------------------------------------------------------------------
			for (int i = 0; i < max; i++)
            {
                // Picks a random loot point from the pool built by earlier merged placements, or
                // none when the pool is empty.
                LootObject lootObject = lootObjects.Count > 0 ? lootObjects[UnityEngine.Random.Range(0, lootObjects.Count)] : null;
                ObjectMatrix merge = null;

                // A loot point is used with probability indoorSpawnProbability. Its offset from
                // root is a plain world-space difference, so root's rotation and scale are not
                // applied. Scale is one, and the null list skips candidate scoring. Marking it
                // used keeps AddEnemies from reusing it.
                if (UnityEngine.Random.Range(0.0f, 1.0f) < element.indoorSpawnProbability && lootObject)
                {
                    merge = new ObjectMatrix(null, lootObject.transform.position - root.transform.position, lootObject.transform.rotation, Vector3.one);
                    lootObject.isUsed = true;
                    lootObjects.Remove(lootObject);
                }
                else
                {
                    //min dist optimization
                    ObjectMatrix[] choices = new ObjectMatrix[MaxPlacingChoices];
                    // Up to MaxPlacingChoices candidates, each found with up to
                    // MaxPlacingIterations random tries, so one placement can cost 100 random
                    // positions.
                    for (int k = 0; k < MaxPlacingChoices; k++)
                    {
                        Vector3 position = Vector3.zero;
                        Quaternion rotation = Quaternion.identity;
                        float scale = 1.0f;

                        for (int j = 0; j < MaxPlacingIterations; j++)
                        {
                            // Clamped to at least 1 to keep the division valid. With rotationStep
                            // 90, the exclusive integer Range(0, 4) yields 0 to 3, giving 0, 90,
                            // 180 or 270 degrees.
                            int rotationStep = element.rotationStep >= 1 ? element.rotationStep : 1;

                            position = new Vector3(UnityEngine.Random.Range(0, sizeX), 0, UnityEngine.Random.Range(0, sizeZ));
                            rotation = Quaternion.Euler(0, element.canRotate ? UnityEngine.Random.Range(0, 360 / rotationStep) * rotationStep : 0, 0);
                            // Scale is uniform on all axes and lies between 1 and scaleDiversity.
                            scale = UnityEngine.Random.Range(1.0f, element.scaleDiversity);

                            //Bound optimization
                            if (!boundOpt)
                                break;

                            // Only the centre moves; the size stays that of the template at the
                            // origin, so the candidate's rotation and scale do not change the
                            // tested box.
                            itemBound.center = position;

                            bool isFree = true;
                            foreach (Bounds check in usedPos)
                            {
                                if (check.Intersects(itemBound))
                                {
                                    isFree = false;
                                    break;
                                }
                            }

                            // If all tries overlap, the loop ends with the last try, which is kept
                            // as the candidate anyway.
                            if (isFree)
                                break;
                        }

                        // Each candidate is scored against this object's earlier placements in
                        // merging (see ObjectMatrix).
                        choices[k] = new ObjectMatrix(merging, position, rotation, new Vector3(scale, scale, scale));
                    }

                    // ObjectMatrix sorts in descending order of score, so choices[0] is the
                    // candidate farthest from earlier placements of the same object. When merging
                    // is still empty, all scores tie and Array.Sort decides.
                    System.Array.Sort(choices);
                    merge = choices[0];

                    // Only the chosen candidate's box is recorded, centred on its position.
                    if (boundOpt)
                    {
                        itemBound.center = merge.m_position;
                        usedPos.Add(itemBound);
                    }
                }
                    
                //----------------------------------------------------------------------
                if (tmpObj.GetComponentInChildren<IgnoreMerging>())
                {
                    GameObject copyIgnore = Instantiate(element.obj) as GameObject;
                    copyIgnore.transform.parent = root.transform;
                    copyIgnore.name = copyIgnore.name.Replace("(Clone)", string.Empty);
                    copyIgnore.transform.localPosition = merge.m_position;
                    copyIgnore.transform.localRotation = merge.m_rotation;
                    copyIgnore.transform.localScale = Vector3.Scale(copyIgnore.transform.localScale, merge.m_scale);
                }
                else
                {
                    // The matrix is added before the template moves; BuildWorldMap later combines
                    // it with each child's offset inside the template.
                    merging.Add(merge.m_matrix);

                    //Deal with colliders
                    tmpObj.transform.localPosition = merge.m_position; // make sure we properly merge object
                    tmpObj.transform.localRotation = merge.m_rotation;
                    tmpObj.transform.localScale = Vector3.Scale(element.obj.transform.localScale, merge.m_scale);

                    // A sphere keeps only the x component of lossyScale for its radius. Its centre
                    // is the placed world point, stored as a local centre on a holder that sits at
                    // root's origin with no rotation.
                    foreach (SphereCollider col in tmpObj.GetComponentsInChildren<SphereCollider>())
                    {
                        if (col.gameObject.layer == bulletBlock.layer)
                        {
                            SphereCollider tmpCol = bulletBlock.AddComponent<SphereCollider>();
                            tmpCol.radius = col.radius * col.transform.lossyScale.x;
                            tmpCol.center = col.transform.TransformPoint(col.center);
                            tmpCol.isTrigger = col.isTrigger;
                        }
                        else
                        {
                            SphereCollider tmpCol = obstacles.AddComponent<SphereCollider>();
                            tmpCol.radius = col.radius * col.transform.lossyScale.x;
                            tmpCol.center = col.transform.TransformPoint(col.center);
                            tmpCol.isTrigger = col.isTrigger;
                        }
                    }

                    // Both branches build the same box: the world-space scaled size, the world
                    // rotation as local rotation and the placed centre as local position.
                    foreach (BoxCollider col in tmpObj.GetComponentsInChildren<BoxCollider>())
                    {
                        // A box is aligned with its object's axes, so each one gets a child that
                        // holds the placement's rotation.
                        if (col.gameObject.layer == bulletBlock.layer)
                        {
                            BoxCollider tmpCol = new GameObject(col.name, typeof(BoxCollider)).GetComponent<BoxCollider>();
                            tmpCol.transform.parent = bulletBlock.transform;
                            // Boxes under Bulletblocks get its layer explicitly; boxes under
                            // Obstacles keep the layer of a new GameObject.
                            tmpCol.gameObject.layer = bulletBlock.layer;
                            tmpCol.transform.localRotation = col.transform.rotation;
                            tmpCol.size = new Vector3(col.size.x * col.transform.lossyScale.x, col.size.y * col.transform.lossyScale.y, col.size.z * col.transform.lossyScale.z);
                            tmpCol.transform.localPosition = col.transform.TransformPoint(col.center);
                            tmpCol.isTrigger = col.isTrigger;
                        }
                        else
                        {
                            BoxCollider tmpCol = new GameObject(col.name, typeof(BoxCollider)).GetComponent<BoxCollider>();
                            tmpCol.transform.parent = obstacles.transform;
                            tmpCol.transform.localRotation = col.transform.rotation;
                            tmpCol.size = new Vector3(col.size.x * col.transform.lossyScale.x, col.size.y * col.transform.lossyScale.y, col.size.z * col.transform.lossyScale.z);
                            tmpCol.transform.localPosition = col.transform.TransformPoint(col.center);
                            tmpCol.isTrigger = col.isTrigger;
                        }
                    }

                    //Items build by users on terrain
                    foreach (LootObject lo in tmpObj.GetComponentsInChildren<LootObject>())
                    {
                        // Each loot point becomes an empty marker under Loots named after the
                        // object. The marker keeps the child's world position and rotation as
                        // local values and joins the pool, so later placements of this object and
                        // of later objects can land on it.
                        GameObject lootClone = new GameObject(tmpObj.name.Replace("(Clone)", string.Empty));
                        lootClone.transform.parent = loots.transform;
                        lootClone.transform.localPosition = lo.transform.position;
                        lootClone.transform.localRotation = lo.transform.rotation;

                        lootObjects.Add(lootClone.AddComponent<LootObject>());
                    }

                    // Reset to the origin and the template's scale because BuildWorldMap bakes the
                    // child matrices of the template into every stored placement.
                    tmpObj.transform.localPosition = Vector3.zero;
                    tmpObj.transform.localRotation = Quaternion.identity;
                    tmpObj.transform.localScale = element.obj.transform.localScale;
                }
            }

			//----------------------------------------------------------------------				
			BuildWorldMap(worldMap, tmpObj, merging);

			//----------------------------------------------------------------------				
			Destroy(tmpObj);
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //GRASS System
        if (grassSystem != null && grassSystem.obj != null)
        {
            // The grass is one row of blades along z at x = 0, all sharing the prefab's mesh and
            // material.
            GameObject grassObj = Instantiate(grassSystem.obj) as GameObject;
            MeshFilter grassMf = grassObj.GetComponentInChildren<MeshFilter>();
            MeshRenderer grassMesh = grassObj.GetComponentInChildren<MeshRenderer>();
            // Without a renderer, mesh filter, material and mesh, the grass is skipped with a
            // warning, but the instance is still destroyed.
            if (grassMesh == null || grassMf == null || grassMesh.sharedMaterial == null || grassMf.sharedMesh == null)
            {
                Debug.LogWarning("Grass mesh was not found in " + grassObj.name);
            }
            else
            {
                //----------------------------------------------------------------------
                Material grassMat = grassMesh.sharedMaterial;
                Mesh grassShared = grassMf.sharedMesh;

                //----------------------------------------------------------------------
                int maxGrass = (int)(grassSystem.density * sizeZ / 100);
                List<Matrix4x4> grassMats = new List<Matrix4x4>(maxGrass);

                for (int i = 0; i < maxGrass; i++)
                {
                    Vector3 position = new Vector3(0, grassObj.transform.localPosition.y, i * sizeZ / maxGrass);
                    // Only the height varies, between minHeigthFactor and maxHeigthFactor.
                    Vector3 scale = new Vector3(1, UnityEngine.Random.Range(grassSystem.minHeigthFactor, grassSystem.maxHeigthFactor), 1);
                    
                    // Multiplying by the mesh filter's matrix keeps the mesh's offset, rotation
                    // and scale inside the grass prefab.
                    grassMats.Add(Matrix4x4.TRS(position, Quaternion.identity, scale) * grassMf.transform.localToWorldMatrix);
                }

                //----------------------------------------------------------------------
                List<ChunkDefinition> grassChunk = worldMap.ContainsKey(grassMat) ? worldMap[grassMat] : new List<ChunkDefinition>();
                foreach (Matrix4x4 grass in grassMats)
                {
                    grassChunk.Add(new ChunkDefinition()
                            {
                                mesh = grassShared,
                                transform = grass,
                                addNormal = new Vector3(0, 10, 0),
                                addUV = new Vector2(Random.value, 0)
                            });
                }

                worldMap[grassMat] = grassChunk;
            }

            //----------------------------------------------------------------------
            Destroy(grassObj);
        }
		
        //----------------------------------------------------------------------
	    BuildWorld(root, worldMap);

        // Holds only bounds from random placements made with bound checking.
        return usedPos;
    }

    /// <summary>
    /// build a serie of mesh to render a map from a random generation
    /// </summary>
    public static void BuildWorldMap(Dictionary<Material, List<ChunkDefinition>> worldMap, GameObject tmp, IEnumerable<Matrix4x4> mats)
    {
        // For every enabled MeshRenderer without IgnoreMerging on the same object, each submesh
        // with a material gets one chunk per matrix in mats. A chunk's matrix is the placement
        // times the child's matrix, and the mesh is referenced rather than copied.
        foreach (MeshFilter mf in tmp.GetComponentsInChildren<MeshFilter>())
        {
            MeshRenderer mesh = mf.GetComponent<MeshRenderer>();
			if(mesh != null)
			{
                if (!mesh.enabled || mf.GetComponent<IgnoreMerging>())
                    continue;

				Mesh share = mf.sharedMesh;
				if(share == null)
				{
                    Debug.LogWarning("Mesh is empty in " + mf.name, tmp);
				}
				else
				{
                    for (int i = 0; i < share.subMeshCount; ++i)
                    {
                        // A mesh with more submeshes than materials logs a warning and stops at
                        // the first submesh lacking one; submeshes with a null material are
                        // skipped.
                        if (mesh.sharedMaterials.Length <= i)
                        {
                            Debug.LogWarning("Inconsistent material amount in " + mf.name, tmp);
                            break;
                        }

                        Material old = mesh.sharedMaterials[i];

                        if (old == null)
                            continue;

                        // Reads or creates the list for this material and stores it back, so the
                        // same material from any object or submesh accumulates into one list.
                        List<ChunkDefinition> chunks = worldMap.ContainsKey(old) ? worldMap[old] : new List<ChunkDefinition>();

                        foreach (Matrix4x4 merge in mats)
                        {
                            chunks.Add(new ChunkDefinition() { mesh = share, submesh = i, transform = merge * mf.transform.localToWorldMatrix });
                        }

                        worldMap[old] = chunks;
                    }
				}
			}
        }
    }
    
	/// <summary>
    /// build a serie of mesh to render a map from a random generation
    /// </summary>
	public static void BuildWorld(GameObject root, Dictionary<Material, List<ChunkDefinition>> worldMap)
    {		
		// A null map builds nothing.
		if(worldMap == null)
			return;
		
        //Remember it might be very slow mode ahead
        //Basically you request, a very big list of arrays that we must merge for every material, your renderer should be a little bit lighter next time.
        //Note: When you merge as much puppel as possible together, you no longer have one puppet, but one very big prefab

        //For every material that we collected
        foreach (KeyValuePair<Material, List<ChunkDefinition>> parts in worldMap)
        {
            //Sort the item depending on the center point 
            parts.Value.Sort(delegate(ChunkDefinition x, ChunkDefinition y)
            {
                // m23 is the z translation of the chunk's matrix, so chunks are ordered from the
                // highest z to the lowest.
                return y.transform.m23.CompareTo(x.transform.m23);
            });

            //Combine chunk meshes
            List<Vector3> vertices = new List<Vector3>();
            List<Vector2> uv = new List<Vector2>();
            List<int> triangles = new List<int>();
            List<Vector3> normals = new List<Vector3>();
            List<Vector4> tangents = new List<Vector4>();
            List<Color32> colors = new List<Color32>();

            // AddTo appends each chunk's data and offsets its indices, so one vertex list per
            // material grows in chunk order.
            foreach (ChunkDefinition chunk in parts.Value)
                chunk.AddTo(ref vertices, ref uv, ref triangles, ref normals, ref tangents, ref colors);

            //----------------------------------------------------------------------
            //Due to limitations in mesh size (vertices must be indexed using a 16 bit index buffer), the maximum mesh size is 65535 vertices per mesh.
            //http://docs.unity3d.com/Documentation/Components/class-Mesh.html
            if (vertices.Count > 65000)
            {
                // Above 65000 vertices the lists are cut to 65000. With 70000 vertices, 5000 are
                // removed. If the first index at or above 65000 sits at position 97001, then 97001
                // / 3 * 3 = 96999, and triangles are cut from there.
                int lastVertex = 65000;
                // The cut relies on the back-to-front order, since later chunks hold higher
                // indices; it goes back to the start of the triangle that holds the first index
                // past the last vertex.
                int lastTriangle = triangles.FindIndex(x => x >= lastVertex) / 3 * 3;

                Debug.LogWarning(string.Format("Too many vertices for mesh {1} in {0}, will remove {2} vertices", root.name, parts.Key.name, (vertices.Count - lastVertex)));

                vertices.RemoveRange(lastVertex, vertices.Count - lastVertex);
                uv.RemoveRange(lastVertex, uv.Count - lastVertex);
                normals.RemoveRange(lastVertex, normals.Count - lastVertex);
                tangents.RemoveRange(lastVertex, tangents.Count - lastVertex);
                colors.RemoveRange(lastVertex, colors.Count - lastVertex);
                triangles.RemoveRange(lastTriangle, triangles.Count - lastTriangle);
            }

			//----------------------------------------------------------------------
			Mesh tmpc = new Mesh();
            tmpc.name = parts.Key.name;
            // Vertices are assigned before triangles because Unity rejects a triangle array whose
            // indices exceed the current vertex count.
            tmpc.vertices = vertices.ToArray();
            tmpc.uv = uv.ToArray();
            tmpc.colors32 = colors.ToArray();

            tmpc.triangles = triangles.ToArray();
            tmpc.normals = normals.ToArray();
            tmpc.tangents = tangents.ToArray();

            //----------------------------------------------------------------------
            GameObject copy = new GameObject(parts.Key.name, typeof(MeshFilter), typeof(MeshRenderer));
            copy.GetComponent<MeshFilter>().mesh = tmpc;
            copy.GetComponent<MeshRenderer>().material = parts.Key;
            copy.transform.parent = root.transform;
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localRotation = Quaternion.identity;
        }
    }
}
