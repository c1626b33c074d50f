using UnityEngine;

/// <summary>
/// A helicopter of a survival level that carries an enemy.
/// </summary>
public class Helicopter_Controller_Survival_WithEnemy : MonoBehaviour
{
}
