/*
 * Loads levels and checks what TerrainManager and SectorData build. This covers terrain order and
 * position, placed objects and enemies, seeded layouts, the effects of difficulty and quick knife
 * mode, mesh merging at the vertex limit, and colliders for scaled, rotated placements.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelGenerationTests
{
	static List<GameObject> Terrains { get { return Play.Find<TerrainManager>().getTerrainTemplates(); } }

	static GameObject[] Enemies(GameObject terrain)
	{
		return terrain.GetComponentsInChildren<EnemyController>().Select(e => e.gameObject).ToArray();
	}

	/// <summary>
	/// Divides the merged mesh's vertex count by 24, the vertices of one cube mesh. This counts
	/// placements only when that material's objects are cubes.
	/// </summary>
	static int Placed(GameObject terrain, string material)
	{
		return terrain.transform.FindChild(material).GetComponent<MeshFilter>().sharedMesh.vertexCount / 24;
	}

	[Fact]
	public void StartBuildsATerrainPerSectorInTheOrderOfTheirNumbers()
	{
		Play.Load("Level_1");
		var manager = Play.Find<TerrainManager>();
		// Sector_10 is added last. A sort by number keeps it after Sector_2, where a string sort
		// would put it before.
		new GameObject("Sector_10", typeof(SectorData)).transform.parent = manager.transform;
		Engine.Frame();

		Assert.Equal(new[] { "Sector_1", "Sector_2", "Sector_10" }, manager.GetSectors().Select(s => s.name));
		// Terrains sit 100 apart along z, each starting at x -50.
		Assert.Equal(new[] { new Vector3(-50, 0, 0), new Vector3(-50, 0, 100), new Vector3(-50, 0, 200) }, Terrains.Select(t => t.transform.position));
		Assert.Equal("ground_sand", Terrains[0].transform.FindChild("Plane").renderer.material.mainTexture.name);
		Assert.Null(Terrains[1].transform.FindChild("Plane"));
		Assert.NotNull(Terrains[1].transform.FindChild("planks"));
		Assert.Equal(3, Terrains[0].transform.FindChild("Loots").childCount);
		Assert.Equal(4, Terrains[0].transform.Cast<Transform>().Count(t => t.name == "Palm"));
		Assert.Equal(4, Enemies(Terrains[0]).Length);
		Assert.Equal(8, TerrainManager.enemies.Count);
		Assert.All(TerrainManager.enemies, e => Assert.Equal("Mobile/Diffuse", e.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.shader.name));
		Assert.Equal(new[] { 200f, 200f }, Object.FindObjectsOfType<Helicopter_Controller_Hunting>().Select(h => h.transform.position.y));
		Assert.Equal(8, Play.Find<HunterLevelController>().killsNeeded);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheSameSeedGivesTheSameLayoutAndPlacementsKeepOutOfEachOthersFootprint()
	{
		Play.Level();
		// Loading the level twice must give identical positions for every transform, so placement
		// depends only on the seed.
		Vector3[] first = Terrains.SelectMany(t => t.GetComponentsInChildren<Transform>()).Select(t => t.position).ToArray();
		Play.Level();
		Assert.Equal(first, Terrains.SelectMany(t => t.GetComponentsInChildren<Transform>()).Select(t => t.position));

		foreach (GameObject terrain in Terrains)
		{
			Vector3[] houses = terrain.transform.FindChild("Bulletblocks").GetComponentsInChildren<BoxCollider>().Select(c => c.transform.localPosition).ToArray();
			Assert.Equal(3, houses.Length);
			for (int i = 0; i < houses.Length; i++)
			{
				for (int j = i + 1; j < houses.Length; j++)
				{
					// Every pair of houses must be more than 10 apart in x or in z, so their
					// footprints never overlap.
					Assert.True(Mathf.Abs(houses[i].x - houses[j].x) > 10 || Mathf.Abs(houses[i].z - houses[j].z) > 10);
				}
			}
		}
	}

	[Fact]
	public void DifficultyChangesMedikitsKillTargetAndEnemies()
	{
		Play.Load("Level_1");
		GameSettings.instance.gameDifficulty = GameSettings.GameDifficulty.Hard;
		Engine.Frame();
		// Hard difficulty cuts the medikits from 3 to 1, raises the kill target to 15 and sets the
		// sniper's stats.
		Assert.Equal(1, Placed(Terrains[0], "medikit"));
		Assert.Equal(15, Play.Find<HunterLevelController>().killsNeeded);
		EnemyController sniper = Terrains[0].GetComponentsInChildren<EnemyController>().Single(e => e.name == "Sniper(Clone)");
		Assert.Equal(70f, sniper.health);
		Assert.Equal(30f, sniper.damage);
		Assert.Equal(21f, sniper.precision);
		Assert.Equal(6.2f, sniper.followDamping, 3);

		Play.Load("Level_1");
		// A negative kill target, here -200, ends as 0 kills needed, while medikits stay at 3.
		GameSettings.instance.Difficulties[0].EnemiesToKill = -200;
		Engine.Frame();
		Assert.Equal(3, Placed(Terrains[0], "medikit"));
		Assert.Equal(0, Play.Find<HunterLevelController>().killsNeeded);
	}

	[Fact]
	public void EnemiesTakeALootSpotThenASpawnPointThenARandomSpot()
	{
		Play.Level();
		GameObject terrain = Terrains[0];
		Vector3[] loots = terrain.transform.FindChild("Loots").Cast<Transform>().Select(t => t.position).ToArray();
		Vector3 spawn = terrain.GetComponentInChildren<SpawnPoint>().transform.position;
		int free = terrain.transform.FindChild("Loots").GetComponentsInChildren<LootObject>().Count(l => !l.isUsed);
		GameObject[] enemies = Enemies(terrain);
		Assert.Equal(1, free);
		// Of the four enemies, exactly one stands on a loot spot and one stands at the spawn point
		// raised to height 5. The other two sit on the ground at y 0.
		Assert.Single(enemies, e => loots.Contains(e.transform.position));
		Assert.Single(enemies, e => e.transform.position == new Vector3(spawn.x, 5, spawn.z));
		Assert.Equal(2, enemies.Count(e => !loots.Contains(e.transform.position) && e.transform.position.y == 0));
	}

	[Fact]
	public void EnemyStatsComeFromTheSectorThenTheManagerThenTheirOwn()
	{
		Play.Load("Level_1");
		var manager = Play.Find<TerrainManager>();
		manager.health = 77;
		manager.GetComponentsInChildren<SectorData>().Single(s => s.name == "Sector_1").enemySystem.health = 60;
		Engine.Frame();
		// Three enemies take the sector value (60) on the first terrain and the manager value (77)
		// on the second, each read 10 lower as 50 and 67. One enemy keeps its own 40.
		Assert.Equal(new[] { 50f, 50f, 50f, 40f }, Enemies(Terrains[0]).Select(e => e.GetComponent<EnemyController>().health).OrderByDescending(h => h));
		Assert.Equal(new[] { 67f, 67f, 67f, 40f }, Enemies(Terrains[1]).Select(e => e.GetComponent<EnemyController>().health).OrderByDescending(h => h));
	}

	[Fact]
	public void QuickKnifeModeLeavesOutWeaponPickupsButKeepsMedikits()
	{
		Play.Load("Main Menu");
		Engine.Frame();
		Play.ClickOn("menu_knife");
		Play.ClickOn("Load Level_1");
		Engine.Frames(3);
		Assert.Null(Terrains[0].transform.FindChild("crate"));
		Assert.Equal(3, Placed(Terrains[0], "medikit"));
	}

	static Mesh Face(Mesh cube, int vertices, params int[] triangles)
	{
		// Builds a mesh from the cube's first vertices, with their normals, uvs and tangents, and
		// the given triangles.
		return new Mesh { vertices = cube.vertices.Take(vertices).ToArray(), normals = cube.normals.Take(vertices).ToArray(), uv = cube.uv.Take(vertices).ToArray(), tangents = cube.tangents.Take(vertices).ToArray(), triangles = triangles };
	}

	/// <summary>
	/// The meshes merged through BuildWorld as chunks of one material, in their order.
	/// </summary>
	static Mesh Merge(IEnumerable<Mesh> meshes, out string log)
	{
		var material = new Material(Shader.Find("Diffuse")) { name = "rocks" };
		// Each chunk is moved i units back along z, so merged copies keep distinct positions.
		var chunks = meshes.Select((mesh, i) => new SectorData.ChunkDefinition { mesh = mesh, transform = Matrix4x4.TRS(new Vector3(0, 0, -i), Quaternion.identity, Vector3.one) }).ToList();
		var root = new GameObject("Sector");
		log = Play.Log(() => SectorData.BuildWorld(root, new Dictionary<Material, List<SectorData.ChunkDefinition>> { { material, chunks } }));
		return root.transform.FindChild("rocks").GetComponent<MeshFilter>().sharedMesh;
	}

	[Fact]
	public void AMergedMeshIsCutAt65000VerticesWithAWarning()
	{
		Play.Load("Results");
		Mesh cube = GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<MeshFilter>().sharedMesh;
		string log;
		// After one triangle, the cube that straddles vertex 65000 has a triangle on both sides.
		Mesh merged = Merge(new[] { Face(cube, 3, 0, 2, 1) }.Concat(Enumerable.Repeat(cube, 2800)), out log);
		// One triangle plus 2800 cubes is 3 + 2800 × 24 = 67203 vertices. Cutting at 65000 removes
		// 2203, and every remaining triangle must be whole and index below 65000.
		Assert.Equal(65000, merged.vertexCount);
		Assert.Equal(0, merged.triangles.Length % 3);
		Assert.All(merged.triangles, t => Assert.InRange(t, 0, 64999));
		Assert.Contains("Too many vertices for mesh rocks in Sector, will remove 2203 vertices", log);

		// 16250 quads of 4 vertices make exactly 65000, with two triangles each, so 97500 indices.
		// Reaching the limit without passing it gives no warning.
		merged = Merge(Enumerable.Repeat(Face(cube, 4, 0, 2, 1, 1, 2, 3), 16250), out log);
		Assert.Equal(65000, merged.vertexCount);
		Assert.Equal(97500, merged.triangles.Length);
		Assert.DoesNotContain("Too many vertices", log);
	}

	[Fact]
	public void AManagerWithoutTerrainLogsIt()
	{
		Play.Load("Level_1");
		// Detaching the manager's Terrain child before its first frame must log an error.
		Play.Find<TerrainManager>().transform.FindChild("Terrain").parent = null;
		Assert.Contains("[error] Missing Terrain object", Play.Log(Engine.Frame));
	}

	[Fact]
	public void WithoutTerrainASpecialGroundSectorIsStillBuilt()
	{
		Play.Load("Level_1");
		// createTerrain is static, so it is set back right after the frame; otherwise it would
		// carry into later tests.
		TerrainManager.createTerrain = false;
		Engine.Frame();
		TerrainManager.createTerrain = true;
		Assert.Empty(Engine.exceptions);
		Assert.NotNull(Terrains[1].transform.FindChild("planks"));
		Assert.NotNull(Terrains[1].transform.FindChild("Obstacles"));
	}

	[Fact]
	public void CollidersTakeTheScaleAndRotationOfEachPlacement()
	{
		Play.Load("Results");
		// In asset mode the stub's GameObject constructor leaves the wall out of Engine.s_objects,
		// so it acts as a template, not a scene object.
		Engine.assetMode = true;
		GameObject wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
		Engine.assetMode = false;
		wall.transform.localScale = new Vector3(8, 4, 1);
		wall.layer = Layers.NAVMESH;
		wall.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "brick" };
		var sector = new GameObject("Sector_1", typeof(SectorData)).GetComponent<SectorData>();
		sector.objectList.objects = new List<SectorData.ObjectData> { new SectorData.ObjectData { obj = wall, number = 3, canRotate = true, scaleDiversity = 2 } };
		var root = new GameObject("root");
		sector.Populate(root, 100, 100, 7);

		Vector3[] vertices = root.transform.FindChild("brick").GetComponent<MeshFilter>().sharedMesh.vertices;
		// Each wall is one cube's 24 vertices in the merged mesh. Their extents give its world
		// box, and each collider must match one of these boxes.
		Bounds[] walls = Enumerable.Range(0, 3).Select(i => vertices.Skip(24 * i).Take(24).ToArray())
			.Select(v => { Vector3 min = v.Aggregate(Vector3.Min), max = v.Aggregate(Vector3.Max); return new Bounds((min + max) / 2, max - min); }).ToArray();
		Bounds[] colliders = root.transform.FindChild("Bulletblocks").GetComponentsInChildren<BoxCollider>().Select(c => c.bounds).ToArray();
		Assert.Equal(3, colliders.Length);
		Assert.All(colliders, c => Assert.Contains(walls, w => (w.center - c.center).magnitude < 0.01f && (w.size - c.size).magnitude < 0.01f));
	}
}
