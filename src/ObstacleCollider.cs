using UnityEngine;

/// <summary>
/// Marks a sector's object holding the colliders of its obstacles.
/// </summary>
public class ObstacleCollider : MonoBehaviour
{
}
