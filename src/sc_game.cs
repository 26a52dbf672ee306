using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's state on the "Game" object: the player, the traffic spawner beside it, the language
/// of the texts, the player's vehicles and the minimap's markers. Nothing is drawn here; the
/// markers are the minimap's data.
/// </summary>
[Serializable]
public class sc_game : MonoBehaviour
{
    public Transform player;
    public sc_spawner spawner;
    public int language = 0;
    public List<Transform> vehicle = new List<Transform>();
    public List<ClassMinimapObject> minimap = new List<ClassMinimapObject>();

    void Start()
    {
        if (!spawner) spawner = (sc_spawner) GetComponent(typeof(sc_spawner));
    }

    public void CreateMinimapObject(int _icon, Transform _target, Vector3 _position)
    {
        ClassMinimapObject _marker = new ClassMinimapObject();
        _marker.icon = _icon;
        _marker.target = _target;
        _marker.position = _position;
        minimap.Add(_marker);
    }

    /// <summary>
    /// Removes every marker of _target. The game's callers pass no _icon.
    /// </summary>
    public void DeleteMinimapObject(Transform _target, Transform _icon)
    {
        minimap.RemoveAll(m => m.target == _target);
    }

    public void DeleteAllMinimapObject()
    {
        minimap.Clear();
    }
}
