/// <summary>
/// Marks the player's object.
/// </summary>
public class PlayerInstance : Singleton<PlayerInstance>
{
}
