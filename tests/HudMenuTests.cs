/*
 * Plays a level and works its HUD through GUI.drawn, Play.Press and Play.ClickOn. It checks
 * pausing, input modes, the kill counter, the pad, pointer filtering and time formatting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudMenuTests
{
	static ManagerMenu Menu { get { return Play.Find<ManagerMenu>(); } }

	/// <summary>
	/// Returns the first recorded GUI draw call with that name, whose rect gives the on-screen
	/// position to press.
	/// </summary>
	static DrawCall Drawn(string what)
	{
		return GUI.drawn.First(d => d.what == what);
	}

	[Fact]
	public void PauseAndResumeThroughTheirButtons()
	{
		Play.Level();
		var strafes = Play.Find<StrafeDetector>();
		AudioSource music = Play.Find<StopMusicOnEvent>().audio;
		Rect pause = Drawn("pause").rect;
		// Pressing down alone is enough to enlarge the button, play the hover sound, stop strafe
		// processing and pause time. The pause page appears only after release.
		Play.Press(pause.center.x, pause.center.y, true);
		Assert.True(Drawn("pause").rect.width > pause.width);
		Assert.True(GameObject.Find("HoverSound").audio.isPlaying);
		Assert.False(strafes.canProcess);
		Assert.True(vp_TimeUtility.Paused);
		Play.Press(pause.center.x, pause.center.y, false);
		Engine.Frames(60);
		Assert.True(Play.Shows("page_pause"));
		Assert.False(strafes.enabled);
		Assert.Equal(0f, music.volume);

		Play.ClickOn("resume");
		// Time stays paused right after the resume click and runs again only after 60 frames.
		Assert.True(vp_TimeUtility.Paused);
		Engine.Frames(60);
		Assert.False(vp_TimeUtility.Paused);
		Assert.True(Play.Shows("pause"));
		Assert.True(strafes.enabled);
		Assert.Equal(1f, music.volume);
	}

	[Fact]
	public void AnInputModeChoiceIsStoredAndShownByItsIcon()
	{
		Play.Level();
		var strafes = Play.Find<StrafeDetector>();
		Play.ClickOn("change_input");
		Engine.Frames(60);
		Assert.True(vp_TimeUtility.Paused);
		Play.ClickOn("left_pad");
		Engine.Frames(60);
		Assert.Equal(InputMode.LEFT_PAD, FPInputMobile.inputMode);
		// The stored controls value is 3 for LEFT_PAD here and 0 for TILT below, and only the
		// chosen mode's icon is drawn.
		Assert.Equal(3, Menu.controlsVar.Integer);
		Assert.False(vp_TimeUtility.Paused);
		Assert.Equal(new[] { "icon_left_pad" }, GUI.drawn.Select(d => d.what).Where(w => w.StartsWith("icon_")));

		Play.ClickOn("icon_left_pad");
		Engine.Frames(60);
		// A stale touch and a blocked detector are set up first, so the tilt click can be seen to
		// clear the ignored touches.
		strafes.ignoredTouches.Add(1);
		strafes.canProcess = false;
		Play.ClickOn("tilt");
		Assert.Equal(InputMode.TILT, FPInputMobile.inputMode);
		Assert.Equal(0, Menu.controlsVar.Integer);
		Assert.Empty(strafes.ignoredTouches);
	}

	[Fact]
	public void TheKillCounterReadsByMode()
	{
		Play.Level();
		Play.Find<LevelController>().killedEnemiesNum = 3;
		SurvivalLevelController.WaveEnemiesNum = 5;
		// The counter shows kills over killsNeeded (3/8). It shows the bare count when killsNeeded
		// is 0 or in quick mode, and kills over WaveEnemiesNum (3/5) in survival. It shows nothing
		// in running mode or when the HUD is set to NONE.
		var manager = Play.Find<TerrainManager>();
		Engine.Frame();
		Assert.True(Play.Shows("3/8"));
		Play.Find<LevelController>().killsNeeded = 0;
		Engine.Frame();
		Assert.True(Play.Shows("3"));
		manager.gameMode = TerrainManager.GameMode.Survival;
		Engine.Frame();
		Assert.True(Play.Shows("3/5"));
		TerrainManager.s_quickMode = true;
		Engine.Frame();
		Assert.True(Play.Shows("3"));
		manager.gameMode = TerrainManager.GameMode.Running;
		Engine.Frame();
		Assert.False(Play.Shows("3"));
		manager.gameMode = TerrainManager.GameMode.Hunting;
		HudManager.hudVisible = HudManager.HudVisible.NONE;
		Engine.Frame();
		Assert.False(Play.Shows("3"));
	}

	[Fact]
	public void ThePadGivesThePointersOffsetOnlyInPadMode()
	{
		Play.Level();
		// The pad sits at 15% of the width and 80% of the height. An offset of +32, -16 reads as
		// 0.5, -0.25, each axis divided by 64, but only in LEFT_PAD mode.
		Vector2 centre = new Vector2(0.15f * Screen.width, 0.8f * Screen.height);
		Play.Press(centre.x + 32, centre.y - 16, true);
		Assert.Equal(Vector2.zero, Menu.GetPadPos());
		Play.Press(centre.x + 32, centre.y - 16, false);

		FPInputMobile.inputMode = InputMode.LEFT_PAD;
		Engine.Frame();
		Play.Press(centre.x + 32, centre.y - 16, true);
		Assert.Equal(new Vector2(0.5f, -0.25f), Menu.GetPadPos());
		Play.Press(centre.x + 32, centre.y - 16, false);
		Assert.Equal(Vector2.zero, Menu.GetPadPos());
	}

	[Fact]
	public void ThePointerIsIgnoredByChargingButtonsAndWithoutGameplayInputAndTouchesCountEach()
	{
		Play.Level();
		Rect rage = Drawn("rage").rect;
		// A charging button ignores a click, and no button reacts while gameplay input is off.
		Menu.GetItemById(global::Menu.ItemId.BUTTON_RAGE).chargingButton = true;
		Play.Click(rage.center.x, rage.center.y);
		Assert.False(HudManager.wrathUsed);

		Rect pause = Drawn("pause").rect;
		Play.Find<FPInputMobile>().AllowGameplayInput = false;
		Play.Click(pause.center.x, pause.center.y);
		Assert.False(vp_TimeUtility.Paused);
		Assert.False(Play.Shows("pause"));
		Play.Find<FPInputMobile>().AllowGameplayInput = true;

		// Touch positions count y from the bottom, so the pause rect's y is flipped. Only finger
		// 4, which lands on a button, joins the strafe detector's ignored touches.
		Input.touches = new[]
		{
			new Touch { fingerId = 4, phase = TouchPhase.Began, position = new Vector2(pause.center.x, Screen.height - pause.center.y) },
			new Touch { fingerId = 7, phase = TouchPhase.Began, position = new Vector2(500, 300) }
		};
		Engine.Frame();
		Assert.True(vp_TimeUtility.Paused);
		Assert.Equal(new[] { 4 }, Play.Find<StrafeDetector>().ignoredTouches);
	}

	[Fact]
	public void TimesReadAsMinutesAndSecondsAndPointsSnapToTheNearestButton()
	{
		// Fractions of a second are dropped: 125.7 gives 2:05 and 630 gives 10:30.
		Assert.Equal("2:05", ManagerMenu.FormatTime(125.7f));
		Assert.Equal("10:30", ManagerMenu.FormatTime(630f));
		Play.Level();
		// A point at the top right, 1020, 0, snaps to the pause button's centre.
		Assert.Equal(Drawn("pause").rect.center, Menu.GetNearestSnapPos(new Vector2(1020, 0)));
	}
}
