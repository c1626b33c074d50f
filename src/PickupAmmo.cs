/*
 * Refills the current weapon's ammunition when the player touches this trigger. Start caches the
 * player's weapon handler and inventory and an optional pickup effect. OnTriggerEnter starts a
 * reload, sets the reserve and loaded ammo banks from GameSettings, then plays the sound and the
 * effect.
 */
using ZalvoBex;
using UnityEngine;

public class PickupAmmo : MonoBehaviour
{
    private vp_FPWeaponHandler weaponHandler;
    private vp_Inventory inventory;
    private int BulletsNumber;
    private int ClipCapacity;
    private string DisplayName;
    public AudioClip PickupSound;
    private ParticleSystem collectedAmmo;

    private void Start()
    {
        weaponHandler = Singleton<PlayerInstance>.Instance.GetComponent<vp_FPWeaponHandler>();
        inventory = Singleton<PlayerInstance>.Instance.GetComponent<vp_FPInventory>();
        // Looked up by name; if it is absent, collectedAmmo stays null and the effect is skipped
        // on pickup.
        GameObject collectedAmmoGameObject = GameObject.Find("VFX_CollectedAmmo");
        if (collectedAmmoGameObject != null)
        {
            collectedAmmo = collectedAmmoGameObject.particleSystem;
        }
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Only weapon indices 1 to 4 get ammo; index 0 and anything above 4 leave everything
            // unchanged.
            if (weaponHandler && weaponHandler.CurrentWeaponIndex > 0 && weaponHandler.CurrentWeaponIndex < 5)
            {
                other.GetComponent<vp_FPPlayerEventHandler>().Reload.TryStart(true);
                switch (weaponHandler.CurrentWeaponIndex)
                {
                    case 1:
                        DisplayName = "pistol";
                        break;
                    case 2:
                        DisplayName = "AK47";
                        break;
                    case 3:
                        DisplayName = "Shotgun";
                        break;
                    case 4:
                        DisplayName = "bow";
                        break;
                }

                // Weapon indices are 1-based here but Weapons is 0-based, so index 2 (AK47) reads
                // Weapons[1].
                GameSettings.Weapon currentWeapon = GameSettings.instance.Weapons[weaponHandler.CurrentWeaponIndex - 1];
                ClipCapacity = currentWeapon.ClipCapacity;
                // The reserve total is clips times clip size, e.g. 3 clips of 30 gives 90.
                BulletsNumber = currentWeapon.ClipMaxNumber * ClipCapacity;

                foreach (vp_UnitBankInstance unitBank in inventory.InternalUnitBanks)
                {
                    if (unitBank.UnitType.DisplayName == "bullet")
                    {
                        // The count is overwritten, not added to, and only the first bank named
                        // bullet changes.
                        unitBank.Count = BulletsNumber;
                        break;
                    }
                }

                foreach (vp_UnitBankInstance unitBank in inventory.UnitBankInstances)
                {
                    if (unitBank.Type.DisplayName == DisplayName)
                    {
                        // The bank whose type name matches the weapon's display name is filled to
                        // one clip.
                        unitBank.Count = ClipCapacity;
                        break;
                    }
                }

                inventory.SetDirty();
                if (PickupSound != null)
                {
                    audio.PlayOneShot(PickupSound);
                }
                if (collectedAmmo != null)
                {
                    collectedAmmo.Play();
                }
            }
        }
    }
}
