using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mission's racer car: the mission that made it and the race's waypoints, in order.
/// </summary>
[Serializable]
public class sc_racer : MonoBehaviour
{
    public sc_mission script_mission;
    public List<Transform> points = new List<Transform>();
}
