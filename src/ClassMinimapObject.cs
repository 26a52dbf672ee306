using System;
using UnityEngine;

/// <summary>
/// One minimap marker: its icon number, the object it marks and where it stands.
/// </summary>
[Serializable]
public class ClassMinimapObject
{
    public int icon = 0;
    public Transform target;
    public Vector3 position;
}
