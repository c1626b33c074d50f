/*
 * Runs every level change as a single persistent instance. The static LoadLevel records the target
 * scene, the start time, a quote and the big-level flag. OnGUI then fades the screen to black over
 * c_fadeTime of real time and starts an asynchronous load. While loading, it draws the background
 * and labels. For big levels, once the load ends it freezes game time and blinks a continue prompt
 * until Update sees a click, which restores time, audio listeners and sounds and raises Closed.
 * Other levels close as soon as loading ends.
 */
using UnityEngine;
using Events;
using GameStatus = Events.LevelFinished.Status;

namespace Events
{
	/// <summary>
	/// Event with no data, published by LoadLevel before any other step of a level change.
	/// </summary>
	public class LoadingPlaneShown
	{
	}
}

public class uxLoadingPlane : MonoBehaviour, IHandler, IHandler<LevelFinished>
{
	/// <summary>
	/// Real seconds of fade before the load starts; alpha is elapsed / 0.5, so 0.25 s after
	/// LoadLevel draws at alpha 0.5.
	/// </summary>
	private const float c_fadeTime		= 0.5f;

	/// <summary>
	/// A new quote is picked only if more than 10 real seconds passed since the previous LoadLevel
	/// that scheduled a load.
	/// </summary>
	private const float c_quotePeriod	= 10f;

	/// <summary>
	/// Set by OnGUI once loading is under way, cleared on close either by a click in Update or at
	/// once for levels that are not big.
	/// </summary>
	private bool		m_isPlaneShown;

	private GUIStyle	m_quoteLabel;

	private GUIStyle	m_loadingLabel;

	/// <summary>
	/// Big levels show a quote and wait for a click; others close as soon as loading ends.
	/// </summary>
	private bool		m_bigLevel;

	/// <summary>
	/// Index 1 to 20, formatted as two digits into a string key, e.g. 7 gives "LOADING_QUOTE_07".
	/// </summary>
	public int 			m_selectedQuote;

	/// <summary>
	/// float.MaxValue means no load is pending, so the fade test in OnGUI never passes;
	/// -float.MaxValue lets the first LoadLevel always pick a quote.
	/// </summary>
	private float		m_finishedTime	= float.MaxValue;
	private float 		m_lastQuoteTime = -float.MaxValue;

	public uxBool m_playedOnce;

	public GUISkin m_skin;

	public Texture m_loadingImage;

	/// <summary>
	/// Redirect rules checked by LoadLevel against the current scene and requested name.
	/// </summary>
	public uxLoadingPlane.LevelTransition[] m_transitions;

	public uxLoadingPlaneClosedEventHandler Closed;

	#region static_variables
	public static string oldScene;
	/// <summary>
	/// Listeners silenced while the plane is shown; the array is kept after close so they can be
	/// re-enabled.
	/// </summary>
	private AudioListener[] ears = null;
	/// <summary>
	/// A repeated LoadLevel with this same name is ignored; cleared on close.
	/// </summary>
	private string m_nextLevelName;

	public static bool quickmode;
	/// <summary>
	/// Outro scene held back by a transition and loaded on the next LoadLevel call that uses a
	/// different name, in place of the name requested.
	/// </summary>
	private static string afterNextLevel = null;

	#endregion

	/// <summary>
	/// Only the first instance stays; a later one removes this component, not its game object.
	/// </summary>
	protected void Start()
	{
		if (s_instance)
		{
			Destroy(this);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static uxLoadingPlane s_instance = null;

	public bool IsShown
	{
		get { return m_isPlaneShown; }
	}

	void Update()
	{
		// A click counts only when the plane is up and the load has finished.
		if (Input.GetMouseButtonDown(0) && m_isPlaneShown && !Application.isLoadingLevel)
		{
			// Undoes the zero time scale that OnGUI sets while waiting for the click.
			Time.timeScale = 1;
			if (ears != null)
			{
				foreach (AudioListener l in ears)
				{
					l.enabled = true;
				}
			}
			SectorData sector = FindObjectOfType<SectorData>();
			if (sector != null)
			{
				foreach(AudioSource source in sector.audioSources)
				{
					source.Play();
				}
			}
			m_isPlaneShown = false;
			m_nextLevelName = null;
			if (Closed != null) { Closed(); }
			foreach (AudioController ac in (AudioController[])FindObjectsOfType(typeof(AudioController)))
			{
				StartCoroutine(ac.FadeIn());
			}
		}
		else if (m_isPlaneShown)
		{
			// Searched again every frame while shown, so listeners from the newly loaded scene are
			// silenced too.
			ears = (AudioListener[])FindObjectsOfType(typeof(AudioListener));
			if (ears != null)
			{
				foreach (AudioListener l in ears)
				{
					l.enabled = false;
				}
			}
		}
		else if (ears != null)
		{
			foreach (AudioListener l in ears)
			{
				// Listeners from the unloaded scene may be destroyed by now.
				if (l != null)
				{
				l.enabled = true;
				}
			}
		}
	}

	protected void OnGUI()
	{
		// Low depth keeps the plane above other GUI drawn with higher depth.
		GUI.depth = -1000;
		if (!Application.isLoadingLevel && !m_isPlaneShown)
		{
			if (m_finishedTime < Time.realtimeSinceStartup)
			{
				// After 0.5 s of fade the load starts; it keeps being requested on each pass until
				// Unity reports loading.
				if (m_finishedTime + c_fadeTime < Time.realtimeSinceStartup)
				{
					InternalLoadLevel();
				}
				GUI.color	= new Color(0, 0, 0, (Time.realtimeSinceStartup - m_finishedTime) / c_fadeTime);
				DrawBackground(m_loadingImage, true);
			}
			return;
		}
		// Clearing the pending time stops the fade branch from running again once the plane is up.
		m_finishedTime  = float.MaxValue;
		m_isPlaneShown	= true;
		DrawBackground(m_loadingImage, true);
		GUI.color		= Color.white;
		GUI.skin		= m_skin;
		GUI.matrix		= UIMatrix;
		if (m_quoteLabel == null)
		{
			m_quoteLabel = new GUIStyle(GUI.skin.label);
			m_quoteLabel.alignment = TextAnchor.MiddleRight;
			m_quoteLabel.fontSize = 32;
			m_quoteLabel.normal.textColor = Color.grey;
		}
		if (m_loadingLabel == null)
		{
			m_loadingLabel = new GUIStyle(GUI.skin.label);
			m_loadingLabel.alignment = TextAnchor.MiddleCenter;
			m_loadingLabel.fontSize = 32;
		}
		// Quote area in the 768-high UI space: 70% of the width, centred, 280 units above the
		// bottom; the second label sits 150 lower.
		var rect = new Rect(UIRect.width * 0.15f, UIRect.height - 280, UIRect.width * 0.7f, 120);
		string quote;
		if (m_bigLevel)
		{
			quote = string.Format("LOADING_QUOTE_{0:00}", m_selectedQuote);
			GUI.Label(rect, (uxString)quote, m_quoteLabel);
		}
		// Levels that are not big close as soon as loading ends, without waiting for input.
		if (!Application.isLoadingLevel && !m_bigLevel)
		{
			m_isPlaneShown = false;
			m_nextLevelName = null;
			if (Closed != null) { Closed(); }
			return;
		}
		rect.y += 150;
		if (Application.isLoadingLevel)
		{
			GUI.Label(rect, (uxString)"loading_label", m_loadingLabel);
		}
		else
		{
			// Floor of twice the seconds alternates parity, so the prompt shows for half a second
			// and hides for the next half.
			if ((int)(Time.realtimeSinceStartup * 2) % 2 == 0)
			{
				GUI.Label(rect, (uxString)"loading_continue", m_loadingLabel);
			}
			Time.timeScale = 0f;
		}
	}

	/// <summary>
	/// Scales the image to fill one screen axis and centres it on the other, keeping its aspect.
	/// With a 1024x512 image on 1920x1080 fitting by height, the computed height is
	/// (int)(1080*0.5/0.5625)=960, giving (0,60,1920,960); the other branch gives width 2160 at
	/// x=-120. It always returns true.
	/// </summary>
	public static bool GetBackgroundRect(Vector2 image, Vector2 screen, bool fitByHeight, ref Rect rect)
	{
		float imageAspect  = image.y  / image.x;
		float screenAspect = screen.y / screen.x;
		if (fitByHeight)
		{
			int width = (int)(screen.y * imageAspect / screenAspect);
			rect.Set(0, (screen.y - width) / 2, screen.x, width);
		}
		else
		{
			int height = (int)(screen.x * screenAspect / imageAspect);
			rect.Set((screen.x - height) / 2, 0, height, screen.y);
		}
		return true;
	}

	/// <summary>
	/// False when no texture is set; otherwise it uses the current screen size.
	/// </summary>
	public static bool GetBackgroundRect(Texture image, bool fitByHeight, ref Rect rect)
	{
		if (!image) {return false;}
		return GetBackgroundRect(new Vector2(image.width, image.height), new Vector2(Screen.width, Screen.height), fitByHeight, ref rect);
	}

	public static Rect DrawBackground(Texture image, bool fitByHeight)
	{
		var rect = new Rect();
		if (GetBackgroundRect(image, fitByHeight, ref rect))
		{
			GUI.DrawTexture(rect, image);
		}
		return rect;
	}

	/// <summary>
	/// Maps the sprite's pixel rect into the 768-high UI space and flips y from bottom-up to GUI
	/// top-down. With a 1536-high texture the scale is 0.5, and a rect with y 100 and height 200
	/// becomes y 618 and height 100.
	/// </summary>
	public static Rect SpriteToRect(Sprite sprite)
	{
		if (!sprite) { return default(Rect); }
		var scale = UIRect.height / sprite.texture.height;
		return new Rect(sprite.rect.x * scale, (sprite.texture.height - sprite.rect.y - sprite.rect.height) * scale, sprite.rect.width * scale, sprite.rect.height * scale);
	}

	public static Matrix4x4 UIMatrix
	{
		// Uniform scale by screen height over 768; on 1080 pixels that is 1.40625 on both axes.
		get { return Matrix4x4.Scale(new Vector3(Screen.height / UIRect.height, Screen.height / UIRect.height, 1)); }
	}

	public static Rect UIRect
	{
		// Virtual canvas 768 high whose width follows the screen aspect; 1920x1080 gives a width
		// of about 1365.33.
		get { return new Rect(0, 0, Screen.width * 768f / Screen.height, 768f); }
	}

	private void InternalLoadLevel()
	{
		Application.LoadLevelAsync(m_nextLevelName);
	}

	/// <summary>
	/// Resets time and pause, applies quick-mode state, then either schedules a faded load on the
	/// instance or, when there is none, loads synchronously at once.
	/// </summary>
	public static void LoadLevel(string levelName)
	{
		EventRouter.Instance.Publish(new LoadingPlaneShown());
		oldScene = Application.loadedLevelName;
		Time.timeScale = 1.0f;
		vp_TimeUtility.Paused = false;

		if (TerrainManager.s_quickMode)
		{
			quickmode = true;
			s_instance.m_playedOnce.Value = false;
			// Leaving quick mode happens only when the request is for "Main Menu".
			if (levelName == "Main Menu")
			{
				TerrainManager.s_quickMode = false;
				TerrainManager.s_quickModeType = null;
			}
		}
		else
		{
			quickmode = false;
		}
		if (s_instance)
		{
			if (s_instance.m_nextLevelName != levelName)
			{
				// A held outro takes priority over whatever was requested.
				if (afterNextLevel != null)
				{
					levelName = afterNextLevel;
					afterNextLevel = null;
				}
				else if (!TerrainManager.s_quickMode && (PersistentGameState.s_gameStatus != GameStatus.Intro))
				{
					var transition = System.Array.Find(s_instance.m_transitions, x => x.m_source == Application.loadedLevelName && x.m_destination == levelName);
					if (transition != null)
					{
						// A replacement containing "Outro" is deferred: the requested level loads
						// now and the outro on the next call.
						if (transition.m_replacement.Contains("Outro"))
						{
							afterNextLevel = transition.m_replacement;
						}
						else
						{
							levelName = transition.m_replacement;
						}
					}
				}
				// Starting the timer is what makes OnGUI begin the fade.
				s_instance.m_finishedTime = Time.realtimeSinceStartup;
				if (Time.realtimeSinceStartup - s_instance.m_lastQuoteTime > c_quotePeriod)
				{
					s_instance.m_selectedQuote = UnityEngine.Random.Range(0, 20) + 1;
				}
				s_instance.m_lastQuoteTime = Time.realtimeSinceStartup;
				// E.g. "Level 3" is big; "Level Intro", "Level Outro" and "Main Menu" are not.
				s_instance.m_bigLevel = levelName.Contains("Level") && !(levelName.Contains("Intro") || levelName.Contains("Outro"));
				s_instance.m_nextLevelName = levelName;
			}
		}
		else
		{
			Resources.UnloadUnusedAssets();
			Application.LoadLevel(levelName);
		}
	}

	public void Handle(LevelFinished evt)
	{
	}

	/// <summary>
	/// One redirect rule; it matches when the loaded scene equals m_source and the request equals
	/// m_destination.
	/// </summary>
	[System.Serializable]
	public class LevelTransition
	{
		public string m_source;

		public string m_destination;

		public string m_replacement;
	}
}
