// The game's scenes as their scene files would hold them, built from the game's components: "Main
// Menu", "Level_1" and "Results".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Objects that Obj registered for the scene being built. Build clears it before each build, so
	/// it holds only the last built scene's objects.
	/// </summary>
	static readonly List<GameObject> s_scene = new List<GameObject>();

	/// <summary>
	/// Maps each scene name to a builder, so every load of that name runs it anew and makes fresh
	/// objects. The names must match the strings other objects ask for, such as "Level_1" in the
	/// menu's scene list and "Main Menu" in the HUD's LevelToExit and in the results' scene list.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["Main Menu"] = () => Build(MainMenu);
		Engine.scenes["Level_1"] = () => Build(Level);
		Engine.scenes["Results"] = () => Build(Results);
	}

	// ------------------------------------------------------------------ building scenes

	/// <summary>
	/// As a scene loads, every object's values are set before any of them wakes.
	/// </summary>
	static void Build(Action build)
	{
		// Clearing first keeps the previous scene's objects out of the activation loop below.
		s_scene.Clear();
		build();
		// Obj switched every registered object off, so this turns them on only once the whole
		// scene is built. Objects are registered in creation order, so parents go before their
		// children. The options window and the video tab stay off, and everything under them stays
		// inactive in the hierarchy even though the children's own flags are set. The loop runs
		// over a copy, so a change to the list during activation cannot break it.
		foreach (GameObject go in s_scene.ToList()) { go.SetActive(go.name != "OptionsWindow" && go.name != "VideoTab"); }
	}

	/// <summary>
	/// Makes an empty game object, parents it, places it relative to that parent and adds the
	/// components in the given order. Outside asset mode it is switched off first and registered,
	/// so every component added here and every field the builder sets afterwards is in place before
	/// Build turns it on. In asset mode it is neither switched off nor registered, and Build never
	/// touches it.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] components)
	{
		var go = new GameObject(name);
		if (!Engine.assetMode)
		{
			go.SetActive(false);
			s_scene.Add(go);
		}
		// The parent is set before the position, so the position is local to the parent; a null
		// parent leaves the object at the root.
		go.transform.parent = parent;
		go.transform.localPosition = position;
		foreach (Type t in components) { go.AddComponent(t); }
		return go;
	}

	static Texture2D Tex(string name, int width, int height) { return new Texture2D(width, height) { name = name }; }

	static Material Mat(string name, string shader = "Diffuse") { return new Material(Shader.Find(shader)) { name = name }; }

	/// <summary>
	/// Builds a cube primitive without going through Obj, so the cube is never registered in
	/// s_scene and never switched off or on by Build. A null material leaves the primitive's own
	/// material in place.
	/// </summary>
	static GameObject Cube(string name, Transform parent, Vector3 position, Vector3 scale, Material material)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		go.transform.parent = parent;
		go.transform.localPosition = position;
		go.transform.localScale = scale;
		if (material) { go.GetComponent<MeshRenderer>().sharedMaterial = material; }
		return go;
	}

	/// <summary>
	/// Takes a rectangle measured down from the page's top edge and turns it into the sprite's
	/// rect, which counts y up from the bottom. For example, on a 768-high page, y 40 with height
	/// 60 gives 768 - 40 - 60 = 668. The pivot is always the zero corner.
	/// </summary>
	static Sprite Spr(Texture2D page, float x, float y, float width, float height)
	{
		return Sprite.Create(page, new Rect(x, page.height - y - height, width, height), Vector2.zero);
	}

	// ------------------------------------------------------------------ Main Menu

	static void MainMenu()
	{
		// One skin, shared by the loading plane and by every window made below.
		var skin = new GUISkin { name = "MenuSkin" };
		GameObject plane = Obj("LoadingPlane", null, Vector3.zero, typeof(uxLoadingPlane), typeof(uxBool));
		var loading = plane.GetComponent<uxLoadingPlane>();
		loading.m_skin = skin;
		loading.m_loadingImage = Tex("loading_screen", 1024, 768);
		loading.m_playedOnce = plane.GetComponent<uxBool>();
		loading.m_transitions = new[] { new uxLoadingPlane.LevelTransition { m_source = "Level_1", m_destination = "Main Menu", m_replacement = "Results" } };

		Obj("AudioManager", null, Vector3.zero, typeof(AudioManager)).GetComponent<AudioManager>().clips = new[] { new AudioClip("click", 0.2f), new AudioClip("whoosh", 0.4f) };
		Obj("SceneList", null, Vector3.zero, typeof(uxSceneList)).GetComponent<uxSceneList>().scenesToLoad = new[] { "Level_1" };

		Texture2D page = Tex("menu_background", 1024, 768);
		uxWindow main = Window("MainWindow", null, page, skin);
		uxWindow options = Window("OptionsWindow", null, Tex("options_background", 1024, 768), skin);
		options.audioClip = 1;
		options.m_depth = 50;

		// Every control is another component on the window's own game object, placed by a sprite
		// cut from the window's background page.
		Control<uxLabel>(main, Spr(page, 312, 40, 400, 60)).m_label = "menu_title";
		var open = Control<uxButton>(main, Spr(page, 412, 200, 200, 60));
		open.m_label = "options";
		// The open button, the hollow and image buttons, the quick-type button and the back button
		// below all pass the same options window as their only callback.
		open.m_callbacks = new uxCallback[] { options };
		Control<uxHollowButton>(main, Spr(page, 40, 600, 120, 120)).m_callbacks = new uxCallback[] { options };
		var image = Control<uxImageButton>(main, Spr(page, 864, 600, 120, 120));
		image.m_image = Tex("logo", 100, 100);
		image.m_callbacks = new uxCallback[] { options };
		var quick = Control<uxQuickTypeButton>(main, Spr(page, 412, 280, 200, 60));
		quick.m_label = "menu_knife";
		quick.m_callbacks = new uxCallback[] { options };
		var text = Control<uxTextArea>(main, Spr(page, 312, 380, 400, 60));
		text.m_text = "The island was quiet until the first helicopter came in low over the palms. By nightfall the village was theirs, "
			+ "the radio was dead and the only way out was through the jungle, one sector at a time. Pick up what the dead leave behind, "
			+ "keep your knife close, and when the rage comes, let it.";
		text.m_advanced = new uxTextArea.Advanced { m_autoScrollDelay = 1, m_autoScrollSpeed = 10 };
		var layout = Control<uxLayout>(main, Spr(page, 312, 500, 400, 60));
		layout.m_horizontal = true;
		// The two layout buttons get no sprite. They are listed in the layout's controls but, like
		// every other control, sit on the main window's object.
		var first = Control<uxButton>(main, null);
		first.m_label = "layout_a";
		var second = Control<uxButton>(main, null);
		second.m_label = "layout_b";
		layout.m_controls = new uxControl[] { first, second };

		// Reads back the texture that Window stored for the options window, so the options
		// controls are cut from the options page rather than the menu page.
		Texture2D optionsPage = options.m_background as Texture2D;
		// The value holders for music, controls and volume are children of the options window,
		// which Build leaves off, so they stay inactive in the hierarchy until that window is
		// turned on.
		var music = Obj("Music", options.transform, Vector3.zero, typeof(uxBool)).GetComponent<uxBool>();
		var check = Control<uxCheckBox>(options, Spr(optionsPage, 312, 100, 400, 50));
		check.m_label = "music";
		check.m_value = music;
		check.m_showOnOff = true;
		var controls = Obj("Controls", options.transform, Vector3.zero, typeof(uxEnum)).GetComponent<uxEnum>();
		// The radio loop below indexes this array with i equal to 0 and 1, so the array must keep
		// at least two entries.
		controls.m_options = new uxString[] { "TILT", "LEFT_SLIDE" };
		for (int i = 0; i < 2; i++)
		{
			// Both radio buttons share one row, at x 312 and then 512, each 200 wide. Both point
			// at the same uxEnum.
			var radio = Control<uxRadioButton>(options, Spr(optionsPage, 312 + 200 * i, 170, 200, 50));
			radio.m_label = controls.m_options[i];
			radio.m_value = controls;
		}
		var slider = Control<uxSlider>(options, Spr(optionsPage, 312, 240, 400, 80));
		slider.m_label = "volume";
		slider.m_value = Obj("Volume", options.transform, Vector3.zero, typeof(uxFloat)).GetComponent<uxFloat>();
		for (int i = 0; i < 2; i++)
		{
			// Tab 0 targets AudioTab and tab 1 targets VideoTab. Both are windows under the
			// options window, and Build leaves only VideoTab switched off.
			var tab = Control<uxTabButton>(options, Spr(optionsPage, 312 + 200 * i, 340, 200, 50));
			tab.m_label = i == 0 ? "tab_audio" : "tab_video";
			tab.m_target = Window(i == 0 ? "AudioTab" : "VideoTab", options.transform, Tex("tab_background", 1024, 768), skin);
			// Each tab window gets one label, at the same spot, reading the tab's own label text.
			// The label is cut from the options page, not from the tab's own background.
			Control<uxLabel>(tab.m_target, Spr(optionsPage, 312, 420, 400, 50)).m_label = tab.m_label;
		}
		var close = Control<uxButton>(options, Spr(optionsPage, 412, 650, 200, 60));
		close.m_label = "back";
		close.m_callbacks = new uxCallback[] { options };
	}

	/// <summary>
	/// Windows are made through Obj, so they follow the same inactive-until-Build rule. Every
	/// window here fits the screen by height.
	/// </summary>
	static uxWindow Window(string name, Transform parent, Texture2D background, GUISkin skin)
	{
		var window = Obj(name, parent, Vector3.zero, typeof(uxWindow)).GetComponent<uxWindow>();
		window.m_background = background;
		window.m_fitScreen = uxWindow.FitScreen.Height;
		window.m_skin = skin;
		return window;
	}

	/// <summary>
	/// Adds the control to the window's own object rather than to a child, so one object can carry
	/// several controls of the same type. A null sprite is stored as it is.
	/// </summary>
	static T Control<T>(uxWindow window, Sprite position) where T : uxControl
	{
		T control = window.gameObject.AddComponent<T>();
		control.m_position = position;
		return control;
	}

	// ------------------------------------------------------------------ Level_1

	static void Level()
	{
		var settings = Obj("GameSettings", null, Vector3.zero, typeof(GameSettings)).GetComponent<GameSettings>();
		settings.gameDifficulty = GameSettings.GameDifficulty.Easy;
		settings.Difficulties = new[]
		{
			new GameSettings.Difficulty { EnemiesToKill = -20, medikitsAmount = 50, SurvivalEnemiesNumber = 1, enemyHealth = -10, enemyDamage = -5, enemyPrecision = -5, enemyRotationDamping = -1 },
			new GameSettings.Difficulty { EnemiesToKill = 50, medikitsAmount = -50, SurvivalEnemiesNumber = 3, enemyHealth = 20, enemyDamage = 10, enemyPrecision = 5, enemyRotationDamping = 2 }
		};
		// Each weapon is a clip capacity and a maximum number of clips; for example, Weapon(30, 4)
		// holds 30 per clip and at most 4 clips.
		settings.Weapons = new[] { Weapon(12, 3), Weapon(30, 4), Weapon(8, 5), Weapon(1, 10) };

		// The player is built before the terrain manager and the HUD, so it is registered, and
		// later activated, ahead of them.
		Player();

		var manager = Obj("TerrainManager", null, Vector3.zero, typeof(TerrainManager)).GetComponent<TerrainManager>();
		manager.randomSeed = 42;
		manager.gameMode = TerrainManager.GameMode.Hunting;
		manager.winKillsNumber = 10;
		manager.OverrideEnemyParams = true;
		manager.terrainTextures.Add(Tex("ground_sand", 256, 256));
		GameObject terrain = Obj("Terrain", manager.transform, Vector3.zero);
		// The 10 by 10 ground mesh is matched by a box collider 10 wide, 10 deep and 0.1 thick.
		GameObject ground = Obj("Plane", terrain.transform, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
		ground.GetComponent<MeshFilter>().sharedMesh = GroundMesh();
		ground.GetComponent<MeshRenderer>().sharedMaterial = Mat("ground");
		ground.GetComponent<BoxCollider>().size = new Vector3(10, 0.1f, 10);
		Obj("Spawn", terrain.transform, new Vector3(30, 5, 70), typeof(SpawnPoint));

		// Everything made until assetMode is cleared again is a template: Obj neither switches it
		// off nor registers it, so Build never activates it. The sectors below refer to these
		// objects.
		Engine.assetMode = true;
		GameObject house = Obj("House", null, Vector3.zero);
		Cube("Walls", house.transform, new Vector3(0, 2, 0), new Vector3(8, 4, 8), Mat("brick")).layer = Layers.NAVMESH;
		// The footprint is 10 by 10, wider than the 8 by 8 walls, and its renderer is off, so it
		// is never drawn.
		Cube("Footprint", house.transform, Vector3.zero, new Vector3(10, 1, 10), null).GetComponent<MeshRenderer>().enabled = false;
		Obj("Door", house.transform, new Vector3(0, 0, 5), typeof(LootObject));
		Obj("Lamp", house.transform, new Vector3(3, 4, 3), typeof(SphereCollider));
		GameObject medikit = Obj("Medikit", null, Vector3.zero, typeof(vp_HealthPickup));
		Cube("Box", medikit.transform, Vector3.zero, Vector3.one * 0.5f, Mat("medikit"));
		GameObject crate = Obj("WeaponCrate", null, Vector3.zero, typeof(PickupWeapon));
		Cube("Box", crate.transform, Vector3.zero, Vector3.one, Mat("crate"));
		GameObject tree = Obj("Palm", null, Vector3.zero, typeof(IgnoreMerging));
		Cube("Trunk", tree.transform, new Vector3(0, 3, 0), new Vector3(0.5f, 6, 0.5f), Mat("bark"));
		GameObject grass = Cube("Grass", null, Vector3.zero, new Vector3(100, 0.5f, 1), Mat("grass"));
		GameObject bridge = Cube("Bridge", null, Vector3.zero, new Vector3(10, 1, 100), Mat("planks"));
		GameObject enemies = Obj("Enemies", null, Vector3.zero);
		Material uniform = Mat("uniform", "Legacy/Skinned");
		foreach (string kind in new[] { "Soldier", "Sniper" })
		{
			// Soldier is made first and Sniper second. The sectors take them back by child index 0
			// and 1, so this order must be kept.
			GameObject enemy = Obj(kind, enemies.transform, Vector3.zero, typeof(EnemyController));
			var skin = Obj("Body", enemy.transform, Vector3.zero, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
			// Each enemy body reuses the bridge cube's mesh and the one shared uniform material.
			skin.sharedMesh = Mesh(bridge);
			skin.sharedMaterial = uniform;
		}
		GameObject helicopter = Obj("Helicopter", null, Vector3.zero, typeof(Helicopter_Controller_Hunting));
		// This must be cleared before the sectors and the rest are made. Otherwise they too would
		// stay out of s_scene and Build would never activate them.
		Engine.assetMode = false;

		for (int i = 1; i <= 2; i++)
		{
			// Two sectors, Sector_1 and Sector_2, sit under the terrain manager and refer to the
			// same templates.
			var sector = Obj("Sector_" + i, manager.transform, Vector3.zero, typeof(SectorData)).GetComponent<SectorData>();
			sector.objectList.objects = new List<SectorData.ObjectData>
			{
				new SectorData.ObjectData { obj = house, number = 3, canRotate = true, rotationStep = 90, scaleDiversity = 1.2f },
				new SectorData.ObjectData { obj = medikit, number = 2, indoorSpawnProbability = 0.5f },
				new SectorData.ObjectData { obj = crate, number = 1, indoorSpawnProbability = 1f },
				new SectorData.ObjectData { obj = tree, number = 4, canRotate = true, scaleDiversity = 2f }
			};
			sector.grassSystem.obj = grass;
			sector.grassSystem.density = 10;
			sector.grassSystem.maxHeigthFactor = 2f;
			sector.enemySystem.prefabSet = enemies;
			// Only Sector_1 turns the enemy override on.
			sector.enemySystem.Overide = i == 1;
			sector.enemySystem.enemyTypes = new List<SectorData.EnemyType>
			{
				new SectorData.EnemyType { obj = enemies.transform.GetChild(0).gameObject, number = 3, minDist = 15 },
				new SectorData.EnemyType { obj = enemies.transform.GetChild(1).gameObject, number = 1, Override = true, health = 50, indoorSpawnProbability = 1f }
			};
			sector.helicopterSystem.helicopters = new List<SectorData.Helicopter> { new SectorData.Helicopter { obj = helicopter, mode = Helicopter_Controller_Hunting.Mode.Attack } };
			// Only Sector_2 gets the bridge as special ground and a rock texture for its grass.
			if (i == 2)
			{
				sector.specialGround = bridge;
				sector.grassSystem.terrainTexture = Tex("ground_rock", 256, 256);
			}
		}

		Hud();

		GameObject music = Obj("Music", null, Vector3.zero, typeof(AudioSource), typeof(StopMusicOnEvent), typeof(AudioController));
		// The music is set to loop and started here, during the build, while its object is still
		// switched off.
		music.audio.clip = new AudioClip("level_music", 120);
		music.audio.loop = true;
		music.audio.Play();

		GameObject fader = Obj("Fader", null, Vector3.zero, typeof(GUITexture), typeof(SceneFadeInOut));
		fader.tag = "Fader";
		fader.GetComponent<GUITexture>().color = Color.black;
		// The intro camera sits at its unit's origin, so it starts at the unit's place, (0, 3,
		// -20).
		GameObject unit = Obj("IntroCameraUnit", null, new Vector3(0, 3, -20));
		var intro = Obj("IntroCamera", unit.transform, Vector3.zero, typeof(Camera), typeof(TPS_Camera_Controller)).GetComponent<TPS_Camera_Controller>();
		intro.speed = 10f;
		intro.followDamping = 2f;

		GameObject water = Obj("Water", null, new Vector3(0, 0, 40), typeof(BoxCollider), typeof(WaterVolume));
		water.GetComponent<BoxCollider>().isTrigger = true;
		// A trigger box 10 wide, 4 high and 10 deep, centred at z 40.
		water.GetComponent<BoxCollider>().size = new Vector3(10, 4, 10);
		var volume = water.GetComponent<WaterVolume>();
		volume.intoWater = new AudioClip("splash", 0.5f);
		volume.outofWater = new AudioClip("drip", 0.3f);
		volume.loopWater = new[] { new AudioClip("swim_a", 1f), new AudioClip("swim_b", 1.5f) };
		GameObject ammo = Obj("AmmoPickup", null, new Vector3(0, 0, 20), typeof(BoxCollider), typeof(AudioSource), typeof(PickupAmmo));
		ammo.GetComponent<BoxCollider>().isTrigger = true;
		ammo.GetComponent<PickupAmmo>().PickupSound = new AudioClip("ammo", 0.4f);
		Obj("VFX_CollectedAmmo", null, Vector3.zero, typeof(ParticleSystem));
		var bar = Obj("TapBar", null, Vector3.zero, typeof(TapProgressBar)).GetComponent<TapProgressBar>();
		bar.emptyTex = Tex("bar_empty", 60, 20);
		bar.fullTex = Tex("bar_full", 60, 20);
		GameObject sign = Obj("Sign", null, new Vector3(3, 1, 10), typeof(MeshFilter), typeof(MeshRenderer), typeof(SwitchTexture));
		// The sign reuses the bridge cube's mesh, as the enemy bodies do.
		sign.GetComponent<MeshFilter>().sharedMesh = Mesh(bridge);
		sign.GetComponent<MeshRenderer>().sharedMaterial = Mat("sign");
		var swap = sign.GetComponent<SwitchTexture>();
		swap.texture1 = Tex("sign_on", 64, 64);
		swap.texture2 = Tex("sign_off", 64, 64);
	}

	static GameSettings.Weapon Weapon(int capacity, int clips) { return new GameSettings.Weapon { ClipCapacity = capacity, ClipMaxNumber = clips }; }

	/// <summary>
	/// Reads the mesh from a cube's MeshFilter. Callers assign the same Mesh object to other
	/// renderers instead of building a new one.
	/// </summary>
	static Mesh Mesh(GameObject cube) { return cube.GetComponent<MeshFilter>().sharedMesh; }

	/// <summary>
	/// The 10x10 plane that TerrainManager scales to a sector.
	/// </summary>
	static Mesh GroundMesh()
	{
		// The four corners run from -5 to 5 on x and z at height 0, and all normals point up.
		var mesh = new Mesh { name = "Plane" };
		mesh.vertices = new[] { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(-5, 0, 5), new Vector3(5, 0, 5) };
		mesh.normals = Enumerable.Repeat(Vector3.up, 4).ToArray();
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		mesh.tangents = Enumerable.Repeat(new Vector4(1, 0, 0, -1), 4).ToArray();
		// The triangles 0, 2, 1 and 1, 2, 3 split the square along the diagonal from (5, 0, -5) to
		// (-5, 0, 5). Seen from above, both wind clockwise, which is Unity's front-face order, so
		// they face the upward normals.
		mesh.triangles = new[] { 0, 2, 1, 1, 2, 3 };
		return mesh;
	}

	static void Player()
	{
		// All of the player's scripts are added in one call, so they are all in place before Build
		// activates the object.
		GameObject player = Obj("Player", null, new Vector3(0, 0, 5), typeof(PlayerInstance), typeof(HunterLevelController), typeof(FPInputMobile),
			typeof(vp_FPPlayerEventHandler), typeof(vp_FPWeaponHandler), typeof(vp_FPInventory), typeof(BoxCollider), typeof(DebugCam));
		player.tag = "Player";
		player.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		player.GetComponent<vp_FPWeaponHandler>().CurrentWeaponIndex = 2;
		var debugCam = player.GetComponent<DebugCam>();
		debugCam.speedX = debugCam.speedZ = 50;
		var inventory = player.GetComponent<vp_FPInventory>();
		// One internal bank for bullets, then one bank per weapon in the order pistol, AK47,
		// Shotgun, bow. That is four banks, the same count as the entries of settings.Weapons.
		inventory.InternalUnitBanks.Add(new vp_UnitBankInstance { UnitType = new vp_ItemType { DisplayName = "bullet" } });
		foreach (string weapon in new[] { "pistol", "AK47", "Shotgun", "bow" })
		{
			inventory.UnitBankInstances.Add(new vp_UnitBankInstance { Type = new vp_ItemType { DisplayName = weapon } });
		}
		// Eye height is 1.7 above the player's origin. The gun below hangs from this camera, so it
		// follows the view.
		GameObject camera = Obj("FPCamera", player.transform, new Vector3(0, 1.7f, 0), typeof(Camera), typeof(FPCamera), typeof(AudioListener));
		camera.tag = "MainCamera";
		camera.GetComponent<Camera>().farClipPlane = 150;
		GameObject gun = Obj("Gun", camera.transform, new Vector3(0.3f, -0.3f, 0.5f), typeof(MeshFilter), typeof(MeshRenderer), typeof(vp_Shooter));
		gun.GetComponent<MeshRenderer>().sharedMaterial = Mat("gun");
		Obj("Phantom", player.transform, new Vector3(3, 2, -5), typeof(Camera), typeof(CopyRotation));
	}

	/// <summary>
	/// Builds one menu entry placed by a point only: the rect's width and height are zero.
	/// textContent is always a fresh GUIContent. By default there is no image, and the entry is a
	/// button.
	/// </summary>
	static ManagerMenu.MenuManagerItem Item(Menu.ItemId id, float x, float y, string label, Texture2D image = null, bool button = true)
	{
		return new ManagerMenu.MenuManagerItem
		{
			buttonId = id, virtualPosition = new Rect(x, y, 0, 0), normalImage = image, isButton = button,
			textLabel = label, textContent = new GUIContent()
		};
	}

	static void Hud()
	{
		GameObject hud = Obj("HUD", null, Vector3.zero, typeof(ManagerMenu), typeof(StrafeDetector), typeof(AudioSource), typeof(uxEnum));
		var menu = hud.GetComponent<ManagerMenu>();
		menu.LevelToExit = "Main Menu";
		menu.controlsVar = hud.GetComponent<uxEnum>();
		menu.menuItem.fontSize = 20;
		menu.menuItemTitle.fontSize = 32;
		menu.wrathMaterial = Mat("wrath", "Custom/RimLightSilhouette");
		menu.wrathMaterial.SetColor("_RimColor", Color.yellow);
		menu.wrathMaterial.SetFloat("_RimPower", 2);
		menu.wrathMaterial.SetColor("_SilhouetteColor", Color.black);
		menu.wrathMaterial.SetFloat("_SilhouettePower", 0.5f);
		menu.soundClick = Obj("ClickSound", hud.transform, Vector3.zero, typeof(AudioSource));
		menu.soundClick.audio.clip = new AudioClip("click", 0.2f);
		menu.soundOnHover = Obj("HoverSound", hud.transform, Vector3.zero, typeof(AudioSource));
		menu.soundOnHover.audio.clip = new AudioClip("hover", 0.1f);
		// The pad is built apart from the list so that its disabled image can be set before the
		// pad goes in last.
		var pad = Item(Menu.ItemId.BUTTON_PAD, 0.15f, 0.8f, null, Tex("pad", 128, 128));
		pad.disabledImage = Tex("pad_knob", 48, 48);
		menu.pages = new List<ManagerMenu.MenuManagerPage>
		{
			new ManagerMenu.MenuManagerPage
			{
				// The HUD page is written out in full and gets no background or fullScreenBg
				// setting, unlike the pages made by Page. Its four input icons all share the point
				// (0.07, 0.2).
				menuPage = Menu.MenuPageId.HUD, buttons = new List<ManagerMenu.MenuManagerItem>
				{
					Item(Menu.ItemId.KILL_COUNTER, 0.5f, 0.05f, null, null, false),
					Item(Menu.ItemId.BUTTON_PAUSE, 0.93f, 0.08f, null, Tex("pause", 64, 64)),
					Item(Menu.ItemId.BUTTON_RAGE, 0.93f, 0.25f, null, Tex("rage", 64, 64)),
					Item(Menu.ItemId.CLOSE_COMBAT_BUTTON, 0.85f, 0.85f, null, Tex("stab", 96, 96)),
					Item(Menu.ItemId.CHANGE_INPUT, 0.07f, 0.08f, null, Tex("change_input", 64, 64)),
					Item(Menu.ItemId.INPUT_ICON_TILT, 0.07f, 0.2f, null, Tex("icon_tilt", 48, 48)),
					Item(Menu.ItemId.INPUT_ICON_LEFT_SLIDE, 0.07f, 0.2f, null, Tex("icon_left_slide", 48, 48)),
					Item(Menu.ItemId.INPUT_ICON_RIGHT_SLIDE, 0.07f, 0.2f, null, Tex("icon_right_slide", 48, 48)),
					Item(Menu.ItemId.INPUT_ICON_LEFT_PAD, 0.07f, 0.2f, null, Tex("icon_left_pad", 48, 48)),
					pad
				}
			},
			Page(Menu.MenuPageId.PAUSE, Item(Menu.ItemId.TITLE, 0.5f, 0.2f, "paused", null, false), Item(Menu.ItemId.BUTTON_RESUME, 0.5f, 0.4f, "resume", Tex("button", 200, 60)),
				Item(Menu.ItemId.CHANGE_INPUT, 0.5f, 0.55f, "controls", Tex("button", 200, 60)), Item(Menu.ItemId.BUTTON_EXIT, 0.5f, 0.7f, "exit", Tex("button", 200, 60))),
			Page(Menu.MenuPageId.CONFIRM_EXIT, Item(Menu.ItemId.TITLE, 0.5f, 0.3f, "really_exit", null, false),
				Item(Menu.ItemId.BUTTON_CONFIRM_EXIT, 0.4f, 0.6f, "yes", Tex("button", 200, 60)), Item(Menu.ItemId.BUTTON_RESUME, 0.6f, 0.6f, "no", Tex("button", 200, 60))),
			Page(Menu.MenuPageId.INPUT_MODE, Item(Menu.ItemId.INPUT_TILT, 0.2f, 0.5f, "tilt", Tex("button", 200, 60)), Item(Menu.ItemId.INPUT_LEFT_SLIDE, 0.4f, 0.5f, "left_slide", Tex("button", 200, 60)),
				Item(Menu.ItemId.INPUT_RIGHT_SLIDE, 0.6f, 0.5f, "right_slide", Tex("button", 200, 60)), Item(Menu.ItemId.INPUT_LEFT_PAD, 0.8f, 0.5f, "left_pad", Tex("button", 200, 60)))
		};
	}

	/// <summary>
	/// Each page gets a 600 by 400 background named after its id; for example, MenuPageId.PAUSE
	/// gives "page_pause". fullScreenBg is always false.
	/// </summary>
	static ManagerMenu.MenuManagerPage Page(Menu.MenuPageId id, params ManagerMenu.MenuManagerItem[] items)
	{
		return new ManagerMenu.MenuManagerPage { menuPage = id, fullScreenBg = false, background = Tex("page_" + id.ToString().ToLower(), 600, 400), buttons = items.ToList() };
	}

	// ------------------------------------------------------------------ Results

	static void Results()
	{
		Obj("Results", null, Vector3.zero, typeof(GameStateActivator), typeof(uxSceneList)).GetComponent<uxSceneList>().scenesToLoad = new[] { "Main Menu" };
	}
}
