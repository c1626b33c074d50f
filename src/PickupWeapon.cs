using UnityEngine;

/// <summary>
/// A weapon that the player can pick up.
/// </summary>
public class PickupWeapon : MonoBehaviour
{
}
