using UnityEngine;

/// <summary>
/// A helicopter of a survival level that carries an enemy.
/// </summary>
public class Helicopter_Controller_Survival_WithEnemy : MonoBehaviour
{
}

/// <summary>
/// A spot inside a level object where loot or an enemy can be placed.
/// </summary>
public class LootObject : MonoBehaviour
{
	public bool isUsed;
}

/// <summary>
/// Keeps an object whole instead of merged into its sector's meshes.
/// </summary>
public class IgnoreMerging : MonoBehaviour
{
}

/// <summary>
/// Marks a sector's object holding the colliders of its obstacles.
/// </summary>
public class ObstacleCollider : MonoBehaviour
{
}

/// <summary>
/// A weapon that the player can pick up.
/// </summary>
public class PickupWeapon : MonoBehaviour
{
}

public static class Layers
{
	/// <summary>
	/// The layer of the colliders that block bullets.
	/// </summary>
	public const int NAVMESH = 8;
}
