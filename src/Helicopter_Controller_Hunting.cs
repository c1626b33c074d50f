using UnityEngine;

/// <summary>
/// A helicopter of a hunting level, set by the level generator.
/// </summary>
public class Helicopter_Controller_Hunting : MonoBehaviour
{
	public enum Mode
	{
		Patrol,
		Attack
	}

	public Mode mode;
	public float spawnDelay;
	public float speed;
	public float shootingTime;
	public float enemyPrecision;
	public float enemyDamage;
	public float enemyFollowDamping;
}
