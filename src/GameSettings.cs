using UnityEngine;

/// <summary>
/// The game's settings, one per scene: difficulty, weapons and rage mode.
/// </summary>
public class GameSettings : MonoBehaviour
{
	public static GameSettings instance;

	public enum GameDifficulty
	{
		Easy,
		Normal,
		Hard
	}

	/// <summary>
	/// What a difficulty changes; counts and percentages are whole numbers.
	/// </summary>
	[System.Serializable]
	public class Difficulty
	{
		public int EnemiesToKill;
		public int medikitsAmount;
		public int SurvivalEnemiesNumber;
		public float enemyHealth;
		public float enemyDamage;
		public float enemyPrecision;
		public float enemyRotationDamping;
	}

	[System.Serializable]
	public class Weapon
	{
		public int ClipCapacity;
		public int ClipMaxNumber;
	}

	public bool GodMode;
	public bool AutoStab;
	public GameDifficulty gameDifficulty = GameDifficulty.Normal;

	/// <summary>
	/// [0] is Easy's, [1] Hard's.
	/// </summary>
	public Difficulty[] Difficulties;

	/// <summary>
	/// One per weapon index from 1: pistol, AK47, shotgun, bow.
	/// </summary>
	public Weapon[] Weapons;

	public float wrathWeaponExtraDamage = 10f;
	public float wrathTime = 10f;
	public float strafeSpeedFactor = 1f;

	void Awake()
	{
		instance = this;
	}
}
