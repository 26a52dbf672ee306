/*
 * Sets race_now to whether CheckPoint lies within 1 unit of OnPoint. sc_spawner reads this flag.
 * Points missing in the inspector are looked up as children with those names.
 */
using System;
using UnityEngine;

[Serializable]
public class sc_raceflag : MonoBehaviour
{
    public bool race_now = false;
    public Transform OnPoint;
    public Transform OffPoint;
    public Transform CheckPoint;
    public int tick_counter = 0;

    void Start()
    {
        if (!OnPoint) OnPoint = transform.Find("OnPoint");
        if (!OffPoint) OffPoint = transform.Find("OffPoint");
        if (!CheckPoint) CheckPoint = transform.Find("CheckPoint");
    }
    
    void Update()
    {
        // The counter climbs from 0 to 10 and the check runs on the next frame, so the check runs
        // once per 11 frames.
        if (tick_counter >= 10)
        {
            tick_counter = 0;
            
            if (Vector3.Distance(CheckPoint.position, OnPoint.position) < 1f)
            {
                race_now = true;
            } else {
                race_now = false;
            }
            
        } else tick_counter++;
    }
}
