namespace Events
{
	/// <summary>
	/// Published when a level's result is shown, with how the level ended.
	/// </summary>
	public class LevelFinished
	{
		public enum Status
		{
			Won,
			Intro
		}

		public Status m_status;
	}
}
