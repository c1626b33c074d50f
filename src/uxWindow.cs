/*
 * Draws a background texture as a full-screen IMGUI panel, scaled from a 1024x768 reference space
 * to fit the screen width or height. Start derives the panel size and base matrix once, or
 * disables the object when the background rect cannot be obtained. OnGUI then draws using the
 * runtime color and matrix, which SetWindowTransition animates. A child window reuses its parent
 * window's color and matrix, so nested windows fade and zoom together.
 */
using UnityEngine;

public class uxWindow : uxCallback, uxIDescriptable
{
    private const float c_scalingTransition = 1.25f;
    private uxWindow m_parent;
    /// <summary>
    /// Reference panel in GUI units; Start stretches one side to the texture's aspect, e.g. Width
    /// fit on a 1280x720 panel gives width 768*1280/720 ≈ 1365.3.
    /// </summary>
    private Rect m_panelNormalized = new Rect(0.0f, 0.0f, 1024f, 768f);
    private Matrix4x4 m_matrix = Matrix4x4.identity;
    public GUISkin m_skin;
    public Texture m_background;
    public uxWindow.FitScreen m_fitScreen;
    private Rect m_panel;
    private Matrix4x4 m_rtMatrix = Matrix4x4.identity;
    private Color m_rtColor = Color.white;
    public int m_depth = 100;
    public bool m_smoothTransition = true;
    public bool m_blockClick = true;

    public string Description
    {
        get
        {
            return string.Format("Toggle {0}", this.name.ToLower());
        }
    }

    public int Depth { get; private set; }

    public GUISkin Skin { get; private set; }

    public Color Color
    {
        get
        {
            // Delegates up the chain, so only the root window's transition state takes effect.
            return this.m_parent ? this.m_parent.Color : this.m_rtColor;
        }
    }

    public Matrix4x4 Matrix
    {
        get
        {
            return this.m_parent ? this.m_parent.Matrix : this.m_rtMatrix;
        }
    }

    protected void Start()
    {
        // Fills m_panel with the screen-space rect for the background.
        if (!uxLoadingPlane.GetBackgroundRect(this.m_background, this.m_fitScreen == uxWindow.FitScreen.Height, ref this.m_panel))
        {
            Debug.LogWarning(string.Format("Background texture is not specified for object '{0}'", this.name), this.gameObject);
            this.gameObject.SetActive(false);
        }
        else
        {
            if (this.transform.parent)
                this.m_parent = this.transform.parent.GetComponent<uxWindow>();
            switch (this.m_fitScreen)
            {
                case uxWindow.FitScreen.Width:
                    this.m_panelNormalized.width = this.m_panelNormalized.height * this.m_panel.width / this.m_panel.height;
                    // Maps the 768-unit reference height onto the screen, e.g. a 1080-pixel-tall
                    // screen gives scale 1080/768 = 1.40625.
                    this.m_matrix = Matrix4x4.TRS(new Vector3(this.m_panel.x, this.m_panel.y), Quaternion.identity, new Vector3(Screen.height / this.m_panelNormalized.height, Screen.height / this.m_panelNormalized.height, 1f));
                    break;
                case uxWindow.FitScreen.Height:
                    this.m_panelNormalized.height = this.m_panelNormalized.width * this.m_panel.height / this.m_panel.width;
                    this.m_matrix = Matrix4x4.TRS(new Vector3(this.m_panel.x, this.m_panel.y), Quaternion.identity, new Vector3(Screen.width / this.m_panelNormalized.width, Screen.width / this.m_panelNormalized.width, 1f));
                    break;
            }
            this.m_rtMatrix = this.m_matrix;
            this.Depth = this.m_depth - 1;
            this.Skin = this.m_skin;
        }
    }

    protected void OnGUI()
    {
        GUI.depth = this.m_depth;
        GUI.color = this.Color;
        GUI.matrix = this.Matrix;
        // Places an invisible, contentless button over the whole panel so it consumes clicks.
        if (this.m_blockClick)
            GUI.Button(this.m_panelNormalized, GUIContent.none, GUI.skin.label);
        GUI.DrawTexture(this.m_panelNormalized, this.m_background);
    }

    public void SetWindowTransition(float value)
    {
        // Value 0 gives scale 1.25, an offset of -1/8 screen and alpha 0, keeping the zoom
        // centred. Value 1 restores the base matrix at full opacity.
        float scale = c_scalingTransition - value * 0.25f;
        float offset = -0.125f * (1f - value);
        this.m_rtColor = new Color(1f, 1f, 1f, value);
        this.m_rtMatrix = Matrix4x4.TRS(new Vector3(Screen.width * offset, Screen.height * offset, 0.0f), Quaternion.identity, new Vector3(scale, scale, 1f)) * this.m_matrix;
    }

    public void DeactivateWindow()
    {
        this.gameObject.SetActive(false);
    }

    public override void OnCallback(Component sender, string name)
    {
        // Plays the click sound, then toggles this window's own game object.
        Singleton<AudioManager>.Instance.PlayClip(this.audioClip);
        uxCallbackToggleObject.Toggle(this.gameObject);
    }

    public enum FitScreen
    {
        Width,
        Height,
    }
}
