/*
 * Builds a strip of 100-unit terrain sectors along z from the SectorData children and keeps it
 * endless around the player. Start sorts the sectors by the number in their names and clones the
 * Terrain child once per sector. It then assigns materials, populates each sector and appends
 * enemies to a shared static list. Update shifts every sector sideways to stay centred on the
 * player in x. Along z it either recycles the passed sector to the far end or, in loop mode, swaps
 * between two visible sector instances. StartWrath applies a timed power-up to static game state
 * and restores it with a timer.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.Linq;

[System.Serializable]
public class TerrainManager : MonoBehaviour
{
	/// <summary>
	/// The hard-coded 50s below are half of these sizes.
	/// </summary>
	public const float sectorSizeX = 100f;
	public const float sectorSizeZ = 100f;
	/// <summary>
	/// Time scale while wrath is active; it also shortens the revert delay so the timer matches
	/// wrathTime.
	/// </summary>
	private const float WRATH_TIME_SCALE = 0.9f;

	public int randomSeed;

	public static string s_quickModeType;
	
	[System.Serializable]
	public enum GameMode
	{
		Hunting,
		Survival,
		Running
	}
	public GameMode gameMode;

	/// <summary>
	/// Base kill count for Hunting mode; Start scales it by the difficulty percentage.
	/// </summary>
	[SerializeField, HideInInspector]
	public int winKillsNumber;

	[System.Serializable]
	public enum Weapons
	{
		Pistol, 
		Ak47,
		Shotgun,
		Bow,
		Knife,
		Hands
	}

	[HideInInspector, SerializeField]
	public Weapons StartWeapon;
	
	/// <summary>
	/// initSectors replaces this with the number of SectorData children.
	/// </summary>
	private int numSectors = 10;
	
	public GameObject enemySet;
	
	public bool OverrideEnemyParams = false;
	public float resetOffset;

	[Range(0f, 100f)]
	public float health = 100f;
	
	[Range(0f, 2f)]
	public float speed = 1f;

	[Range(0f, 300f)]
	public float sightRange = 40f;

	[Range(0f, 100f)]
	public float reactionRange = 25f;

	[Range(0f, 25f)]
	public float stabRange = 20f;

	[Range(0f, 100f)]
	public float damage = 20f;

	[Range(0f, 20f)]
	public float precision = 20f;

	[Range(0f, 10f)]
	public float followDamping = 6f;

	public bool aware = true;

	[Range(0.0f, 1.0f)]
	public float indoorSpawnProbability = 0.5f;


	private GameObject player = null;
	private CopyRotation phantom = null;

	public List<Texture> terrainTextures = new List<Texture>();


	public static bool createTrees = true;
	public static bool createTerrain = true;
	
	/// <summary>
	/// The x the sectors are centred on. It moves in 100-unit steps whenever the player gets more
	/// than 50 units away from it.
	/// </summary>
	float curCenterPosX = 0f;
	float terrainSizeZ = 0f;
	/// <summary>
	/// Index of the rearmost template in non-loop mode; it advances and wraps as templates are
	/// recycled. Loop mode leaves it at 0.
	/// </summary>
	int curSector = 0;

	GameObject root;
	List<GameObject> terrainTemplates;
	List<SectorData> sectors;

	[HideInInspector]
	public bool enableLoopMode = false;
	[HideInInspector]
	public int loopingSector = 0;
	public static bool s_quickMode = false;

	/// <summary>
	/// A second instance of each template, created only in loop mode. It is null otherwise, and the
	/// loop code checks for that.
	/// </summary>
	List<GameObject> terrainCopies;

	/// <summary>
	/// One of the two visible slots in loop mode: a sector index, plus whether it refers to the
	/// copy rather than the template.
	/// </summary>
	struct SectorInstance
	{
		public int idx;
		public bool isCopy;
	};
	SectorInstance[] visibleSectors;

	public float GetTotalLength() {
		return terrainSizeZ;
	}

	public List<GameObject> getTerrainTemplates() {
		return terrainTemplates;
	}
	
	public List<SectorData> GetSectors() {
		return sectors;
	}

	public SectorData GetCurSector() {
		return sectors[curSector];
	}
	public int GetCurSectorIdx() {
		return curSector;
	}

	/// <summary>
	/// Static, so enemies from every sector share one list that StartWrath reads; Start only
	/// appends to it.
	/// </summary>
	public static List<GameObject> enemies = new List<GameObject>();
	private static List<Material> enemiesWrathMaterials = new List<Material>();

	// singleton
	static TerrainManager s_instance = null;
	/// <summary>
	/// Logs an error but still returns null when no instance has woken.
	/// </summary>
	public static TerrainManager instance
	{
		get 
		{ 
			if( s_instance == null )
			{
				Debug.LogError( "TerrainManager instance missing!" );
			}
			return s_instance;
		}
	}
	
	void Awake()
	{
		// A second instance logs an error but still replaces the first.
		if( s_instance != null )
		{
			Debug.LogError( "multiple TerrainManager instences are not allowed!" );
		}
		s_instance = this;
	}

	void OnDestroy()
	{
		s_instance = null;
		// Resets the shaders of any materials StartWrath recorded, including when its timer never
		// fired.
		ClearAllWrath();
	}

	// Use this for initialization
	void Start()
	{
		player      = Singleton<PlayerInstance>.Instance.gameObject;
		phantom     = player ? player.GetComponentInChildren<CopyRotation>() : null;

		// Difficulty entries hold a percentage change. For example, 20 kills with EnemiesToKill
		// -25 gives 20 + (-25*20)/100 = 15, using integer division. Difficulties other than Easy
		// and Hard keep the base value.
		if( gameMode == GameMode.Hunting )
		{
			if( GameSettings.instance.gameDifficulty == GameSettings.GameDifficulty.Easy )
				winKillsNumber += GameSettings.instance.Difficulties[0].EnemiesToKill * winKillsNumber / 100;
			else if( GameSettings.instance.gameDifficulty == GameSettings.GameDifficulty.Hard )
				winKillsNumber += GameSettings.instance.Difficulties[1].EnemiesToKill * winKillsNumber / 100;
			
			if( winKillsNumber < 0 )
				winKillsNumber = 0;
			
			player.GetComponent<HunterLevelController>().killsNeeded = winKillsNumber;
		}

		terrainTemplates = new List<GameObject>( );

		// Must run before the copy loop below, because it sets numSectors to the SectorData count
		// that sizes terrainTemplates.
		initSectors();

		Vector3 start = Vector3.zero;
		
		root = new GameObject("root");
		root.transform.position = start;
		
		GameObject template = null;
		if ( createTerrain )
		{
			Transform rTerrain = transform.FindChild("Terrain");
			if( rTerrain == null )
			{
				DebugConsole.LogError( "Missing Terrain object" );
				// Returning here leaves terrainTemplates empty, so Update, which indexes it, is
				// turned off.
				enabled = false;
				return;
			}

			rTerrain.position = start;
			// Moves the mesh half a sector into x and z, so the parent's origin marks the sector's
			// corner.
			rTerrain.GetComponentInChildren<Renderer>().transform.position = new Vector3( 50f, 0f, 50f );
			rTerrain.GetComponentInChildren<Renderer>().transform.localScale = new Vector3( 10f, 1f, 10f );

			template = rTerrain.gameObject;
		}
		else
		{
			// Without terrain, an empty object becomes the parent for each sector's content.
			Transform rTerrain = transform.FindChild("Terrain");
			if( rTerrain != null )
				Destroy( rTerrain.gameObject );

			template = new GameObject( "dummyTerrain" );
			template.transform.position = start;
		}

		terrainTemplates.Add(template);
		template.transform.parent = root.transform;
		
		// The template is sector 0 at z 0. Clones follow at z 100, 200 and so on, up to
		// (numSectors-1)*100, each one carrying the template's children.
		for (int i = 1; i < numSectors; i++)
		{
			start.z += sectorSizeZ;
			GameObject copy = GameObject.Instantiate(template, start, Quaternion.identity) as GameObject;
			copy.name = "Terrain_" + i;
			
			terrainTemplates.Add(copy);
			copy.transform.parent = root.transform;
		}

		// apply textures
		if( terrainTextures.Count > 0 )//assigning texture from inspector list of variants
		{
			// Reached only with a nonempty texture list, so per-sector materials and textures are
			// also skipped when the list is empty.
			Renderer rend = template.GetComponentInChildren<Renderer>();
			if( rend != null )
			{
				Material templateMat = rend.material;
				// Each sector uses its own material if one is set, otherwise a new copy of the
				// template material. Its own texture goes on if set. A random list texture is
				// picked only when the sector sets neither.
				for( int i = 0; i < terrainTemplates.Count; ++i )
				{
					Material terrMat;
					if( sectors[i].grassSystem.terrainMaterial != null )
						terrMat = sectors[i].grassSystem.terrainMaterial;
					else
						terrMat = new Material( templateMat );
					terrMat.name = "terrainMat_" + i;

					if( sectors[i].grassSystem.terrainTexture != null )//assign the current texture
						terrMat.mainTexture = sectors[i].grassSystem.terrainTexture;

					if( sectors[i].grassSystem.terrainTexture == null && sectors[i].grassSystem.terrainMaterial == null )//no sector specification. just pick a random texture.
					{
						// The integer Random.Range excludes the upper bound, so idx falls in
						// 0..Count-1.
						int idx = Random.Range( 0, terrainTextures.Count );
						terrMat.mainTexture = terrainTextures[idx];
					}
					
					GameObject currTerrain = terrainTemplates[i];
					rend = currTerrain.GetComponentInChildren<Renderer>();
					if( rend != null )
					{
						rend.material = terrMat;
					}
				}
			}
		}
		
		if ( createTrees )
		{
			for( int i = 0; i < terrainTemplates.Count; ++i )
			{
				if( sectors[i].specialGround != null ) //some scenes will set a special ground mesh to be instantiated.
				{
					// The ground instance and one transform at (50,0,50) go to
					// SectorData.BuildWorldMap. The material-to-chunk map it fills is then handed
					// to SectorData.BuildWorld for this sector.
					GameObject spGround = GameObject.Instantiate( sectors[i].specialGround ) as GameObject;
					var userData = new Dictionary< Material, List<SectorData.ChunkDefinition> >();
					SectorData.BuildWorldMap( userData,
					                         spGround,
					                         new Matrix4x4[]{ Matrix4x4.TRS( new Vector3( 50f, 0f, 50f ), Quaternion.identity, Vector3.one ) } );
					SectorData.BuildWorld( terrainTemplates[i], userData );
					
					//remove the renderers; a dummy terrain has none
					Transform plane = terrainTemplates[i].transform.FindChild( "Plane" );
					if( plane != null )
						Destroy( plane.gameObject );

					spGround.transform.parent = terrainTemplates[i].transform;
					spGround.transform.localPosition = new Vector3( 50f, 0f, 50f);
					// Removes the instance's mesh renderers and filters, except on objects marked
					// IgnoreMerging, and leaves its other components in place.
					MeshRenderer[] rends = spGround.GetComponentsInChildren<MeshRenderer>();
					MeshFilter[] filts = spGround.GetComponentsInChildren<MeshFilter>();
					foreach( var rend in rends )
					{
						if( rend.GetComponent<IgnoreMerging>() )
							continue;
						rend.enabled = false;
						Destroy( rend );
					}

					foreach( var filt in filts )
					{
						if( filt.GetComponent<IgnoreMerging>() )
							continue;
						filt.mesh = null;
						Destroy( filt );
					}
				}

				// Each sector gets its own seed, randomSeed+i. The obstacle bounds it returns are
				// passed to AddEnemies.
				List<Bounds> obstacles = sectors[i].Populate( terrainTemplates[i], TerrainManager.sectorSizeX, TerrainManager.sectorSizeZ, randomSeed+i );
				
				// Survival mode adds no sector enemies or helicopters.
				if( gameMode != GameMode.Survival )
				{
					enemies.AddRange( sectors[i].AddEnemies( terrainTemplates[i], obstacles, gameMode ) );
					sectors[i].AddHelicopters( terrainTemplates[i], gameMode );
				}
			}
		}
		
		terrainSizeZ = sectorSizeZ * numSectors;
		curCenterPosX = 0f;
		curSector = 0;
		
		// Shifts every sector 50 units left so the strip is centred on x 0, matching
		// curCenterPosX.
		foreach (GameObject go in terrainTemplates)
			go.transform.Translate(-50f, 0f, 0f );

		if (enableLoopMode)
		{
			// Slot 0 is template 0. Slot 1 is template 1, or the copy of sector 0 when sector 0 is
			// the looping one.
			visibleSectors = new SectorInstance[2];
			visibleSectors[0].idx = 0;
			visibleSectors[0].isCopy = false;
			
			if (loopingSector == 0)
			{
				visibleSectors[1].idx = 0;
				visibleSectors[1].isCopy = true;
			}
			else
			{
				visibleSectors[1].idx = 1;
				visibleSectors[1].isCopy = false;
			}

			terrainCopies = new List<GameObject>(terrainTemplates.Count);
			for (int i = 0; i < terrainTemplates.Count; i++)
			{
				// Each copy starts one sector further in z; UpdateLoopSectors then repositions and
				// hides them.
				GameObject copy = GameObject.Instantiate(terrainTemplates[i]) as GameObject;
				copy.name = "Terrain_Copy_" + i;
				
				Vector3 pos = terrainTemplates[i].transform.position;
				pos.z += sectorSizeZ;
				copy.transform.position = pos;
				copy.transform.parent = root.transform;
				
				terrainCopies.Add(copy);
			}
			UpdateLoopSectors();
		}
	}

	/// <summary>
	/// Puts Mobile/Diffuse back on each recorded material that still exists, then empties the list.
	/// </summary>
	private void ClearAllWrath()
	{
		foreach( var mat in enemiesWrathMaterials )
		{
			if( mat != null )
			{
				mat.shader = Shader.Find( "Mobile/Diffuse" );
			}
		}
		enemiesWrathMaterials.Clear();
	}

	/// <summary>
	/// Boosts the player for wrathTime with full health, extra weapon damage, the vp_DamageHandler
	/// wrath flag, a slower time scale, faster movement, an enemy silhouette shader and muted
	/// music. The prior values are kept in locals and static fields, and one vp_Timer callback
	/// restores them.
	/// </summary>
	public void StartWrath()
	{
		Singleton<GameCenterRambo>.Instance.SendAchievement("wrath_mode");

		// player
		var playerEventHandler = Object.FindObjectOfType<vp_FPPlayerEventHandler>();
		
		// player health set to 100
		playerEventHandler.Health.Set( 100f );
		
		// enable wrath indicator;
		ManagerMenu menu = Object.FindObjectOfType<ManagerMenu>();
		ManagerMenu.MenuManagerItem rageButton = menu.GetItemById( Menu.ItemId.BUTTON_RAGE );
		if( rageButton != null )
		{
			rageButton.isVisibleInactive = true;
		}

		// weapon damage bonus
		foreach( var weapon in playerEventHandler.GetComponentsInChildren<vp_Shooter>(true) )
		{
			// Passing true includes inactive weapons, so unequipped ones also get the bonus and
			// later lose it.
			weapon.ProjectileDamage += GameSettings.instance.wrathWeaponExtraDamage;
		}
		
		// -damage from enemies
		vp_DamageHandler.wrath = true;
		
		// set time scale for everything else by 0.9f;
		vp_TimeUtility.TimeScale = WRATH_TIME_SCALE;
		// The delay before the revert: wrath time scaled by 0.9, e.g. 10 s gives 9.
		float revertDelay = GameSettings.instance.wrathTime * WRATH_TIME_SCALE; // compensate time scale
		
		// player speed +100%
		oldAdvanceSpeed = FPInputMobile.advanceSpeed;
		FPInputMobile.advanceSpeed = 2f;
		
		// player straifing +50%
		oldStrafeFactor = GameSettings.instance.strafeSpeedFactor;
		GameSettings.instance.strafeSpeedFactor = 1.5f;
		
		// enemy material current shader -> RimLightSilhouette + settings from ManagerMenu+
		Material wrathMaterial = menu.wrathMaterial;
		// Only consecutive enemies sharing a material are skipped. Changing a shared material
		// affects every renderer that uses it.
		Material enemyMaterial = null;
		enemiesWrathMaterials.Clear();
		foreach( GameObject enemy in enemies )
		{
			if( enemy != null && enemy.activeInHierarchy )
			{
				if( enemy.GetComponentInChildren<SkinnedMeshRenderer>().renderer.sharedMaterial != enemyMaterial )
				{
					enemyMaterial = enemy.GetComponentInChildren<SkinnedMeshRenderer>().renderer.sharedMaterial;
					enemiesWrathMaterials.Add( enemyMaterial );
					enemyMaterial.shader = Shader.Find("Custom/RimLightSilhouette");
					enemyMaterial.SetColor( "_RimColor", wrathMaterial.GetColor("_RimColor" ) );
					enemyMaterial.SetFloat( "_RimPower", wrathMaterial.GetFloat("_RimPower" ) );
					enemyMaterial.SetColor( "_SilhouetteColor", wrathMaterial.GetColor("_SilhouetteColor" ) );
					enemyMaterial.SetFloat( "_SilhouettePower", wrathMaterial.GetFloat("_SilhouettePower" ) );
				}
			}
		}

		StopMusicOnEvent music = Object.FindObjectOfType<StopMusicOnEvent>();
		// Keeps 1.0 as the fallback when no StopMusicOnEvent exists; it is restored only when
		// music was found.
		float oldVolume = 1.0f;
		if( music != null )
		{
			oldVolume = music.gameObject.GetComponent<AudioSource>().volume;
			music.gameObject.GetComponent<AudioSource>().volume = 0f;
		}
		
		// Fires after wrathTime*0.9 seconds. The callback undoes each change above using the
		// captured locals and the static fields.
		vp_Timer.In( revertDelay, delegate()
		            {
			// revert weapon damage bonus
			foreach( var weapon in playerEventHandler.GetComponentsInChildren<vp_Shooter>(true) )
			{
				weapon.ProjectileDamage -= GameSettings.instance.wrathWeaponExtraDamage;
			}
			
			// -damage from enemies
			vp_DamageHandler.wrath = false;
			
			// hide enable wrath indicator;
			if( rageButton != null )
			{
				rageButton.isVisibleInactive = false;
			}
			
			// set time scale
			vp_TimeUtility.TimeScale = 1.0f;
			
			// revert player speed
			FPInputMobile.advanceSpeed = oldAdvanceSpeed;

			// revert player straifing
			GameSettings.instance.strafeSpeedFactor = oldStrafeFactor;
			
			// enemy material current shader -> Diffuse.
			ClearAllWrath();
			
			if( music != null )
				music.gameObject.GetComponent<AudioSource>().volume = oldVolume;
		} );
	}
	
	/// <summary>
	/// Hold the pre-wrath values between StartWrath and its timer callback.
	/// </summary>
	private static float oldAdvanceSpeed = 1f; // set in StartWrath
	private static float oldStrafeFactor = 0.9f; // set in StartWrath

	/// <summary>
	/// Orders sectors by the integer after the first underscore, so Sector_2 comes before
	/// Sector_10. With no underscore, IndexOf gives -1 and the whole name is parsed. An unparsable
	/// name logs an error and counts as 0.
	/// </summary>
	private static int SectorNameComparer( SectorData a_sect, SectorData b_sect )
	{
		string aName = a_sect.name.Substring( a_sect.name.IndexOf( '_' ) + 1 );
		int aVal = 0;
		if( !int.TryParse( aName, out aVal ) )
		{
			Debug.LogError( "malformed sector name " + a_sect.name );
		}

		string bName = b_sect.name.Substring( b_sect.name.IndexOf( '_' ) + 1 );
		int bVal = 0;
		if( !int.TryParse( bName, out bVal ) )
		{
			Debug.LogError( "malformed sector name " + b_sect.name );
		}

		return aVal - bVal;
	}

	public void initSectors()
	{
		sectors = new List<SectorData>( GetComponentsInChildren<SectorData>() );

		sectors.Sort( SectorNameComparer );

		numSectors = sectors.Count;
	}

	/// <summary>
	/// Uses the main camera's z, or 0 when there is no main camera.
	/// </summary>
	public float GetCurZPos()
	{
		Transform mainTransform = null;
		if( Camera.main != null )
			mainTransform = Camera.main.transform;
		if( mainTransform != null )
			return mainTransform.position.z;
		return 0.0f;
	}

	/// <summary>
	/// In non-loop mode idx is ignored and the current template is returned.
	/// </summary>
	GameObject GetVisibleSector(int idx = 0) {
		if (enableLoopMode) {
			SectorInstance s = visibleSectors[idx];

			if (s.isCopy)
				return terrainCopies[s.idx];
			else
				return terrainTemplates[s.idx];
		}
		else {
			return terrainTemplates[curSector];
		}
	}

	/// <summary>
	/// Places slot 1 directly after slot 0, hides every template and copy, then shows just the two
	/// slots. Does nothing before copies exist.
	/// </summary>
	void UpdateLoopSectors() {
		if (terrainCopies == null)
			return;
			
		Vector3 zpos = GetVisibleSector(0).transform.position;
		zpos.z += sectorSizeZ;
		GetVisibleSector(1).transform.position = zpos;

		for (int i = 0; i < terrainTemplates.Count; i++) {
			terrainTemplates[i].SetActive(false);
			terrainCopies[i].SetActive(false);
		}

		GetVisibleSector(0).SetActive(true);
		GetVisibleSector(1).SetActive(true);
	}

	// Update is called once per frame
	void Update()
	{
		// Does nothing until both the player and a main camera exist.
		Transform playerTransform = player ? player.transform : null;
		if( !playerTransform || !Camera.main )
			return;

		// ---------------------------------------------------------
		// hide unused sectors
		// ---------------------------------------------------------
		if (playerTransform.position.x > curCenterPosX + 50f) {
			// terrain
			foreach (GameObject loopSect in terrainTemplates) {
				// Moving more than half a sector off centre shifts every sector and copy by one
				// sector width. For example, with the centre at 0 and the player at x 51,
				// everything moves +100 and the centre becomes 100. Only one step happens per
				// frame.
				loopSect.transform.position += new Vector3(sectorSizeX, 0f, 0f);
			}

			// copies
			if (terrainCopies != null) {
				foreach (GameObject copy in terrainCopies) {
					copy.transform.position += new Vector3(sectorSizeX, 0f, 0f);
				}
			}

			curCenterPosX += sectorSizeX;
		}
		else if (playerTransform.position.x < curCenterPosX - 50f) {
			// terrain
			foreach (GameObject loopSect in terrainTemplates) {
				loopSect.transform.position -= new Vector3(sectorSizeX, 0f, 0f);
			}
			
			// copies
			if (terrainCopies != null) {
				foreach (GameObject copy in terrainCopies) {
					copy.transform.position -= new Vector3(sectorSizeX, 0f, 0f);
				}
			}
			
			curCenterPosX -= sectorSizeX;
		}

		// ---------------------------------------------------------
		if (phantom) {
			// The phantom camera's start x flips sign with the player's side. Its far plane grows
			// from just beyond the main near plane at the centre to the main far plane. lerpval =
			// 2*|dx|/100, so dx 25 gives 0.5 and dx 50 or more gives the full range, since Lerp
			// clamps.
			bool lookingRight = playerTransform.position.x > curCenterPosX;

			float bias = 2f;
			float lerpval = bias * Mathf.Abs(playerTransform.position.x - curCenterPosX) / sectorSizeX;

			phantom.startPosition.x = (lookingRight ? -1 : 1) * Mathf.Abs(phantom.startPosition.x);
			phantom.camera.farClipPlane = Mathf.Lerp( Camera.main.nearClipPlane + 0.1f, Camera.main.farClipPlane, lerpval );
		}

		// ---------------------------------------------------------
		if (enableLoopMode && terrainCopies != null) {

			// Once the player passes the end of slot 0, slot 1 moves up. After the looping sector,
			// the next slot alternates between its template and its copy, so that sector repeats.
			// Otherwise the index advances and wraps. For example, loopingSector 2 gives 0, 1, 2,
			// copy 2, 2, copy 2 and so on.
			if (playerTransform.position.z > GetVisibleSector(0).transform.position.z + sectorSizeZ) {
				visibleSectors[0] = visibleSectors[1];

				if (visibleSectors[0].idx == loopingSector) {
					visibleSectors[1].idx = visibleSectors[0].idx;
					visibleSectors[1].isCopy = !visibleSectors[0].isCopy;
				}
				else {
					visibleSectors[1].idx = visibleSectors[0].idx + 1;
					if (visibleSectors[1].idx >= numSectors)
						visibleSectors[1].idx = 0;
					visibleSectors[1].isCopy = false;
				}

				UpdateLoopSectors();
			}
		}
		else {
			// Once the rear sector is fully passed, it jumps ahead by the whole strip, e.g. with
			// 10 sectors from z 0 to 1000. curSector then wraps to the new rearmost sector.
			if (playerTransform.position.z > terrainTemplates[curSector].transform.position.z + sectorSizeZ) {
				Vector3 pos = terrainTemplates[curSector].transform.position;
				pos.z += sectorSizeZ * numSectors;
				terrainTemplates[curSector].transform.position = pos;
				
				if (++curSector >= numSectors)
					curSector = 0;
			}

			foreach (GameObject go in terrainTemplates) {
				// Hides each sector whose start lies beyond the far plane measured from the
				// player. Loop mode skips this, since UpdateLoopSectors handles visibility there.
				if (playerTransform.position.z + Camera.main.farClipPlane < go.transform.position.z) {
					go.SetActive(false);
				}
				else {
					go.SetActive(true);
				}
			}
		}
	}
}
