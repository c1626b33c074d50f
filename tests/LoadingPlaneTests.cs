/*
 * Drives the loading plane through the test engine. Menu starts the main menu so the plane's
 * singleton exists, registers a few empty scenes and installs a transition table. LoadFromMenu
 * goes back to the menu, loads a level and reports which scene is loaded after 30 frames. The
 * tests cover the fade and click-to-close flow for a big level, the transition rules, direct loads
 * when no plane is present, reuse of a quote, and the pure layout helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingPlaneTests
{
	static uxLoadingPlane Plane { get { return uxLoadingPlane.s_instance; } }

	/// <summary>
	/// The menu with its plane started, and a few small scenes beside it.
	/// </summary>
	static void Menu(params uxLoadingPlane.LevelTransition[] transitions)
	{
		Play.Load("Main Menu");
		// Empty builders make these names loadable as quick scenes; C_Outro is only ever reached
		// as a replacement.
		foreach (string scene in new[] { "A", "B", "C", "C_Outro" })
		{
			Engine.scenes[scene] = () => { };
		}
		Engine.Frame();
		// Set after the first frame, once the plane is running.
		Plane.m_transitions = transitions;
	}

	static string LoadFromMenu(string level)
	{
		Engine.LoadScene("Main Menu");
		uxLoadingPlane.LoadLevel(level);
		Engine.Frames(30);
		return Application.loadedLevelName;
	}

	[Fact]
	public void ABigLevelLoadsBehindThePlaneAndWaitsForAClick()
	{
		Menu();
		bool closed = false;
		Plane.Closed += () => closed = true;
		uxLoadingPlane.LoadLevel("Level_1");
		Assert.Equal("Main Menu", uxLoadingPlane.oldScene);
		Engine.Frames(10);
		// Ten frames in, the screen is part way through fading in, with alpha between 0.3 and 0.5.
		Assert.InRange(GUI.drawn.Single(d => d.what == "loading_screen").alpha, 0.3f, 0.5f);
		Engine.Frames(16);
		Assert.True(Plane.IsShown);
		Assert.True(Play.Shows("Loading..."));
		Engine.Frames(2);
		Assert.Equal("Level_1", Application.loadedLevelName);
		Engine.Frames(50);
		Assert.True(Play.Shows(string.Format("Quote {0:00}", Plane.m_selectedQuote)));
		// While the quote waits for a click, time is stopped and the audio listener is off; both
		// come back when the plane closes.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Play.Find<AudioListener>().enabled);
		Assert.False(closed);

		Engine.Frames(25);
		// Exactly one of the two holds: either the prompt is shown or a single label is drawn.
		Assert.True(Play.Shows("Tap to continue") ^ GUI.drawn.Count(d => d.kind == "label") == 1);
		Play.Click(500, 500);
		Assert.True(closed);
		Assert.False(Plane.IsShown);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Play.Find<AudioListener>().enabled);
	}

	[Fact]
	public void TransitionsReplaceOrDeferTheLevelOutsideQuickModeAndTheIntro()
	{
		Menu(new uxLoadingPlane.LevelTransition { m_source = "Main Menu", m_destination = "A", m_replacement = "B" },
			new uxLoadingPlane.LevelTransition { m_source = "Main Menu", m_destination = "B", m_replacement = "C_Outro" });
		// A is swapped for B. B stays B even though a rule names C_Outro for it, while C ends in
		// C_Outro.
		Assert.Equal("B", LoadFromMenu("A"));
		Assert.Equal("B", LoadFromMenu("B"));
		Assert.Equal("C_Outro", LoadFromMenu("C"));

		TerrainManager.s_quickMode = true;
		// In quick mode the load clears a set played-once flag and does not replace the level;
		// going back to the menu turns quick mode off.
		Plane.m_playedOnce.Value = true;
		Assert.Equal("A", LoadFromMenu("A"));
		Assert.False(Plane.m_playedOnce.Value);
		LoadFromMenu("Main Menu");
		Assert.False(TerrainManager.s_quickMode);

		PersistentGameState.s_gameStatus = Events.LevelFinished.Status.Intro;
		Assert.Equal("A", LoadFromMenu("A"));
		// Restores the static status so that Intro does not carry over into other tests.
		PersistentGameState.s_gameStatus = Events.LevelFinished.Status.Won;
	}

	[Fact]
	public void SmallLevelsCloseAtOnceAndWithoutAPlaneLevelsLoadDirectly()
	{
		Menu();
		bool closed = false;
		Plane.Closed += () => closed = true;
		Assert.Equal("A", LoadFromMenu("A"));
		Assert.True(closed);
		Assert.False(Plane.IsShown);
		Assert.Equal(1f, Time.timeScale);
		Engine.LoadScene("Main Menu");
		Engine.Frame();
		// Reloading the menu must not leave a second plane behind.
		Assert.Single(Object.FindObjectsOfType<uxLoadingPlane>());

		Play.Load("Results");
		// Results has no plane, so the level loads within one frame.
		uxLoadingPlane.LoadLevel("Main Menu");
		Engine.Frame();
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LoadsWithinTenSecondsKeepTheirQuote()
	{
		Menu();
		uxLoadingPlane.LoadLevel("A");
		int quote = Plane.m_selectedQuote;
		Engine.Frames(400);
		uxLoadingPlane.LoadLevel("B");
		Assert.Equal(quote, Plane.m_selectedQuote);
		// Quotes are numbered 1 to 20, and a second load 400 frames later reuses the quote already
		// picked.
		Assert.InRange(quote, 1, 20);
	}

	[Fact]
	public void BackgroundsFitTheScreenAndSpritesScaleTo768High()
	{
		var rect = new Rect();
		Assert.True(uxLoadingPlane.GetBackgroundRect(new Vector2(1024, 768), new Vector2(1920, 1080), true, ref rect));
		// Fill mode scales by 1920/1024 = 1.875, giving 1920x1440, then centres it at y =
		// (1080-1440)/2 = -180.
		Assert.Equal(new Rect(0, -180, 1920, 1440), rect);
		uxLoadingPlane.GetBackgroundRect(new Vector2(1024, 768), new Vector2(1920, 1080), false, ref rect);
		// Fit mode scales by 1080/768 = 1.40625, giving 1440x1080, then centres it at x =
		// (1920-1440)/2 = 240.
		Assert.Equal(new Rect(240, 0, 1440, 1080), rect);

		Sprite sprite = Sprite.Create(new Texture2D(512, 384), new Rect(10, 84, 100, 50), Vector2.zero);
		// The 384-high texture scales by 2 to reach 768, and y flips from a bottom origin:
		// (384-84-50)*2 = 500.
		Assert.Equal(new Rect(20, 500, 200, 100), uxLoadingPlane.SpriteToRect(sprite));
	}
}
