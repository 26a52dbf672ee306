/*
 * Manages traffic around Player. Traffic and pedestrian nodes between 80 and 140 units away are
 * picked as the spawn area. Listed vehicles beyond DestroyDistance are destroyed together with
 * their passengers. Nearer cars that have RCCCarControllerV2 and are in view get a vision check
 * started. When RaceFlag is set, Update replaces the 150 set in Start: 0 during a race, 90
 * otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class sc_spawner : MonoBehaviour
{
    public float MaxSpawnDistance = 0;
    public float MinSpawnDistance = 0;
    public float DestroyDistance = 0;
    public List<Transform> vehicle = new List<Transform>();
    public List<Transform> mans = new List<Transform>();
    public List<Transform> carPool = new List<Transform>();
    public List<Transform> boatPool = new List<Transform>();
    public List<Transform> manPool = new List<Transform>();
    public int CarDensity = 0;
    public int ManDensity = 0;
    public Transform Player;
    public Transform RaceFlag;
    public bool DrawArea = false;

    sc_game game_sc;

    void Start()
    {
        _timer = 0;
        game_sc = (sc_game) GetComponent(typeof(sc_game));
        UpdateSpawnDistance();
    }

    void UpdateSpawnDistance()
    {
        // The spawn ring is fixed at 80 to 140 units.
        MinSpawnDistance = 80; // spawn distance
        MaxSpawnDistance = MinSpawnDistance + 60;

        if (MaxSpawnDistance > 240) MaxSpawnDistance = 240;

        DestroyDistance = 150;

        if (DestroyDistance > 300)
            DestroyDistance = 300;
    }

    public Transform _collider;
    public float _timer = 0;
    List<Transform> _cars = new List<Transform>();

    void Update()
    {
        if (RaceFlag) {
        
            if (((sc_raceflag) RaceFlag.GetComponent(typeof(sc_raceflag))).race_now)
            {
                // With a distance of 0, every listed vehicle away from the player's exact spot is
                // destroyed during a race.
                DestroyDistance = 0;
            } else {
                DestroyDistance = 30 + 60;

                if (DestroyDistance > 300)
                    DestroyDistance = 300;
            }
        
        }
    
        for (int _i = 0; _i < vehicle.Count; _i++)
        {
            // Null entries fail both branches. In any frame, a vehicle is either destroyed or
            // tested for vision, never both.
            if (vehicle[_i] != null 
                && Vector3.Distance(Player.position,
                                vehicle[_i].transform.position) > DestroyDistance)
            {
                DestroyUnneededObject(vehicle[_i].transform);
            }
            else
            if (vehicle[_i] != null
                 && vehicle[_i].GetComponent(typeof(RCCCarControllerV2)))
            {
                // If the ray hits nothing, hit keeps its default with a null transform, and the
                // blocking test fails.
                RaycastHit hit = default(RaycastHit);
                
                Physics.Raycast(game_sc.player.position,
                                vehicle[_i].transform.position - game_sc.player.position,
                                out hit);
                
                // A layer 11 object whose pivot is closer than the car blocks it, so no check is
                // started.
                if (hit.transform != null
                    && hit.transform.gameObject.layer == 11
                    && Vector3.Distance(hit.transform.position,
                                        game_sc.player.position)
                    < Vector3.Distance(game_sc.player.position,
                                   vehicle[_i].transform.position))
                {
                    continue;
                } else
                if (game_sc.player.transform.worldToLocalMatrix.MultiplyPoint(vehicle[_i].transform.position).z < 0
                    || Vector3.Distance(game_sc.player.position, vehicle[_i].transform.position) <= 5)
                {
                    // Cars behind the player (negative local z) or within 5 units are skipped too.
                    continue;
                }
                
                // A new coroutine starts every frame the car passes these tests. It gets this
                // object and the player.
                StartCoroutine(((RCCCarControllerV2) vehicle[_i].GetComponent(typeof(RCCCarControllerV2))).CheckVision(gameObject, game_sc.player));
            }
        }
    }

    void DestroyUnneededObject(Transform obj)
    {
        // Needs sc_vehicle on obj. Its passengers are destroyed with it, and a vehicle with no
        // seats too.
        for (int i = 0; i < ((sc_vehicle) obj.gameObject.GetComponent(typeof(sc_vehicle))).place.Length; i++)
        {
            if (((sc_vehicle) obj.gameObject.GetComponent(typeof(sc_vehicle))).place[i].man != null)
                Destroy(((sc_vehicle) obj.gameObject.GetComponent(typeof(sc_vehicle))).place[i].man.gameObject);
        }

        Destroy(obj.gameObject);
    }

    /// <summary>
    /// Keeps nodes strictly between the two distances. With 80 and 140, a node at exactly 80 or 140
    /// is left out, and one at 100 is kept.
    /// </summary>
    public TrafficSystemNode[] GetNodesInSpawnArea()
    {
        List<TrafficSystemNode> nodeList = new List<TrafficSystemNode>();
        for (int i = 0; i < TrafficNodeContainer.NodeContainer.Count; i++)
        {
            if (Vector3.Distance(TrafficNodeContainer.NodeContainer[i].transform.position, Player.position) <= MinSpawnDistance)
                continue;

            if (Vector3.Distance(TrafficNodeContainer.NodeContainer[i].transform.position, Player.position) >= MaxSpawnDistance)
                continue;

            nodeList.Add(TrafficNodeContainer.NodeContainer[i]);
        }
        return nodeList.ToArray();
    }

    /// <summary>
    /// The same ring test over pedestrian nodes. The array is empty if none qualify.
    /// </summary>
    PedestrianNode[] GetPedestrianNodesInSpawnArea()
    {
        List<PedestrianNode> nodeList = new List<PedestrianNode>();

        for (int i = 0; i < TrafficNodeContainer.PedestrianNodes.Count; i++)
        {
            if (Vector3.Distance(TrafficNodeContainer.PedestrianNodes[i].transform.position, Player.position) <= MinSpawnDistance)
                continue;

            if (Vector3.Distance(TrafficNodeContainer.PedestrianNodes[i].transform.position, Player.position) >= MaxSpawnDistance)
                continue;

            nodeList.Add(TrafficNodeContainer.PedestrianNodes[i]);
        }
        return nodeList.ToArray();
    }
}
