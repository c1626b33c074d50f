using UnityEngine;

/// <summary>
/// Reports the player's achievements.
/// </summary>
public class GameCenterRambo : Singleton<GameCenterRambo>
{
	public void SendAchievement(string id)
	{
		Social.ReportProgress(id, 100.0, success => { });
	}
}
