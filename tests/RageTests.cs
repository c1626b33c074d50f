/*
 * Checks rage mode started from the HUD's rage button. One click must set every boosted value at
 * once, and when the mode ends, by timer or by unloading the scene, each value must return to
 * normal. EnemyMaterial reads the shared material of the first enemy's skinned mesh, so shader
 * swaps show on it directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class RageTests
{
	static Material EnemyMaterial { get { return TerrainManager.enemies.First().GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial; } }

	static ManagerMenu.MenuManagerItem RageButton { get { return Play.Find<ManagerMenu>().GetItemById(Menu.ItemId.BUTTON_RAGE); } }

	[Fact]
	public void TheRageButtonStartsRageMode()
	{
		Play.Level();
		var player = Play.Find<vp_FPPlayerEventHandler>();
		// Health starts below full so that the refill to 100 is visible.
		player.Health.Set(40f);
		Play.ClickOn("rage");

		Assert.True(HudManager.wrathUsed);
		IAchievement[] achievements = null;
		Social.LoadAchievements(a => achievements = a);
		Assert.Contains(achievements, a => a.id == "wrath_mode" && a.completed);
		Assert.Equal(100f, player.Health.Get());
		Assert.True(RageButton.isVisibleInactive);
		Assert.Equal(11f, Play.Find<vp_Shooter>().ProjectileDamage);
		Assert.True(vp_DamageHandler.wrath);
		Assert.Equal(0.9f, Time.timeScale);
		Assert.Equal(2f, FPInputMobile.advanceSpeed);
		Assert.Equal(1.5f, GameSettings.instance.strafeSpeedFactor);
		Assert.Equal("Custom/RimLightSilhouette", EnemyMaterial.shader.name);
		Assert.Equal(Color.yellow, EnemyMaterial.GetColor("_RimColor"));
		Assert.Equal(2f, EnemyMaterial.GetFloat("_RimPower"));
		Assert.Equal(0.5f, EnemyMaterial.GetFloat("_SilhouettePower"));
		Assert.Equal(0f, Play.Find<StopMusicOnEvent>().audio.volume);

		Play.ClickOn("rage");
		// A second click while raging does not stack the damage.
		Assert.Equal(11f, Play.Find<vp_Shooter>().ProjectileDamage);
		// With default settings the rage display is still shown after 490 frames and is gone by
		// 510.
		Engine.Frames(490);
		Assert.True(Play.Shows("rage"));
		Engine.Frames(20);
		Assert.False(Play.Shows("rage"));
		Assert.Equal(1f, Play.Find<vp_Shooter>().ProjectileDamage);
		Assert.False(vp_DamageHandler.wrath);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, FPInputMobile.advanceSpeed);
		Assert.Equal(1f, GameSettings.instance.strafeSpeedFactor);
		Assert.False(RageButton.isVisibleInactive);
		Assert.Equal("Mobile/Diffuse", EnemyMaterial.shader.name);
		Assert.Equal(1f, Play.Find<StopMusicOnEvent>().audio.volume);
	}

	[Fact]
	public void RageRevertsAfterItsTimeAndOnUnload()
	{
		Play.Level();
		// With a one-second rage, wrath is still on at 45 frames and off by 55.
		GameSettings.instance.wrathTime = 1f;
		Play.ClickOn("rage");
		Engine.Frames(45);
		Assert.True(vp_DamageHandler.wrath);
		Engine.Frames(10);
		Assert.False(vp_DamageHandler.wrath);

		Play.Level();
		Play.ClickOn("rage");
		// Held across the scene load so the revert can be checked on the same material.
		Material material = EnemyMaterial;
		Assert.Equal("Custom/RimLightSilhouette", material.shader.name);
		Engine.LoadScene("Results");
		Assert.Equal("Mobile/Diffuse", material.shader.name);
	}
}
