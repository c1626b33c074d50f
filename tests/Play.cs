using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes afresh and plays them through the stand-in, as the host does.
/// </summary>
static class Play
{
	public static void Load(string scene)
	{
		Engine.Reset();
		Screen.width = 1024;
		Screen.height = 768;
		TerrainManager.s_quickMode = false;
		TerrainManager.s_quickModeType = null;
		TerrainManager.enemies.Clear();
		HudManager.wrathUsed = false;
		HudManager.hudVisible = HudManager.HudVisible.ALL;
		FPInputMobile.inputMode = InputMode.TILT;
		FPInputMobile.advanceSpeed = 1f;
		vp_DamageHandler.wrath = false;
		Scenes.Register();
		Engine.LoadScene(scene);
	}

	/// <summary>
	/// Level_1, run until the intro camera has handed the input back.
	/// </summary>
	public static void Level()
	{
		Load("Level_1");
		Engine.Frames(160);
	}

	public static void Press(float x, float y, bool down)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		Input.SetMouseButton(0, down);
		Engine.Frame();
	}

	public static void Click(float x, float y)
	{
		Press(x, y, true);
		Press(x, y, false);
	}

	public static bool Shows(string what)
	{
		return GUI.drawn.Any(d => d.what == what);
	}

	/// <summary>
	/// Clicks the middle of what the last frame drew under that name.
	/// </summary>
	public static void ClickOn(string what)
	{
		Rect r = GUI.drawn.First(d => d.what == what).rect;
		Click(r.center.x, r.center.y);
	}

	/// <summary>
	/// What the action printed to the log.
	/// </summary>
	public static string Log(System.Action action)
	{
		System.IO.TextWriter console = System.Console.Out;
		var log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		action();
		System.Console.SetOut(console);
		return log.ToString();
	}

	public static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}
}
