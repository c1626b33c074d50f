using UnityEngine;

/// <summary>
/// An enemy's stats, set by the level generator.
/// </summary>
public class EnemyController : MonoBehaviour
{
	public float health;
	public float speed;
	public float sightRange;
	public float reactionRange;
	public float stabRange;
	public float damage;
	public float precision;
	public float followDamping;
	public bool aware;
	public float resetOffset;
	public bool AutoStab;
}
