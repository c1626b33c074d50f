using UnityEngine;

/// <summary>
/// Counts the player's kills against the level's target.
/// </summary>
public class LevelController : MonoBehaviour
{
	public int killedEnemiesNum;

	public int killsNeeded;
}
