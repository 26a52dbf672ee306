using System;
using UnityEngine;

/// <summary>
/// Drives its vehicle without a player: in a simple race, once someone is at the wheel, it steers
/// to each of the car's sc_racer.points in turn and stops after the last one.
/// </summary>
[Serializable]
public class sc_vehicle_bot : MonoBehaviour
{
    public bool race = false;
    public int point = 0;
    public float point_distance = 5;

    void Update()
    {
        if (!race || !((sc_vehicle) GetComponent(typeof(sc_vehicle))).driver) return;

        sc_racer _racer = (sc_racer) GetComponent(typeof(sc_racer));

        if (!_racer || point >= _racer.points.Count)
        {
            race = false;
            SendMessage("ControlBotMotor", 0);
            return;
        }

        Vector3 _target = transform.worldToLocalMatrix.MultiplyPoint(_racer.points[point].position);

        SendMessage("ControlBotSteer", _target.x > 0.5f ? 1 : (_target.x < -0.5f ? -1 : 0));
        SendMessage("ControlBotMotor", 1);

        if (Vector3.Distance(transform.position, _racer.points[point].position) < point_distance) point++;
    }

    void SimpleRacer()
    {
        point = 0;
        race = true;
    }
}
