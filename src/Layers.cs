public static class Layers
{
	/// <summary>
	/// The layer of the colliders that block bullets.
	/// </summary>
	public const int NAVMESH = 8;
}
