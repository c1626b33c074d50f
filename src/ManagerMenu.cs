/*
 * A Unity component that draws a page-based menu and HUD with the immediate-mode GUI, reads mouse,
 * keyboard and multi-touch input against the drawn items, and switches pages behind a fade. Each
 * Update measures real elapsed time and routes input to CheckButtons for one pointer or
 * CheckButtonsMulti for several touches. Both call DoAction on a press, which sets menuPageNext
 * and usually starts a fade. UpdateMenu applies the page change only once the fade reaches full
 * opacity, or at once when no fade runs, and PageChanged and ResetNewPage then install the new
 * page. OnGUI lays out every item from its virtual position and writes hitTesting, which the next
 * Update's input checks read.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerMenu : MonoBehaviour 
{
	
    /// <summary>
    /// Reference width for scaling: the screen scale is AdjustScaleFactor * Screen.width / 1024, so
    /// a 2048-pixel-wide screen with factor 1 draws items at twice their reference size.
    /// </summary>
    private const float RefDimX = 1024f;
    private const float RefDimY = 768f;
	
	private StrafeDetector strafes;
	/// <summary>
	/// Real seconds since the previous Update, taken from Time.realtimeSinceStartup, so it keeps
	/// advancing when Time.timeScale is zero.
	/// </summary>
	private float elapsed;
	private float lastUpdateTime;
	
	/// <summary>
	/// When true, a fade draws a black full-screen overlay with alpha fadeAlpha; when false, no
	/// overlay is drawn and the background and charging images get alpha 1 - fadeAlpha instead.
	/// </summary>
	public bool blackFade = true;
	/// <summary>
	/// Static request consumed by the next Update that runs: it starts a fade to black from
	/// transparent over 1.5 seconds, and fadeTime stays 1.5 for later fades.
	/// </summary>
	public static bool wantBlackFade = false;
	
	/// <summary>
	/// Set by actions that return to the HUD; UpdateMenu unpauses the player only on a frame where
	/// no page change is pending, so the unpause follows the page switch.
	/// </summary>
	private bool wantUnpause;
	
	/// <summary>
	/// Counts down in Update; when it crosses zero the HUD_TEXT item found by GetItemById is
	/// deactivated.
	/// </summary>
	private float textDelay = 0f;
	
	public Material wrathMaterial;
	
	/// <summary>
	/// Makes the first Update use a fixed 1/50 second instead of the time since Start.
	/// </summary>
	private bool first = true;
	public string LevelToExit = "Main Menu";
	
	/// <summary>
	/// Seconds for fadeAlpha to cross its full 0..1 range; with 0.5 and a 0.02 s frame, alpha moves
	/// 0.04 per frame.
	/// </summary>
	public float fadeTime = 0.5f;
	
	/// <summary>
	/// Each RenderButtons moves 1/scrollSmooth of the remaining scroll distance: with 100 left and
	/// 5, steps are 20, 16, 12.8 and so on until 0.1 or less remains, which is then added in one
	/// step.
	/// </summary>
	public float scrollSmooth = 5f;
	
	public float AdjustScaleFactor = 1f;
	
    /// <summary>
    /// CENTER puts the image center at virtualPosition.x times the screen width; LEFT_BORDER shifts
    /// it right by half the image width so the left edge sits there; RIGHT_BORDER adds Screen.width
    /// minus half the width, so virtual x 0 puts the right edge on the screen's right border.
    /// </summary>
    public enum XAlignementType
    {
        CENTER,
        LEFT_BORDER, 
		RIGHT_BORDER,
    };
 
    /// <summary>
    /// Vertical counterpart of the x alignment: MIDDLE centers on the anchor, UPPER_BORDER puts the
    /// top edge on it, LOWER_BORDER measures from the bottom of the screen.
    /// </summary>
    public enum YAlignementType
    {
        MIDDLE,
        UPPER_BORDER,
		LOWER_BORDER,
    };
	
	[System.Serializable]
	public class MenuManagerItem {
		public Menu.ItemId buttonId;
		/// <summary>
		/// x and y are fractions of the screen width and height; width and height are reference
		/// pixels times the screen scale, and an item with normalImage takes its size from the
		/// image instead.
		/// </summary>
		public Rect virtualPosition;
		public XAlignementType xAlignement;
		public YAlignementType yAlignement;
	    public Texture2D normalImage;
        public Texture2D selectImage;
		public Texture2D disabledImage;
		public bool isActive = true;
		[HideInInspector]
		public Rect position;
		public bool isButton = false;
		public bool isVisibleInactive = false;
		public bool isToggle = false;
		/// <summary>
		/// Makes the hit test rectangle cover the whole screen regardless of the drawn size.
		/// </summary>
		public bool fullScreenButton = false;
		/// <summary>
		/// Input ignores this item until charge reaches 1, and while charging its normal image is
		/// drawn with alpha equal to charge over the disabled image.
		/// </summary>
		public bool chargingButton = false;
		[HideInInspector]
		public float charge = 0f;
		[HideInInspector]
		public bool onHover = false;
		[HideInInspector]
		public float onHoverTime = 0f;
		public uxString textLabel = null;
		/// <summary>
		/// Filled from textLabel by ChangeLanguage and, for KILL_COUNTER, rewritten every
		/// CheckButtons.
		/// </summary>
		[HideInInspector]
		public string text = null;
		[HideInInspector]
		public GUIContent textContent = null;
		public Vector2 textOffset = Vector2.zero;
		[HideInInspector]
		public Menu.MenuPageId menuPage;
		[HideInInspector]
		public Rect hitTesting;
		[HideInInspector]
		public bool isPressed;
        public float scale = 1f;
		[HideInInspector]
		public bool scrollable;
		[HideInInspector]
		public bool toggleStatus;
		
		
		// --- delegate stuff ---
   		public delegate void ToggleEvent(bool on);
		[HideInInspector]  
   		public event ToggleEvent toggle;
		
		/// <summary>
		/// The event is null when nothing has subscribed, hence the check before raising it with
		/// the new status.
		/// </summary>
		public void callToggleEvent(bool on)
   		{
       		if (toggle != null) {
           		toggle(on);
			}
   		}
		
	}
	
	[System.Serializable]
	public class MenuManagerPage {
		public Menu.MenuPageId menuPage;
		public Texture background;
		/// <summary>
		/// True stretches the background to a 16:9 rectangle of full screen height; false scales it
		/// by the screen scale and centers it.
		/// </summary>
		public bool fullScreenBg = true;
		public AudioClip bgMusic;
		public List<MenuManagerItem> buttons;
	}
	
	
	/// <summary>
	/// A page change is requested by setting menuPageNext and takes effect in UpdateMenu, which
	/// copies it here.
	/// </summary>
	public Menu.MenuPageId menuPageCurr;
	protected Menu.MenuPageId menuPageNext;
	
	public GUIStyle menuItem;
	public GUIStyle menuItemTitle;
	public List<MenuManagerPage> pages;
	/// <summary>
	/// Remembered so the hover sound plays only when the hovered button changes.
	/// </summary>
	protected MenuManagerItem lastHover;
	private MenuManagerPage curPage;
	
	/// <summary>
	/// Horizontal offset added to scrollable items; scrollRemain is the distance still to move,
	/// scrollDir its sign.
	/// </summary>
	private Vector2 scrollOffset = Vector2.zero;
	private float scrollRemain;
	private bool scrolling;
	private int scrollDir = 1;
	
	/// <summary>
	/// Receives the chosen input mode as 0 tilt, 1 left slide, 2 right slide or 3 left pad.
	/// </summary>
	public uxEnum controlsVar;
	
	// fading
	protected bool fade = false;
	/// <summary>
	/// 0 is fully clear and 1 fully covered; fadeDir is +1 while fading toward cover and -1 while
	/// fading back.
	/// </summary>
	protected float fadeAlpha = 0;
	protected float fadeDir;
	
	// text
	public Color normalTextColor = Color.white;
	public Color selectedTextColor = Color.yellow;
	public Color disabledTextColor = Color.gray;
	public Color shadowTextColor = Color.black;
	
	/// <summary>
	/// 1x1 white texture tinted through GUI.color to draw the black overlay.
	/// </summary>
	private Texture2D fadingTexture;
	
	// input status
	protected Vector2 pointer;
	/// <summary>
	/// Left-button state of the previous and current frame; a press is the edge where clickOld is
	/// false and clickNew true.
	/// </summary>
	protected bool clickOld;
	protected bool clickNew;
	
	// pad position
	private Vector2 padPos;
	public GameObject soundClick;
	public GameObject soundOnHover;
	
	// time
	protected float menuTimer;
	
	// helper variable
	private Vector2 tempVector2 = new Vector2();
	private Rect tempRect = new Rect();
	private Color tempColor = new Color();
	
	// save original size
	protected int menuItemFontSize;
	protected int menuItemTitleFontSize;
	
	vp_FPPlayerEventHandler m_Player;
	vp_FPInput baseInput;
	LevelController levelControl;
	public AudioListener audioListener;
	
    /// <summary>
    /// True while either mouse button is held or when any key went down this frame.
    /// </summary>
    static public bool HasSkipped()
    {
        if (Input.GetMouseButton(0) ||
            Input.GetMouseButton(1) ||
            Input.anyKeyDown)
        {
            return true;
        }
        return false;
    }
	

	/// <summary>
	/// Truncates to whole minutes and seconds and pads seconds to two digits: 125.7 gives minute 2,
	/// second 5 and "2:05".
	/// </summary>
	static public string FormatTime(float time)
	{
		int minute = (int)(time/60);
		int second = (int)(time - (minute * 60));
		string s = minute.ToString();
		if(second < 10) {
			s += ":0"+second;
		} else {
			s += ":" + second;
		}
		return s;
	}
	
	/// <summary>
	/// Only records the request; the switch happens in UpdateMenu after any running fade reaches
	/// full cover.
	/// </summary>
	public void SetNextPage(Menu.MenuPageId next) {
		menuPageNext = next;
	}
	
	/// <summary>
	/// Returns the first page with the id, or null when none is configured.
	/// </summary>
	private MenuManagerPage GetPage(Menu.MenuPageId _id) {
		foreach (MenuManagerPage m in pages) {
			if (m.menuPage == _id) {
				return m;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Stamps every item with its page id, which GetItemBelowPointer and GetAnyItemBelowPointer
	/// filter on, and copies each present textLabel into text and a GUIContent for measuring; items
	/// without a label keep their text.
	/// </summary>
	public void ChangeLanguage() {
		foreach (ManagerMenu.MenuManagerPage p in pages) {
			foreach (ManagerMenu.MenuManagerItem i in p.buttons) {
				i.menuPage = p.menuPage;
				if (i.textLabel) {
		       			i.text = i.textLabel;
						i.textContent = new GUIContent(i.text);
				}
			}
		}
	}
		
	/// <summary>
	/// strafes may be missing and is null-checked where used, while m_Player is used without a
	/// check.
	/// </summary>
	void Awake() {
		m_Player = GameObject.FindObjectOfType<vp_FPPlayerEventHandler>();
		strafes = GetComponent<StrafeDetector>();
		levelControl = GameObject.FindObjectOfType<LevelController>();
	}
	
	
	/// <summary>
	/// Opens with a fade in from full cover (alpha 1, direction -1).
	/// </summary>
	void Start ()
	{
		fadingTexture = new Texture2D(1, 1);
		fadingTexture.SetPixel(0, 0, Color.white);
		fadingTexture.Apply();
		// Must precede ResetNewPage, which installs menuPageNext as the current page and ignores
		// its argument.
		menuPageNext = menuPageCurr;
		lastHover = null;
		menuTimer = 0;

		fade = true;
		fadeAlpha = 1f;
		fadeDir = -1f;
		
		ChangeLanguage();
		
	    ResetNewPage(menuPageCurr);
		menuItemFontSize = menuItem.fontSize;
		menuItemTitleFontSize = menuItemTitle.fontSize;
		
		
		lastUpdateTime = Time.realtimeSinceStartup;

		first = true;
		wantUnpause = false;
		
		padPos = Vector2.zero;
		
		baseInput = GameObject.FindObjectOfType<vp_FPInput>();
	}
	
	/// <summary>
	/// Turns toward full cover without resetting fadeAlpha, so a fade already running continues
	/// from its current alpha.
	/// </summary>
	private void Fade() {
		fade = true;
		fadeDir = 1f;
	}
	
	/// <summary>
	/// Returns false, so the scroll step and input checks it guards run every frame.
	/// </summary>
	private bool IsPaused() {
		return false;
	}
	
	/// <summary>
	/// Leaving the HUD disables the strafe detector and entering it enables it, resetting it both
	/// times.
	/// </summary>
	private void PageChanged() {
		if (menuPageCurr == Menu.MenuPageId.HUD && strafes != null) {
			strafes.reset();
			strafes.enabled = false;
		}
		if (menuPageNext == Menu.MenuPageId.HUD && strafes != null) {
			strafes.reset();
			strafes.enabled = true;
		}
        ResetNewPage(menuPageNext);
	}

    /// <summary>
    /// Installs menuPageNext as the current page; every reachable page id needs an entry in pages,
    /// because curPage is dereferenced without a null check.
    /// </summary>
    private void ResetNewPage(Menu.MenuPageId page)
    {
	    menuTimer = 0;
        menuPageCurr = menuPageNext;
	    curPage = GetPage(menuPageCurr);
    	if (base.audio) {
			if (curPage.bgMusic) {
				// Restarts only when the clip differs, so pages sharing music keep it playing; a
				// page without music stops the audio.
				if (curPage.bgMusic != base.audio.clip) {
		    		base.audio.clip = curPage.bgMusic;
		    		base.audio.Play();
				}
	    	} else {
		    	base.audio.Stop();
			}
    	}
		// Clears hover pulses and charges so the new page starts from rest.
		foreach (MenuManagerItem i in curPage.buttons) {
			if (i.isButton) {
				i.onHoverTime = 0;
			}
			if (i.chargingButton) {
				i.charge = 0;
			}
		}
    }
    

	/// <summary>
	/// A pending page change takes priority; the unpause waits for a frame with no change pending.
	/// </summary>
	void UpdateMenu ()
	{
		if (menuPageCurr != menuPageNext) {
			PageChanged();
		} else if (wantUnpause) {
			wantUnpause = false;
			m_Player.Pause.Set(false);
		}
	}
	
    /// <summary>
    /// Input.mousePosition has its origin at the bottom left and GUI at the top left, hence the y
    /// flip; the click state shifts one frame.
    /// </summary>
    private void FillInputData()
    {
		pointer.x = Input.mousePosition.x;
		pointer.y = Screen.height - Input.mousePosition.y;
		clickOld = clickNew;
		clickNew = Input.GetMouseButton(0);
    }
	
	
	
	/// <summary>
	/// Every item first flips its toggle state and raises its event; the id then selects a page
	/// request, a pause change, audio fades or a level load.
	/// </summary>
	private void DoAction(MenuManagerItem i) {
		if (audioListener == null) {
			audioListener = GameObject.FindObjectOfType<AudioListener>();
		}
		bool wantFade = false;
		i.toggleStatus = !i.toggleStatus;
		i.callToggleEvent(i.toggleStatus);
		
		if (i.buttonId == Menu.ItemId.BUTTON_PAUSE) {
			wantFade = true;
			menuPageNext = Menu.MenuPageId.PAUSE;
			m_Player.Pause.Set(true);
	        AudioController[] allAudioController = GameObject.FindObjectsOfType<AudioController>();
			foreach (AudioController aa in allAudioController) {
				StartCoroutine(aa.FadeOut());
            }
		} else if (i.buttonId == Menu.ItemId.BUTTON_RESUME) {
			wantFade = true;
			menuPageNext = Menu.MenuPageId.HUD;
			wantUnpause = true;
	        AudioController[] allAudioController = GameObject.FindObjectsOfType<AudioController>();
			foreach (AudioController aa in allAudioController) {
				StartCoroutine(aa.FadeIn());
            }
		} else if (i.buttonId == Menu.ItemId.BUTTON_EXIT) {
			wantFade = true;
			menuPageNext = Menu.MenuPageId.CONFIRM_EXIT;
		} else if (i.buttonId == Menu.ItemId.BUTTON_CONFIRM_EXIT) {
			wantFade = true;
			m_Player.Pause.Set(false);
			if (audioListener != null) {
				audioListener.enabled = true;
			}
			uxLoadingPlane.LoadLevel(LevelToExit);
		} else if (i.buttonId == Menu.ItemId.BUTTON_RAGE) {
			// The wrath button deactivates itself, so it fires once until something reactivates
			// it.
			HudManager.wrathUsed = true;
			i.isActive = false;
			TerrainManager.instance.StartWrath();
		} else if (i.buttonId == Menu.ItemId.CHANGE_INPUT || 
			i.buttonId == Menu.ItemId.INPUT_ICON_TILT || i.buttonId == Menu.ItemId.INPUT_ICON_LEFT_SLIDE || 
			i.buttonId == Menu.ItemId.INPUT_ICON_RIGHT_SLIDE || i.buttonId == Menu.ItemId.INPUT_ICON_LEFT_PAD) {
			wantFade = true;
			menuPageNext = Menu.MenuPageId.INPUT_MODE;
			m_Player.Pause.Set(true);
		} else if (i.buttonId == Menu.ItemId.INPUT_TILT) {
			strafes.resetAll();
			FPInputMobile.inputMode = InputMode.TILT;
			if (controlsVar != null) controlsVar.Integer = 0;
			wantFade = true;
			menuPageNext = Menu.MenuPageId.HUD;
			wantUnpause = true;
		} else if (i.buttonId == Menu.ItemId.INPUT_LEFT_SLIDE) {
			FPInputMobile.inputMode = InputMode.LEFT_SLIDE;
			if (controlsVar != null) controlsVar.Integer = 1;
			wantFade = true;
			menuPageNext = Menu.MenuPageId.HUD;
			wantUnpause = true;
		} else if (i.buttonId == Menu.ItemId.INPUT_RIGHT_SLIDE) {
			FPInputMobile.inputMode = InputMode.RIGHT_SLIDE;
			if (controlsVar != null) controlsVar.Integer = 2;
			wantFade = true;
			menuPageNext = Menu.MenuPageId.HUD;
			wantUnpause = true;
		} else if (i.buttonId == Menu.ItemId.INPUT_LEFT_PAD) {
			FPInputMobile.inputMode = InputMode.LEFT_PAD;
			if (controlsVar != null) controlsVar.Integer = 3;
			wantFade = true;
			menuPageNext = Menu.MenuPageId.HUD;
			wantUnpause = true;
		}
		
		// Every action except CLOSE_COMBAT_BUTTON plays the click sound.
		if (i.buttonId != Menu.ItemId.CLOSE_COMBAT_BUTTON) {
			if (soundClick != null) {
	   			soundClick.audio.Play();
			}
		}
		
		// Fading last leaves menuPageNext already set, and the page swaps when alpha reaches 1.
		if (wantFade) {
			Fade();
		}
	}
	
	
	public MenuManagerItem GetCurrentItemById(Menu.ItemId id) {
		foreach (MenuManagerItem i in curPage.buttons) {
			if (i.buttonId == id) {
				return i;
			}
		}
		return null;
	}
	
	public MenuManagerPage GetMenuPageNext() {
		foreach (MenuManagerPage p in pages) {
			if (p.menuPage == menuPageNext) {
				return p;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Searches the page that will become current after the pending change.
	/// </summary>
	public MenuManagerItem GetNextItemById(Menu.ItemId id) {
		foreach (MenuManagerPage p in pages) {
			if (p.menuPage == menuPageNext) {
				foreach (MenuManagerItem i in p.buttons) {
					if (i.buttonId == id) {
						return i;
					}
				}
			}
		}
		return null;
	}
	

	/// <summary>
	/// Searches all pages in list order, so an id used on several pages returns the first page's
	/// item.
	/// </summary>
	public MenuManagerItem GetItemById(Menu.ItemId id) {
		foreach (MenuManagerPage p in pages) {
			foreach (MenuManagerItem i in p.buttons) {
				if (i.buttonId == id) {
					return i;
				}
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Skips non-buttons, inactive items and unfinished charges, and on overlap returns the first
	/// item in list order.
	/// </summary>
	private MenuManagerItem GetItemBelowPointer() {
		foreach (MenuManagerPage p in pages) {
			if (p.menuPage != menuPageCurr) {
				continue;
			}
			foreach (MenuManagerItem i in p.buttons) {
				if (i.menuPage != menuPageCurr) {
					continue;
				}
				if (!i.isButton) {
					continue;
				}
				if (!i.isActive) {
					continue;
				}
				if (i.chargingButton && i.charge < 1f) {
					continue;
				}
				if (i.hitTesting.Contains(pointer)) {
					return i;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Clamps the point into each rectangle and compares squared distances, which are 0 inside: for
	/// x 100..200, y 50..80 and point (250, 60) the nearest point is (200, 60), distance 2500. With
	/// &lt;= a tie goes to the later item; null when no button qualifies.
	/// </summary>
	private MenuManagerItem GetItemNearPointer(float px, float py) {
		MenuManagerItem best = null;
		float dist = 0;
		foreach (MenuManagerItem i in curPage.buttons) {
			if (i.isButton && i.isActive) {
				if (i.chargingButton && i.charge < 1f) {
					continue;
				}
				
				float nx = Mathf.Max(Mathf.Min(px, i.hitTesting.xMax), i.hitTesting.xMin);
				float ny = Mathf.Max(Mathf.Min(py, i.hitTesting.yMax), i.hitTesting.yMin);
				
		  		float ndist = (px - nx)*(px - nx) + (py - ny)*(py - ny);
				
				if (best == null) {
					dist = ndist;
				}
				
				if (ndist <= dist) {
					best = i;
					dist = ndist;
				}
			}
		}
		return best;
	}
	
	/// <summary>
	/// Returns the center of the nearest button, or Vector2.zero when none exists.
	/// </summary>
	public Vector2 GetNearestSnapPos(Vector2 p) {
		MenuManagerItem i = GetItemNearPointer(p.x, p.y);
		if (i == null) {
			return Vector2.zero;
		}
		
		float px = (i.hitTesting.xMin + i.hitTesting.xMax)/2;
		float py = (i.hitTesting.yMin + i.hitTesting.yMax)/2;
		
		tempVector2.Set(px, py);
		return tempVector2;
		
	}
	
	
	/// <summary>
	/// Unlike GetItemBelowPointer, it does not filter on button, active or charge state.
	/// </summary>
	private MenuManagerItem GetAnyItemBelowPointer() {
		foreach (MenuManagerItem i in curPage.buttons) {
			if (i.menuPage != menuPageCurr) {
				continue;
			}
			if (i.hitTesting.Contains(pointer)) {
				return i;
			}
		}
		return null;
	}
	
	
	public Vector2 GetPadPos() {
		return padPos;
	}
	
	/// <summary>
	/// Left beats right and down beats up when both are held; y is positive down to match GUI
	/// coordinates.
	/// </summary>
	private void PadUpdateKey() {
		if (Input.GetKey(KeyCode.LeftArrow)) {
			padPos.x = -1;
		} else if (Input.GetKey(KeyCode.RightArrow)) {
			padPos.x = 1;
		} else {
			padPos.x = 0;
		}
		if (Input.GetKey(KeyCode.DownArrow)) {
			padPos.y = 1;
		} else if (Input.GetKey(KeyCode.UpArrow)) {
			padPos.y = -1;
		} else {
			padPos.y = 0;
		}
	}
	
	
	/// <summary>
	/// Offset from the pad center divided by half its size: 50 pixels right of center on a 200-wide
	/// pad gives x 0.5. The result is not clamped, so points outside the pad exceed 1.
	/// </summary>
	private void PadUpdatePos(MenuManagerItem butt) {
		Vector2 p = pointer;
		
		Vector2 diff = p - butt.hitTesting.center;
		diff.x = diff.x / (butt.position.width/2);
		diff.y = diff.y / (butt.position.height/2);
		padPos.x = diff.x;
		padPos.y = diff.y;
	}
	
	/// <summary>
	/// While pressed the value follows the pointer; it recenters only when the button is up, so
	/// sliding off with the button held keeps the last value.
	/// </summary>
	private void PadUpdate(MenuManagerItem butt) {
		if (butt.isPressed) {
			PadUpdatePos(butt);
		} else if (!clickNew) {
			padPos = Vector2.zero;
		}
	}
	
	
	
	/// <summary>
	/// Single-pointer pass over the current page, updating kill counter text, activity, hover
	/// pulses and presses, then telling the strafe detector whether the pointer is over a control.
	/// </summary>
	private void CheckButtons() {
		
		bool inMenu = false;
		bool inRage = false;
		MenuManagerItem hoverButton = null;
		
		// check hover
		foreach(MenuManagerItem i in curPage.buttons) {
			// Done before the isButton filter so a non-button counter still updates; in survival
			// mode the text reads kills/wave size such as "7/20" unless quick mode.
			if (i.buttonId == Menu.ItemId.KILL_COUNTER) {
				i.isActive = HudManager.hudVisible == HudManager.HudVisible.ALL && TerrainManager.instance.gameMode != TerrainManager.GameMode.Running;
				if (TerrainManager.instance.gameMode == TerrainManager.GameMode.Survival) {
					i.text = levelControl.killedEnemiesNum.ToString();
					if (!TerrainManager.s_quickMode) {
						i.text += "/" + SurvivalLevelController.WaveEnemiesNum.ToString();
					}
				} else {
					i.text = levelControl.killedEnemiesNum.ToString();
					if (levelControl.killsNeeded > 0) {
						i.text += "/" + levelControl.killsNeeded.ToString();
					}
				}
			}
			if (!i.isButton) {
				continue;
			}
			if (i.buttonId == Menu.ItemId.BUTTON_PAD) {
				i.isActive = FPInputMobile.inputMode == InputMode.LEFT_PAD;
			}
			// An inactive but visible rage button still counts as rage area, so strafes stay
			// blocked there.
			if (!i.isActive) {
				if (i.buttonId == Menu.ItemId.BUTTON_RAGE) {
					if (i.isVisibleInactive && i.hitTesting.Contains(pointer)) {
						inRage = true;
					}
				}
				continue;
			}
			if (i.chargingButton && i.charge < 1f) {
				continue;
			}
			
			i.onHover = false;
			i.isPressed = false;
			if (i.hitTesting.Contains(pointer)) {
				// Later hovered items overwrite these flags, so the last hit in list order
				// decides.
				inMenu = i.buttonId != Menu.ItemId.BUTTON_PAD;
				inRage = i.buttonId == Menu.ItemId.BUTTON_RAGE;
				hoverButton = i;
				i.onHover = true;
				i.onHoverTime += elapsed*4f;
				if (i.onHoverTime > Mathf.PI) {
					i.onHoverTime -= Mathf.PI;
				}
				i.isPressed = clickNew;
				if (!clickOld && clickNew) {
					DoAction(i);
				}
			} else if (i.onHoverTime > 0f) {
				if (i.onHoverTime > Mathf.PI/2f) {
					i.onHoverTime += elapsed*4f;
					if (i.onHoverTime > Mathf.PI) {
						i.onHoverTime = 0;
					}
				} else {
					i.onHoverTime -= elapsed*4f;
					if (i.onHoverTime < 0f) {
						i.onHoverTime = 0f;
					}
				}
			}
			if (i.buttonId == Menu.ItemId.BUTTON_PAD) {
				PadUpdate(i);
			}
		}
		
		if (strafes != null) {
			strafes.canProcess = !inMenu && !inRage;
			strafes.ignoredTouches.Clear();
		}
		
		// Plays only when moving onto a new button, not when moving off.
		if (hoverButton != lastHover) {
			if (hoverButton != null && soundOnHover != null) {
	   			soundOnHover.audio.Play();
			}
			lastHover = hoverButton;
		}
	}

		
			
	/// <summary>
	/// Treats each live touch as its own pointer; clickNew is true only in the Began phase, so
	/// actions fire once when a touch starts. Instead of gating the strafe detector, touches over
	/// non-pad buttons go into its ignored list by finger id.
	/// </summary>
	private void CheckButtonsMulti() {
		
		if (strafes != null) {
			strafes.canProcess = true;
			strafes.ignoredTouches.Clear();
		}
		foreach (MenuManagerItem i in curPage.buttons) {
			i.isPressed = false;
		}
		
		foreach (Touch t in Input.touches) {
			
			if (t.phase == TouchPhase.Canceled) { 
				continue;
			} 
			if (t.phase == TouchPhase.Ended) {
				continue;
			}
			
			// Overwrites the shared pointer and click state, which the next single-pointer frame
			// then shifts into clickOld.
			pointer.x = t.position.x;
			pointer.y = Screen.height - t.position.y;
			clickNew = t.phase == TouchPhase.Began;
			// check hover
			foreach(MenuManagerItem i in curPage.buttons) {
				if (!i.isButton) {
					continue;
				}
				if (!i.isActive) {
					continue;
				}
				if (i.chargingButton && i.charge < 1f) {
					continue;
				}
				
				i.onHover = false;
				if (i.hitTesting.Contains(pointer)) {
					if (strafes != null && i.buttonId != Menu.ItemId.BUTTON_PAD) {
						strafes.ignoredTouches.Add(t.fingerId);
					}
					i.onHover = true;
					i.onHoverTime += elapsed*4f;
					if (i.onHoverTime > Mathf.PI) {
						i.onHoverTime -= Mathf.PI;
					}
					i.isPressed = true;
					if (clickNew) {
						DoAction(i);
					}
				} else if (i.onHoverTime > 0f) {
					if (i.onHoverTime > Mathf.PI/2f) {
						i.onHoverTime += elapsed*4f;
						if (i.onHoverTime > Mathf.PI) {
							i.onHoverTime = 0;
						}
					} else {
						i.onHoverTime -= elapsed*4f;
						if (i.onHoverTime < 0f) {
							i.onHoverTime = 0f;
						}
					}
				}
				if (i.buttonId == Menu.ItemId.BUTTON_PAD) {
					PadUpdate(i);
				}
			}
		}
	}
	

	/// <summary>
	/// Uses curPage, not its argument; a 16:9 rectangle of full screen height, so on 1024x768 it is
	/// about 1365 wide at x about -171 and the sides are cropped.
	/// </summary>
	private void DrawBackground(Menu.MenuPageId page) {
		
		if (curPage == null) {
			return;
		}
		
		if (curPage.background == null) {
	        return;
		}

        if (curPage.fullScreenBg)
        {
			float fw = Screen.width;
			float fh = Screen.height;
			
			float bw = fh/9f*16f;
			
			tempRect.Set((fw-bw)*0.5f, 0, bw, fh);
			GUI.DrawTexture(tempRect, curPage.background);
        }
        else
        {
            float scalex = AdjustScaleFactor * Screen.width / RefDimX;
            float w = curPage.background.width * scalex;
            float h = curPage.background.height * scalex;

            float x = (Screen.width - w) / 2f;
            float y = (Screen.height - h) / 2f;

            tempRect.Set(x, y, w, h);
            GUI.DrawTexture(tempRect, curPage.background, ScaleMode.ScaleToFit);		
        }
	}
	
	/// <summary>
	/// Lays out and draws every item of the current page and writes position and hitTesting for the
	/// next input pass.
	/// </summary>
	private void RenderButtons() {
		
		
    	float scalex = AdjustScaleFactor * Screen.width / RefDimX;
		
        if (scrolling && !IsPaused())
        {
            float adv = scrollRemain / scrollSmooth;
            scrollOffset.x += scrollDir * adv;
            scrollRemain -= adv;
            if (Mathf.Abs(scrollRemain) <= 0.1)
            {
                scrolling = false;
                scrollOffset.x += scrollDir * scrollRemain;
            }
        }
		
		foreach (MenuManagerItem i in curPage.buttons) {
			// When the HUD is not fully visible only pause and pad are drawn, and the input icons
			// show whichever matches the current mode.
			if (curPage.menuPage == Menu.MenuPageId.HUD) {
				if (HudManager.hudVisible != HudManager.HudVisible.ALL) {
					if (i.buttonId != Menu.ItemId.BUTTON_PAUSE && i.buttonId != Menu.ItemId.BUTTON_PAD) {
						continue;
					}
				}
				if (i.buttonId == Menu.ItemId.INPUT_ICON_TILT) {
					i.isActive = FPInputMobile.inputMode == InputMode.TILT;
				}
				if (i.buttonId == Menu.ItemId.INPUT_ICON_LEFT_SLIDE) {
					i.isActive = FPInputMobile.inputMode == InputMode.LEFT_SLIDE;
				}
				if (i.buttonId == Menu.ItemId.INPUT_ICON_RIGHT_SLIDE) {
					i.isActive = FPInputMobile.inputMode == InputMode.RIGHT_SLIDE;
				}
				if (i.buttonId == Menu.ItemId.INPUT_ICON_LEFT_PAD) {
					i.isActive = FPInputMobile.inputMode == InputMode.LEFT_PAD;
				}
			}
			
			// An item scale of 0 is treated as 1.
			float scale = scalex;
			if(i.scale != 0)
				scale *= i.scale;

			i.position.x = i.virtualPosition.x *  Screen.width;
			i.position.y = i.virtualPosition.y * Screen.height;
			i.position.width = i.virtualPosition.width *scale;
			i.position.height = i.virtualPosition.height * scale;
			
			// tempVector2 holds the aligned anchor and position is centered on the origin, so the
			// GUI matrix translates to the anchor and the pulse scales about the item center.
			if(i.normalImage != null) {
				tempVector2.Set(i.position.x, i.position.y);
				
				i.position.width = i.normalImage.width * scale;
				i.position.height = i.normalImage.height * scale;
				i.position.x = -i.position.width/2;
				i.position.y = -i.position.height/2;
				
				switch(i.xAlignement) {
					case XAlignementType.CENTER:
						// x = y = center
						if (i.scrollable) {
							tempVector2.x += scrollOffset.x;
						}
						break;
	        		case XAlignementType.LEFT_BORDER:
						tempVector2.x += i.normalImage.width * scale/2;
						break;
					case XAlignementType.RIGHT_BORDER:
						tempVector2.x += Screen.width - i.normalImage.width * scale/2;
						break;
				}
				switch(i.yAlignement) {
					case YAlignementType.MIDDLE:
						// x = y = center
						if (i.scrollable) {
							tempVector2.y += scrollOffset.y;
						}
						break;
					case YAlignementType.UPPER_BORDER:
						tempVector2.y += i.normalImage.height * scale/2;
						break;
					case YAlignementType.LOWER_BORDER:
						tempVector2.y += Screen.height - i.normalImage.height * scale/2;
						break;
				}
		
				float hoverScale = 1.0f + Mathf.Abs(Mathf.Sin(i.onHoverTime)) * 0.2f;
				if (i.buttonId == Menu.ItemId.BUTTON_PAD) {
					hoverScale = 0.8f;
				}
				
				GUI.matrix = Matrix4x4.TRS(new Vector3(tempVector2.x, tempVector2.y, 0), Quaternion.identity, new Vector3(hoverScale, hoverScale, 1.0f));
				if (!i.isActive && i.disabledImage != null && i.buttonId != Menu.ItemId.BUTTON_PAD) {
					GUI.DrawTexture(i.position, i.disabledImage, ScaleMode.ScaleToFit);
				}
				
				// The charging image fades in with charge, then GUI.color goes back to the frame
				// alpha so later items are not dimmed.
				if (i.chargingButton && i.charge < 1f) {
					if (i.disabledImage != null) {
						GUI.DrawTexture(i.position, i.disabledImage, ScaleMode.ScaleToFit);
					}
					tempColor = Color.white;
					if(blackFade)
						tempColor.a = i.charge;
					else
						tempColor.a = (1 - fadeAlpha) * i.charge;
					GUI.color = tempColor;
					GUI.DrawTexture(i.position, i.normalImage, ScaleMode.ScaleToFit);
					if(blackFade)
						tempColor.a = 1;
					else
						tempColor.a = (1 - fadeAlpha);
					
					GUI.color = tempColor;
				} else if (i.isActive && i.isToggle) {
					if (i.toggleStatus) {
						GUI.DrawTexture(i.position, i.selectImage, ScaleMode.ScaleToFit);
					} else {
						GUI.DrawTexture(i.position, i.normalImage, ScaleMode.ScaleToFit);
					}
				} else if (i.buttonId == Menu.ItemId.BUTTON_PAD) {
					if (i.isActive) {
						GUI.DrawTexture(i.position, i.normalImage, ScaleMode.ScaleToFit);
						tempRect.width = i.disabledImage.width * scale;
						tempRect.height = i.disabledImage.height * scale;
						tempRect.x = - tempRect.width/2 + padPos.x * i.position.width/2;
						tempRect.y = - tempRect.height/2 + padPos.y * i.position.height/2;
						GUI.DrawTexture(tempRect, i.disabledImage, ScaleMode.ScaleToFit);
					}						
				} else if (i.isActive || i.isVisibleInactive) {
					if (i.isPressed && i.selectImage != null) {
						GUI.DrawTexture(i.position, i.selectImage, ScaleMode.ScaleToFit);
					} else {
						GUI.DrawTexture(i.position, i.normalImage, ScaleMode.ScaleToFit);
					}
				}
    			// Shadow first, offset 3*scale down and right, then the colored text on top; the
    			// shared style's color is overwritten each time.
    			if (!string.IsNullOrEmpty(i.text))
	    		{
		    		bool wantText = true;
					Color col = normalTextColor;
					if (i.isActive) {
						if (i.onHover) {
							col = selectedTextColor;
						}
					} else {
						if (i.buttonId == Menu.ItemId.HUD_TEXT || i.buttonId == Menu.ItemId.KILL_COUNTER )
						{
							wantText = false;
						}
						col = disabledTextColor;
					}
					if (wantText)
					{
						tempRect = i.position;
						tempRect.x += i.textOffset.x * scale + 3*scale;
						tempRect.y += i.textOffset.y * scale + 3*scale;
					
						menuItem.normal.textColor = shadowTextColor;
						GUI.Label(tempRect, i.text, menuItem);
						tempRect.x -= 3*scale;
						tempRect.y -= 3*scale;
						menuItem.normal.textColor = col;
						GUI.Label(tempRect, i.text, menuItem);
					}
				}
				// Turns position into an absolute screen rectangle for hit testing; the hover
				// scale is not included.
				GUI.matrix = Matrix4x4.identity;
				i.position.x = tempVector2.x - i.position.width/2;
				i.position.y = tempVector2.y - i.position.height/2;
				if (i.fullScreenButton) {
					i.hitTesting.Set(0, 0, Screen.width, Screen.height);
				} else {
					i.hitTesting = i.position;
				}
			} else if (!string.IsNullOrEmpty(i.text)) {
					Color col = normalTextColor;
					GUIStyle style = menuItem;
					bool wantText = true;
					if (i.isActive) {
						if (i.onHover) {
							col = selectedTextColor;
						}
					} else {
						if (i.buttonId == Menu.ItemId.HUD_TEXT || i.buttonId == Menu.ItemId.CLOSE_COMBAT_BUTTON || i.buttonId == Menu.ItemId.KILL_COUNTER) {
							wantText = false;
						}
						col = disabledTextColor;
					}
					if (wantText) {
						if (i.buttonId == Menu.ItemId.TITLE) {
							style = menuItemTitle;
						}
						if (i.position.width == 0) {
							Vector2 size = style.CalcSize(i.textContent);
							tempRect = i.position;
							tempRect.x -= size.x/2;
							tempRect.y -= size.y/2;
							tempRect.x += i.textOffset.x + 3*scale;
							tempRect.y += i.textOffset.y + 3*scale;
							tempRect.width = size.x;
							tempRect.height = size.y;
						} else {
							float height = style.CalcHeight(i.textContent, i.position.width);
							tempRect = i.position;
							tempRect.x -= i.position.width/2;
							tempRect.y -= height/2;
							tempRect.x += i.textOffset.x + 3*scale;
							tempRect.y += i.textOffset.y + 3*scale;
							tempRect.width = i.position.width;
							tempRect.height = height;
						}
						
						style.normal.textColor = shadowTextColor;
						GUI.Label(tempRect, i.text, style);
						tempRect.x -= 3*scale;
						tempRect.y -= 3*scale;
						style.normal.textColor = col;
						GUI.Label(tempRect, i.text, style);
						if (i.fullScreenButton) {
							i.hitTesting.Set(0, 0, Screen.width, Screen.height);
						} else {
							i.hitTesting = tempRect;
						}
					}
					
					
			}
		}
	}
	
	/// <summary>
	/// Skipped while the loading plane shows or gameplay input is off, matching Update.
	/// </summary>
	private void OnGUI() {
		if(uxLoadingPlane.s_instance && uxLoadingPlane.s_instance.IsShown)
			return;
        if (baseInput != null && !baseInput.AllowGameplayInput)
		{
            return;
		}
		float scale = AdjustScaleFactor * Screen.width / RefDimX;
		// Fonts rescale from their saved base: base 20 on a 2048-wide screen with factor 1 becomes
		// 40.
		menuItem.fontSize = Mathf.CeilToInt(menuItemFontSize * scale);
		menuItemTitle.fontSize = Mathf.CeilToInt(menuItemTitleFontSize * scale);
		
	
		tempColor = Color.white;
		if(blackFade)
			tempColor.a = 1;
		else
			tempColor.a = (1 - fadeAlpha);
	
		GUI.color = tempColor;
		GUI.depth = GuiLayerManager.HUD_BG;
		DrawBackground (menuPageCurr);

		GUI.depth = GuiLayerManager.HUD;
		RenderButtons ();
				
		if (fade) {
			 // fade
			 if (blackFade) {
				GUI.depth = GuiLayerManager.FADE;
				tempColor = Color.black;
				tempColor.a = fadeAlpha;
				GUI.color = tempColor;
				tempRect.Set(0, 0, Screen.width, Screen.height);
				GUI.DrawTexture(tempRect, fadingTexture);
				GUI.color = Color.white;
			}
			
		}
		GUI.depth = GuiLayerManager.MENU_BG;
	}
		
	
	void Update ()
	{
		if (wantBlackFade) {
			wantBlackFade = false;
			blackFade = true;
			fade = true;
			fadeAlpha = 0f;
            fadeDir = 1f;
			fadeTime = 1.5f;
		}
		
		// lastUpdateTime updates before the early returns so hidden frames do not pile into one
		// large elapsed value.
		float realTime = Time.realtimeSinceStartup;
		elapsed = realTime-lastUpdateTime;
		if (first) {
			first = false;
			elapsed = 1.0f/50.0f;
		}
		lastUpdateTime = realTime;

        if (uxLoadingPlane.s_instance && uxLoadingPlane.s_instance.IsShown)
            return;

        if (baseInput != null && !baseInput.AllowGameplayInput)
		{
            return;
		}
		if (!IsPaused()) {
        	// Input waits while more than 3 pixels of scroll remain.
        	if (!scrolling || Mathf.Abs(scrollRemain) <= 3.0f)
        	{
				if (Input.touchCount > 1) {
	        		CheckButtonsMulti();
				} else {
		        	FillInputData();
		        	CheckButtons();
				}
        	}
	        menuTimer += elapsed;
			if (textDelay > 0f) {
				textDelay -= elapsed;
				if (textDelay <= 0) {
					textDelay = 0;
					MenuManagerItem i = GetItemById(Menu.ItemId.HUD_TEXT);
					if (i != null) {
						i.isActive = false;
					}
				}
			}
			
		
		}
        // Fading back ends at 0; fading to cover applies the pending page at 1 and turns around.
        // Requests made while fading back wait until it ends, and the early returns above freeze
        // the fade while the loading plane shows.
        if (fade)
        {
            fadeAlpha += fadeDir * elapsed / fadeTime;
            if (fadeDir < 0)
            {
                if (fadeAlpha <= 0)
                {
                    fade = false;
                    fadeAlpha = 0;
                }
            }
            else if (fadeAlpha >= 1.0)
            {
                UpdateMenu();
                fadeDir = -1;
                fadeAlpha = 1;
            }
        }
        else
        {
            UpdateMenu();
        }
	}


}
