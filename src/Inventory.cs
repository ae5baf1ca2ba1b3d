/*
 * Keeps the list of owned weapon IDs and the equipped WeaponDef; equipping succeeds only for a
 * weapon whose ID is already in the list.
 */
using System.Collections.Generic;

// Defines the weapon inventory of the player.
public class Inventory
{
    private WeaponDef m_equippedWeapon;
    private List<int> m_weaponIDs = new List<int>();

    public void Clear()
    {
        m_weaponIDs.Clear();
        m_equippedWeapon = null;
    }

    public void AddWeapon(int id)
    {
        // Duplicates are not checked, so the same ID can be listed twice.
        m_weaponIDs.Add(id);
    }

    public bool HasWeapon(int id)
    {
        return m_weaponIDs.Contains(id);
    }

    public void EquipWeapon(WeaponDef weapon)
    {
        if (weapon == null)
        {
            return;
        }

        if (m_weaponIDs.Contains(weapon.ID))
        {
            m_equippedWeapon = weapon;
        }
    }

    /// <summary>
    /// The asset comes from GameData's assets data; an unowned ID leaves the current weapon in
    /// place.
    /// </summary>
    public void EquipWeapon(int id)
    {
        if (m_weaponIDs.Contains(id))
        {
            GameDataAssets data = GameData.GetInstance().GetAssetsData();
            m_equippedWeapon = data.GetWeaponAsset(id);
        }
    }

    public WeaponDef GetEquippedWeapon()
    {
        return m_equippedWeapon;
    }

    public int GetWeaponID(int index)
    {
        return m_weaponIDs[index];
    }

    public int GetWeaponsCount()
    {
        return m_weaponIDs.Count;
    }   
}
