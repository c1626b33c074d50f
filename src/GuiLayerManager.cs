/// <summary>
/// The GUI.depth of each layer, front to back.
/// </summary>
public static class GuiLayerManager
{
	public const int FADE = 10;
	public const int HUD = 20;
	public const int HUD_BG = 30;
	public const int MENU_BG = 40;
}
