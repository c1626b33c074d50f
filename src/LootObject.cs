using UnityEngine;

/// <summary>
/// A spot inside a level object where loot or an enemy can be placed.
/// </summary>
public class LootObject : MonoBehaviour
{
	public bool isUsed;
}
