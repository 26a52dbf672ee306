/*
 * Registers this marker's point as a car path node on the "Game" object's sc_patches, then links
 * it to its neighbours. AddPoint is delayed 0.1 s and FindPoint 0.2 s. The later delay gives
 * neighbouring markers time to register, because FindPoint reads their indices.
 */
using System;
using UnityEngine;

[Serializable]
public class sc_police_point : MonoBehaviour
{
    public Transform[] near_point;
    public ClassPointCar point;
    sc_patches script_path;
    
    void Start()
    {
        script_path = (sc_patches) GameObject.Find("Game").GetComponent(typeof(sc_patches));
        
        Invoke("AddPoint", 0.1f);
        Invoke("FindPoint", 0.2f);
    }
    
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, 5f);
    }
    
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        
        if (near_point != null && near_point.Length > 0)
        {
            for (int _i = 0; _i < near_point.Length; _i++)
            {
                if (near_point[_i]) Gizmos.DrawLine(near_point[_i].position, transform.position);
            }
        }
    }
    
    void AddPoint()
    {
        point._position = transform.position;
        // The index is the list count taken before adding, so it equals this point's position in
        // point_car. For example, the third marker to register gets index 2.
        point.index = script_path.point_car.Count;
        script_path.point_car.Add(point);
    }
    
    void FindPoint()
    {
        for (int _i = 0; _i < near_point.Length; _i++)
        {
            // Null slots are skipped. The neighbour's index is stored, not its transform.
            if (near_point[_i])
                script_path.point_car[point.index].near_point.Add(((sc_police_point) near_point[_i].GetComponent(typeof(sc_police_point))).point.index);
        }
        
        script_path.point_police.Add(script_path.point_car[point.index]);
    }
}
