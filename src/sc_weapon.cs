using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons a man carries, by weapon type, and the one in his hands.
/// </summary>
[Serializable]
public class sc_weapon : MonoBehaviour
{
    public List<int> weapon = new List<int>();
    public int weapon_select = 0;

    public void WeaponGive(int _type, bool _select, int _ammo, int _clip)
    {
        if (!weapon.Contains(_type)) weapon.Add(_type);
        if (_select) WeaponSelectType(_type);
    }

    public void WeaponSelectType(int _type)
    {
        if (weapon.Contains(_type)) weapon_select = _type;
    }
}
