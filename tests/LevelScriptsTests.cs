/*
 * Runs level scripts frame by frame: the close-combat tap bar, the intro camera and the fader, the
 * arrow-key debug camera, texture swapping and spawn points settling on the ground.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelScriptsTests
{
	[Fact]
	public void TappingTheCloseCombatButtonFillsTheBar()
	{
		Play.Level();
		var bar = Play.Find<TapProgressBar>();
		ManagerMenu.MenuManagerItem button = Play.Find<ManagerMenu>().GetItemById(Menu.ItemId.CLOSE_COMBAT_BUTTON);
		Assert.True(button.isActive);
		Play.ClickOn("stab");
		Assert.False(GameObject.Find("ClickSound").audio.isPlaying);
		Engine.Frame();
		Assert.InRange(bar.barDisplay, 0.05f, 0.2f);
		Rect full = GUI.drawn.Single(d => d.what == "bar_full").rect;
		// The full bar is 60 pixels on a 1136-wide screen, scaled by Screen.width / 1136 and by
		// the fill fraction.
		Assert.Equal(60 * Screen.width / 1136f * bar.barDisplay, full.width, 3);
		Assert.False(bar.IsFilled);
		Engine.Frames(10);
		// Without further taps, the bar drains back to 0 within 10 frames.
		Assert.Equal(0f, bar.barDisplay);

		// Six quick fills make the bar full. Reset empties it, while GodMode makes it report full
		// anyway.
		for (int i = 0; i < 6; i++) { bar.FillCounter(true); }
		Engine.Frames(10);
		Assert.True(bar.IsFilled);
		bar.Reset();
		Assert.False(bar.IsFilled);
		GameSettings.instance.GodMode = true;
		Assert.True(bar.IsFilled);
		bar.draw = false;
		Engine.Frame();
		Assert.False(button.isActive);
	}

	[Fact]
	public void TheIntroCameraFliesInBehindThePlayerAndHandsOverInput()
	{
		Play.Load("Level_1");
		Engine.Frame();
		var input = Play.Find<FPInputMobile>();
		var fader = Play.Find<SceneFadeInOut>();
		Transform camera = Play.Find<TPS_Camera_Controller>().transform;
		Assert.False(input.AllowGameplayInput);
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), fader.guiTexture.pixelInset);
		float z = camera.position.z;
		Engine.Frames(10);
		Assert.True(camera.position.z > z);
		Assert.False(Play.Shows("pause"));
		// Measures the camera's movement over one frame. An equal step 40 frames later shows the
		// fly-in moves at constant speed.
		System.Func<float> step = () => { Vector3 from = camera.position; Engine.Frame(); return (camera.position - from).magnitude; };
		float first = step();
		Engine.Frames(40);
		Assert.Equal(first, step(), 3);
		// The loop ends when the camera reaches z 3.5 or is destroyed, which makes the camera test
		// false.
		while (camera && camera.position.z < 3.5f)
		{
			Engine.Frame();
		}
		Engine.Frame();
		Assert.True(fader.toWhite || fader.toClear);
		Engine.Frames(20);
		Assert.False(GameObject.Find("IntroCameraUnit"));
		Assert.True(input.AllowGameplayInput);
		Assert.True(fader.toClear);
		Engine.Frames(200);
		// Once the fade to clear ends, the fader is destroyed and tests false.
		Assert.False(fader);
	}

	[Fact]
	public void TheFaderFadesToWhiteOrClearWithWhiteFirst()
	{
		Play.Load("Results");
		var fader = new GameObject("Fader", typeof(GUITexture), typeof(SceneFadeInOut)).GetComponent<SceneFadeInOut>();
		// Both fades are requested together. White runs first, then clear, and the fader is
		// finally destroyed.
		fader.SendMessage("SetToWhite", true);
		fader.SendMessage("SetToClear", true);
		Engine.Frame();
		Assert.True(fader.guiTexture.color.r > 0.5f && fader.guiTexture.color.a > 0.5f);
		Engine.Frames(100);
		Assert.False(fader.toWhite);
		Assert.True(fader.toClear);
		Engine.Frames(100);
		Assert.False(fader);
	}

	[Fact]
	public void TheDebugCameraFollowsTheArrowsAndTheMouse()
	{
		Play.Load("Results");
		var cam = new GameObject("Cam", typeof(DebugCam)).GetComponent<DebugCam>();
		Input.SetKey(KeyCode.RightArrow, true);
		Input.SetKey(KeyCode.LeftArrow, true);
		Input.SetKey(KeyCode.UpArrow, true);
		Engine.Frames(50);
		// With right, left and up held for 50 frames, the camera ends at 1, 0, 1.
		Assert.Equal(new Vector3(1, 0, 1), cam.transform.position);
		Input.SetKey(KeyCode.RightArrow, false);
		Input.SetKey(KeyCode.LeftArrow, false);
		Input.SetKey(KeyCode.UpArrow, false);
		// A press at 55% of the width with the arrows released moves the camera on to 1, 0, 2 in
		// 49 frames.
		Play.Press(Screen.width * 0.55f, 0, true);
		Engine.Frames(49);
		Assert.Equal(new Vector3(1, 0, 2), cam.transform.position);
	}

	[Fact]
	public void SwitchTextureSwapsItsTexturesEveryTenthOfASecond()
	{
		Play.Load("Results");
		GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Cube);
		var swap = quad.AddComponent<SwitchTexture>();
		swap.texture1 = new Texture2D(1, 1) { name = "a" };
		swap.texture2 = new Texture2D(1, 1) { name = "b" };
		Engine.Frame();
		Engine.Frame();
		// After two frames the first texture is still shown. Five more frames switch it to the
		// second.
		Assert.Equal("a", swap.renderer.material.mainTexture.name);
		Engine.Frames(5);
		Assert.Equal("b", swap.renderer.material.mainTexture.name);
	}

	[Fact]
	public void SpawnPointsDropOntoTheGroundUnderThem()
	{
		Play.Level();
		SpawnPoint[] spawns = Resources.FindObjectsOfTypeAll(typeof(SpawnPoint)).Cast<SpawnPoint>().OrderBy(s => s.transform.position.z).ToArray();
		Assert.InRange(spawns[0].transform.position.y, 0f, 0.1f);
		// Sorted by z, the first spawn point rests near the ground at y 0 to 0.1, and the second
		// stops at 5.
		Assert.Equal(5f, spawns[1].transform.position.y);
	}
}
