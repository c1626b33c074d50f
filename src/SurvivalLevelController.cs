public class SurvivalLevelController : LevelController
{
	/// <summary>
	/// How many enemies the current wave holds.
	/// </summary>
	public static int WaveEnemiesNum;
}
