// Stand-in for the traffic system asset, which is not on these machines: its waypoints and the
// container that lists every waypoint in the scene.
using System.Collections.Generic;
using UnityEngine;

public static class TrafficNodeContainer
{
    public static List<TrafficSystemNode> NodeContainer = new List<TrafficSystemNode>();
    public static List<PedestrianNode> PedestrianNodes = new List<PedestrianNode>();
}

/// <summary>A road or water waypoint; boats go on to one of its next boat points.</summary>
public class TrafficSystemNode : MonoBehaviour
{
    public List<Transform> nextBoatPoints = new List<Transform>();

    void Awake() => TrafficNodeContainer.NodeContainer.Add(this);

    void OnDestroy() => TrafficNodeContainer.NodeContainer.Remove(this);

    public Transform GetNextBoatPoint() =>
        nextBoatPoints.Count == 0 ? null : nextBoatPoints[Random.Range(0, nextBoatPoints.Count)];
}

public class PedestrianNode : MonoBehaviour
{
    void Awake() => TrafficNodeContainer.PedestrianNodes.Add(this);

    void OnDestroy() => TrafficNodeContainer.PedestrianNodes.Remove(this);
}
