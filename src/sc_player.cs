using System;
using UnityEngine;

/// <summary>
/// The player's purse on the "Game" object.
/// </summary>
[Serializable]
public class sc_player : MonoBehaviour
{
    public Transform player;
    public int money = 0;

    public void MoneyAdd(int _money)
    {
        money += _money;
    }
}
