// A small replacement for the UFPS components that the game's scripts look for or change.
using UnityEngine;

public class vp_FPWeaponHandler : MonoBehaviour
{
	public int CurrentWeaponIndex;
}

public class vp_FPInput : MonoBehaviour
{
	public bool AllowGameplayInput = true;
}

public class vp_Shooter : MonoBehaviour
{
	public float ProjectileDamage = 1f;
}

public class vp_DamageHandler : MonoBehaviour
{
	/// <summary>
	/// While set, enemies do less damage to the player.
	/// </summary>
	public static bool wrath;
}

public class vp_Pickup : MonoBehaviour
{
}

public class vp_HealthPickup : vp_Pickup
{
}
