/// <summary>
/// Whether the HUD shows, and whether rage mode has been used.
/// </summary>
public static class HudManager
{
	public enum HudVisible
	{
		ALL,
		NONE
	}

	public static HudVisible hudVisible = HudVisible.ALL;

	public static bool wrathUsed;
}
