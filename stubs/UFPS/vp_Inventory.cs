// A small replacement for UFPS's inventory: the unit banks that the ammo pickup refills.
using System.Collections.Generic;
using UnityEngine;

public class vp_ItemType
{
	public string DisplayName;
}

public class vp_UnitBankInstance
{
	/// <summary>
	/// The weapon's bank type; null for an internal bank of loose units.
	/// </summary>
	public vp_ItemType Type;

	public vp_ItemType UnitType;

	public int Count;
}

public class vp_Inventory : MonoBehaviour
{
	public List<vp_UnitBankInstance> InternalUnitBanks = new List<vp_UnitBankInstance>();

	public List<vp_UnitBankInstance> UnitBankInstances = new List<vp_UnitBankInstance>();

	/// <summary>
	/// Set when the banks have changed; nothing clears it.
	/// </summary>
	public bool Dirty { get; private set; }

	public void SetDirty()
	{
		Dirty = true;
	}
}

public class vp_FPInventory : vp_Inventory
{
}
