using System;
using UnityEngine;

/// <summary>
/// One seat of a vehicle and the man in it; seat 0 is the driver's.
/// </summary>
[Serializable]
public class ClassPlace
{
    public Transform man;
}
