/*
 * Exercises ammo pickups and water volumes in a level by moving the player, either by holding the
 * up arrow for some frames or by placing it at a z position and running one frame. Banks flattens
 * the internal and per-weapon unit banks into one array of counts so that a refill can be compared
 * as a whole. GunShown reads the single renderer under the first-person camera, inactive ones
 * included. The pickup sits at z 20 and water at z 40, while z 10, 50 and 60 lie outside both.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupWaterTests
{
	static Transform Player { get { return Play.Find<PlayerInstance>().transform; } }

	static vp_FPInventory Inventory { get { return Play.Find<vp_FPInventory>(); } }

	static void Walk(int frames)
	{
		Input.SetKey(KeyCode.UpArrow, true);
		Engine.Frames(frames);
		Input.SetKey(KeyCode.UpArrow, false);
	}

	static void MovePlayer(float z)
	{
		Player.position = new Vector3(0, 0, z);
		Engine.Frame();
	}

	static int[] Banks()
	{
		return Inventory.InternalUnitBanks.Concat(Inventory.UnitBankInstances).Select(b => b.Count).ToArray();
	}

	/// <summary>
	/// Single fails if the camera holds more or fewer than one renderer.
	/// </summary>
	static bool GunShown { get { return Play.Find<FPCamera>().GetComponentsInChildren<Renderer>(true).Single().enabled; } }

	[Fact]
	public void WalkingIntoTheAmmoPickupRefillsTheCurrentWeapon()
	{
		Play.Level();
		Walk(16);
		// Sixteen frames of walking reach the pickup, giving the same counts as weapon index 2
		// below.
		Assert.Equal(new[] { 120, 0, 30, 0, 0 }, Banks());
		Assert.True(Inventory.Dirty);
		Assert.True(Play.Find<vp_FPPlayerEventHandler>().Reload.Active);
		Assert.Equal("ammo", Play.Find<PickupAmmo>().audio.lastPlayed.name);
		Assert.True(GameObject.Find("VFX_CollectedAmmo").particleSystem.isPlaying);
	}

	[Fact]
	public void EachWeaponFillsItsOwnBankAndOthersNothing()
	{
		Play.Level();
		// Row i holds the bank counts weapon i receives; weapons 0 and 5 get nothing.
		int[][] expected =
		{
			new[] { 0, 0, 0, 0, 0 }, new[] { 36, 12, 0, 0, 0 }, new[] { 120, 0, 30, 0, 0 },
			new[] { 40, 0, 0, 8, 0 }, new[] { 10, 0, 0, 0, 1 }, new[] { 0, 0, 0, 0, 0 }
		};
		for (int weapon = 0; weapon < expected.Length; weapon++)
		{
			// Stepping out first means the next step re-enters the trigger with emptied banks.
			MovePlayer(10);
			Inventory.InternalUnitBanks.Concat(Inventory.UnitBankInstances).ToList().ForEach(b => b.Count = 0);
			Play.Find<vp_FPWeaponHandler>().CurrentWeaponIndex = weapon;
			MovePlayer(20);
			Assert.Equal(expected[weapon], Banks());
		}

		MovePlayer(10);
		Inventory.InternalUnitBanks[0].Count = 0;
		// A plain collider entering the pickup must not take its ammo.
		var box = new GameObject("Box", typeof(BoxCollider));
		box.transform.position = new Vector3(0, 0, 20);
		Engine.Frame();
		Assert.Equal(0, Inventory.InternalUnitBanks[0].Count);
	}

	[Fact]
	public void WaterHidesTheGunAndPlaysItsSounds()
	{
		Play.Level();
		Walk(36);
		Assert.True(WaterVolume.s_InWater);
		// Entering the water hides the gun and deactivates every child of the camera.
		Assert.False(GunShown);
		Assert.Equal("splash", Play.Find<WaterVolume>().audio.lastPlayed.name);
		Assert.All(Play.Find<FPCamera>().transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
		Engine.Frames(30);
		Assert.StartsWith("swim_", Play.Find<WaterVolume>().audio.lastPlayed.name);

		Walk(12);
		Assert.False(WaterVolume.s_InWater);
		Assert.Equal("drip", Play.Find<WaterVolume>().audio.lastPlayed.name);
		Assert.All(Play.Find<FPCamera>().transform.Cast<Transform>(), t => Assert.True(t.gameObject.activeSelf));
		// On leaving the water the children come back at once, but the gun reappears only after up
		// to 16 more frames.
		Assert.False(GunShown);
		Engine.Frames(16);
		Assert.True(GunShown);
	}

	[Fact]
	public void TheGunStaysHiddenWhenThePlayerIsBackInTheWaterFirst()
	{
		Play.Level();
		// The player goes out at 50 and back in at 40 within 5 frames, before the gun's return
		// delay ends.
		MovePlayer(40);
		MovePlayer(50);
		Engine.Frames(5);
		MovePlayer(40);
		Engine.Frames(20);
		Assert.True(WaterVolume.s_InWater);
		Assert.False(GunShown);
	}

	[Fact]
	public void LeavingOneOfTwoOverlappingVolumesKeepsThePlayerInWater()
	{
		Play.Level();
		// A second volume at z 48 overlaps the first, so at z 50 the player is still inside one of
		// them.
		Object.Instantiate(Play.Find<WaterVolume>().gameObject, new Vector3(0, 0, 48), Quaternion.identity);
		Engine.Frame();
		MovePlayer(40);
		MovePlayer(44);
		MovePlayer(50);
		Engine.Frames(20);
		Assert.True(WaterVolume.s_InWater);
		Assert.False(GunShown);
		MovePlayer(60);
		Engine.Frames(20);
		Assert.False(WaterVolume.s_InWater);
		Assert.True(GunShown);
	}
}
