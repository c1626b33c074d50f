/*
 * Drives the ux UI controls on the main menu through simulated clicks and presses. Results are
 * read from the recorded GUI draw calls and from the control components on the options window.
 * Options is found with Resources.FindObjectsOfTypeAll, which also returns inactive objects,
 * because the window is inactive whenever it is closed. OpenOptions loads the menu, clicks its
 * options button and waits 20 frames for the window to open. The last tests call static helpers
 * directly to check description formatting and style centring.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UiToolkitTests
{
	static GameObject Options { get { return Resources.FindObjectsOfTypeAll(typeof(uxWindow)).Cast<uxWindow>().Single(w => w.name == "OptionsWindow").gameObject; } }

	static void OpenOptions()
	{
		Play.Load("Main Menu");
		Engine.Frame();
		Play.ClickOn("options");
		Engine.Frames(20);
	}

	/// <summary>
	/// Returns the first draw call with that name and fails if none was drawn.
	/// </summary>
	static DrawCall Drawn(string what)
	{
		return GUI.drawn.First(d => d.what == what);
	}

	[Fact]
	public void AButtonOpensAWindowWhoseCheckBoxFlipsItsValue()
	{
		OpenOptions();
		Assert.True(Options.activeSelf);
		Assert.Equal("whoosh", Play.Find<AudioManager>().audio.lastPlayed.name);
		Rect slider = GUI.drawn.First(d => d.kind == "slider").rect;
		// The slider is drawn inside the menu_knife image, so its centre lies in both.
		Assert.True(Drawn("menu_knife").rect.Contains(slider.center));
		Play.Click(slider.center.x, slider.center.y);
		// Clicking the slider's centre sets Volume to its midpoint.
		Assert.Equal(0.5f, Options.transform.FindChild("Volume").GetComponent<uxFloat>().Value);
		Assert.Null(TerrainManager.s_quickModeType);
		var music = Options.transform.FindChild("Music").GetComponent<uxBool>();
		// Labels carry "[ ]" or "[x]" for the box state plus the value's text, so clicking the
		// unchecked box turns music on and changes its label.
		Play.ClickOn("[ ] music Off");
		Assert.True(music.Value);
		Assert.True(Play.Shows("[x] music On"));
		Assert.Equal("click", Play.Find<AudioManager>().audio.lastPlayed.name);

		Play.ClickOn("back");
		Engine.Frames(20);
		Assert.False(Options.activeSelf);
	}

	[Fact]
	public void TheQuickTypeButtonStoresItsTypeBeforeItsCallbacks()
	{
		Play.Load("Main Menu");
		Engine.Frame();
		Play.ClickOn("menu_knife");
		// The type is stored before the button's callbacks run, and here those callbacks open the
		// options window.
		Assert.Equal("menu_knife", TerrainManager.s_quickModeType);
		Assert.True(Options.activeSelf);
	}

	[Fact]
	public void RadioButtonsAndSlidersWriteTheirSharedValues()
	{
		OpenOptions();
		Rect slider = GUI.drawn.First(d => d.kind == "slider").rect;
		Play.Press(slider.x + 1, slider.center.y, true);
		Assert.InRange(Options.transform.FindChild("Volume").GetComponent<uxFloat>().Value, 0.99f, 1f);
		Play.Press(slider.x + 1, slider.center.y, false);
		var controls = Options.transform.FindChild("Controls").GetComponent<uxEnum>();
		// LEFT_SLIDE is the second choice, index 1, and selecting it unchecks TILT.
		Play.ClickOn("[ ] LEFT_SLIDE");
		Engine.Frame();
		Assert.Equal(1, controls.Integer);
		Assert.Equal((uxString)"LEFT_SLIDE", controls.Value);
		Assert.True(Play.Shows("[ ] TILT"));
		Assert.True(Play.Shows("[x] LEFT_SLIDE"));
	}

	[Fact]
	public void TabButtonsShowOnlyTheirOwnWindow()
	{
		OpenOptions();
		Assert.True(Play.Shows("[x] tab_audio"));
		Play.ClickOn("[ ] tab_video");
		Assert.False(Options.transform.FindChild("AudioTab").gameObject.activeSelf);
		Assert.True(Options.transform.FindChild("VideoTab").gameObject.activeSelf);
	}

	[Fact]
	public void ALayoutSplitsItsRectAndDrawsItsControlsOnce()
	{
		Play.Load("Main Menu");
		Engine.Frame();
		// A 400-wide rect starting at x 312 is split into two 200-wide halves, at 312 and at 512.
		Assert.Equal(new Rect(312, 500, 200, 60), Drawn("layout_a").rect);
		Assert.Equal(new Rect(512, 500, 200, 60), Drawn("layout_b").rect);
		// The control is drawn once per frame even though it sits inside a layout.
		Assert.Single(GUI.drawn, d => d.what == "layout_a");
	}

	[Fact]
	public void WindowsFitTheScreenToggleSmoothlyOrAtOnceAndNeedABackground()
	{
		Play.Load("Main Menu");
		Screen.width = 2048;
		Screen.height = 1536;
		Engine.Frame();
		// On a 2048x1536 screen the options button is laid out at (824, 400, 400, 120).
		Assert.Equal(new Rect(824, 400, 400, 120), Drawn("options").rect);

		OpenOptions();
		var window = Options.GetComponent<uxWindow>();
		uxCallbackToggleObject.Toggle(Options);
		Engine.Frames(5);
		Assert.True(Options.activeSelf);
		// Five frames into a smooth close the window is partly faded and scaled above 1; by 15
		// frames it is inactive.
		Assert.InRange(window.Color.a, 0.4f, 0.8f);
		Assert.True(window.Matrix.m00 > 1);
		Engine.Frames(10);
		Assert.False(Options.activeSelf);

		// Without smoothing, each toggle shows or hides the window at once.
		window.m_smoothTransition = false;
		uxCallbackToggleObject.Toggle(Options);
		Assert.True(Options.activeSelf);
		uxCallbackToggleObject.Toggle(Options);
		Assert.False(Options.activeSelf);

		var bare = new GameObject("Bare", typeof(uxWindow));
		Engine.Frame();
		// A window with no background turns itself off on its first frame.
		Assert.False(bare.activeSelf);
	}

	[Fact]
	public void TheTextAreaStopsScrollingAtTheEndOfItsText()
	{
		Play.Load("Main Menu");
		Engine.Frames(1000);
		// After 1000 frames the text has stopped at y 380 instead of scrolling further.
		Assert.Equal(new Rect(312, 380, 400, 60), Drawn(Play.Find<uxTextArea>().m_text.ToString()).rect);
	}

	[Fact]
	public void DescriptionsJoinANameAndWhatItDoes()
	{
		// The format is name, two spaces, U+25B6, two spaces, then the action; if either part is
		// empty the result is an empty string.
		Assert.Equal("Play  \u25B6  Tab \"Options\"", uxButton.FormatDescription("Play", "Tab \"Options\""));
		Assert.Equal(string.Empty, uxButton.FormatDescription("Play", string.Empty));
		Assert.Equal(string.Empty, uxButton.FormatDescription(string.Empty, "Tab"));
		Play.Load("Main Menu");
		Assert.Equal("menu_background  \u25B6  Toggle optionswindow", Play.Find<uxHollowButton>().Description);
	}

	[Fact]
	public void CentralizeCentresAFixedSizeStyle()
	{
		var style = new GUIStyle { fixedHeight = 40 };
		// A fixedHeight of 40 in an 80-high rect gives y = 100 + (80-40)/2 = 120, and the width is
		// kept.
		Assert.Equal(new Rect(0, 120, 200, 40), uxControl.Centralize(new Rect(0, 100, 200, 80), style));
		style.fixedWidth = 100;
		// A fixedWidth of 100 in a 200-wide rect gives x = (200-100)/2 = 50.
		Assert.Equal(new Rect(50, 120, 100, 40), uxControl.Centralize(new Rect(0, 100, 200, 80), style));
		// A null style returns the rect unchanged.
		Assert.Equal(new Rect(0, 100, 200, 80), uxControl.Centralize(new Rect(0, 100, 200, 80), null));
	}
}
