/*
 * Drives a level frame by frame while moving the player along the track. It checks that
 * TerrainManager recycles its two sector terrains, hides the far ones, shifts them sideways and
 * repeats sectors in loop mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTrackTests
{
	static TerrainManager Manager { get { return Play.Find<TerrainManager>(); } }

	static List<GameObject> Terrains { get { return Manager.getTerrainTemplates(); } }

	/// <summary>
	/// One Engine.Frame follows each move, so every assertion sees the manager's reaction to the
	/// new position.
	/// </summary>
	static void MovePlayer(float x, float z)
	{
		Play.Find<PlayerInstance>().transform.position = new Vector3(x, 0, z);
		Engine.Frame();
	}

	static GameObject Copy(int index)
	{
		return GameObject.Find("root").transform.FindChild("Terrain_Copy_" + index).gameObject;
	}

	[Fact]
	public void PassedSectorsJumpAheadAndFarOnesHide()
	{
		Play.Level();
		MovePlayer(0, 101);
		// Passing z 100 moves the first terrain from 0 to 200, two lengths ahead, while the second
		// stays at 100 and becomes current, index 1.
		Assert.Equal(new[] { 200f, 100f }, Terrains.Select(t => t.transform.position.z));
		Assert.Equal(1, Manager.GetCurSectorIdx());
		MovePlayer(0, 201);
		// At z 201 the second terrain jumps from 100 to 300, and the terrain at 200 becomes
		// current, index 0.
		Assert.Equal(new[] { 200f, 300f }, Terrains.Select(t => t.transform.position.z));
		Assert.Equal(0, Manager.GetCurSectorIdx());

		// With the far plane at 50, the terrain at 300 is 90 ahead of a player at 210, so it is
		// hidden; the one at 200 stays active.
		Camera.main.farClipPlane = 50;
		MovePlayer(0, 210);
		Assert.Equal(new[] { true, false }, Terrains.Select(t => t.activeSelf));
	}

	[Fact]
	public void MovingSidewaysShiftsTheTrackAndTurnsThePhantomCamera()
	{
		Play.Level();
		var phantom = Play.Find<CopyRotation>();
		MovePlayer(60, 10);
		// A 60-unit step to the side moves every terrain to x 50. The phantom camera takes its new
		// position only one frame later, at 63, 2, 5.
		Assert.All(Terrains, t => Assert.Equal(50f, t.transform.position.x));
		Assert.Equal(3f, phantom.startPosition.x);
		Assert.Equal(Mathf.Lerp(0.4f, 150f, 0.8f), phantom.camera.farClipPlane, 3);
		Engine.Frame();
		Assert.Equal(new Vector3(63, 2, 5), phantom.transform.position);
		Assert.Equal(Camera.main.transform.rotation, phantom.transform.rotation);

		MovePlayer(-60, 10);
		Engine.Frame();
		Assert.All(Terrains, t => Assert.Equal(-150f, t.transform.position.x));
		Assert.Equal(-3f, phantom.startPosition.x);
	}

	[Fact]
	public void LoopModeRepeatsTheLoopingSectorAndFollowsTheLastWithTheFirst()
	{
		Play.Load("Level_1");
		Manager.enableLoopMode = true;
		Manager.loopingSector = 1;
		Engine.Frames(2);
		Assert.Equal(new[] { true, true }, Terrains.Select(t => t.activeSelf));
		// Copy 0 starts inactive. After both sectors are passed, copy 1 is shown, the second
		// terrain moves on to 300 and the first is hidden.
		Assert.False(Copy(0).activeSelf);
		MovePlayer(0, 101);
		MovePlayer(0, 201);
		Assert.True(Copy(1).activeSelf);
		Assert.True(Terrains[1].activeSelf);
		Assert.Equal(300f, Terrains[1].transform.position.z);
		Assert.False(Terrains[0].activeSelf);

		Play.Load("Level_1");
		Manager.enableLoopMode = true;
		Manager.loopingSector = 7;
		Engine.Frames(2);
		MovePlayer(0, 101);
		Assert.True(Terrains[0].activeSelf);
		Assert.Equal(200f, Terrains[0].transform.position.z);
	}
}
