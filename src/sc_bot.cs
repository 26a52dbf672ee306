using System;
using UnityEngine;

/// <summary>
/// A man's AI. With doing "run" it takes him to target_pos; otherwise it keeps him near his
/// band's boss, when he has one.
/// </summary>
[Serializable]
public class sc_bot : MonoBehaviour
{
    public Vector3 target_pos;
    public bool have_point = false;
    public string doing = string.Empty;
    public float follow_distance = 3;

    void Update()
    {
        sc_man _man = (sc_man) GetComponent(typeof(sc_man));

        if (_man.death || _man.vehicle || _man.doing == "go_to_vehicle") return;

        float _speed = (_man.runing ? _man.run_speed : _man.walk_speed) * Time.deltaTime;

        if (doing == "run")
        {
            if (!have_point)
            {
                transform.position = Vector3.MoveTowards(transform.position, target_pos, _speed);
                if (Vector3.Distance(transform.position, target_pos) < 1) have_point = true;
            }
        }
        else
        {
            sc_band _band = (sc_band) GetComponent(typeof(sc_band));

            if (_band && _band.boss && Vector3.Distance(transform.position, _band.boss.position) > follow_distance)
                transform.position = Vector3.MoveTowards(transform.position, _band.boss.position, _speed);
        }
    }
}
