using System;
using UnityEngine;

/// <summary>
/// A person, the player or anyone else: health, team, wanted score, and getting into and out of
/// vehicles. Seated, he is a child of the vehicle, so his root is the vehicle.
/// </summary>
[Serializable]
public class sc_man : MonoBehaviour
{
    public bool player = false;
    public bool cop = false;
    public bool runing = false;
    public bool death = false;
    public bool dellete = true;
    public int team = 0;
    public int health = 100;
    public int invoke_damage = 0;
    public int wanted_score = 0;
    public string doing = string.Empty;
    public Transform vehicle;
    public Transform my_vehicle;
    public Transform enemy;
    public sc_player player_sc;
    public float walk_speed = 2;
    public float run_speed = 6;

    Transform go_vehicle;
    bool go_set_place = false;
    int go_place = 0;
    bool go_engine_start = false;

    void Start()
    {
        player_sc = (sc_player) GameObject.Find("Game").GetComponent(typeof(sc_player));
    }

    void Update()
    {
        if (doing == "go_out_vehicle")
        {
            OutVehicle();
        }
        else if (doing == "go_to_vehicle" && go_vehicle)
        {
            transform.position = Vector3.MoveTowards(transform.position, go_vehicle.position, (runing ? run_speed : walk_speed) * Time.deltaTime);

            if (Vector3.Distance(transform.position, go_vehicle.position) < 2)
            {
                ClassPlace[] _place = ((sc_vehicle) go_vehicle.GetComponent(typeof(sc_vehicle))).place;
                int _num = go_set_place ? go_place : Array.FindIndex(_place, p => !p.man);

                if (_num >= 0 && _num < _place.Length && !_place[_num].man)
                    SitVehicle(go_vehicle, _place[_num], go_engine_start);
                else
                    doing = string.Empty;

                go_vehicle = null;
            }
        }
    }

    public void InvokeDamage()
    {
        health -= invoke_damage;
        if (health <= 0) death = true;
    }

    /// <summary>
    /// Seats him in _place of _car, at once; _engine_start starts the vehicle's engine too.
    /// </summary>
    public void SitVehicle(Transform _car, ClassPlace _place, bool _engine_start)
    {
        sc_vehicle _vehicle = (sc_vehicle) _car.GetComponent(typeof(sc_vehicle));

        _place.man = transform;
        if (_vehicle.place[0] == _place) _vehicle.driver = transform;

        transform.parent = _car;
        transform.position = _car.position;
        vehicle = _car;
        doing = "sit_vehicle";

        if (player) my_vehicle = _car;
        if (_engine_start) _vehicle.EngineStart();
    }

    /// <summary>
    /// Walks him (running when runing) to _car, then seats him in seat _num when _set_place is
    /// set, else in the first free seat.
    /// </summary>
    public void SitTheVehicle(Transform _car, bool _set_place, int _num, bool _engine_start)
    {
        go_vehicle = _car;
        go_set_place = _set_place;
        go_place = _num;
        go_engine_start = _engine_start;
        doing = "go_to_vehicle";
    }

    /// <summary>
    /// He is "go_out_vehicle" until his next Update, which puts him beside the vehicle.
    /// </summary>
    public void GoOutVehicle()
    {
        if (vehicle) doing = "go_out_vehicle";
    }

    void OutVehicle()
    {
        doing = string.Empty;
        if (!vehicle) return;

        sc_vehicle _vehicle = (sc_vehicle) vehicle.GetComponent(typeof(sc_vehicle));

        foreach (ClassPlace _place in _vehicle.place)
            if (_place.man == transform) _place.man = null;

        if (_vehicle.driver == transform) _vehicle.driver = null;

        transform.parent = null;
        transform.position = vehicle.position + vehicle.TransformDirection(new Vector3(-2, 0, 0));
        vehicle = null;
    }

    /// <summary>
    /// Each wanted star is 100 score.
    /// </summary>
    public void AddWantedScore(int _score)
    {
        wanted_score += _score;
    }

    /// <summary>
    /// Calls the police on him: he is wanted with at least one star.
    /// </summary>
    public void Danger()
    {
        if (wanted_score < 100) wanted_score = 100;
    }
}
