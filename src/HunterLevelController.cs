/// <summary>
/// Adds no members of its own to LevelController; Scenes puts it on the player object.
/// </summary>
public class HunterLevelController : LevelController
{
}
