using System;
using UnityEngine;

/// <summary>
/// A car or boat: its seats, health and controls. A bot drives it through ControlBotSteer and
/// ControlBotMotor; Update turns it by the steering and moves it by the throttle.
/// </summary>
[Serializable]
public class sc_vehicle : MonoBehaviour
{
    public Transform driver;
    public Transform sirena;
    public ClassPlace[] place;
    public bool dellete = true;
    public bool health_bar = false;
    public bool engine = false;
    public int health = 1000;
    public int invoke_damage = 0;
    public float throttle = 0;
    public int steer = 0;
    public float speed = 10;
    public float turn_speed = 60;

    void Update()
    {
        if (health <= 0) return;

        transform.eulerAngles = transform.eulerAngles + Vector3.up * (steer * turn_speed * throttle * Time.deltaTime);
        transform.position = transform.position + transform.TransformDirection(Vector3.forward) * (throttle * speed * Time.deltaTime);
    }

    public void InvokeDamage()
    {
        health -= invoke_damage;
    }

    public void EngineStart()
    {
        engine = true;
    }

    void ControlBotSteer(int _steer)
    {
        steer = _steer;
    }

    void ControlBotMotor(int _motor)
    {
        if (_motor != 0) engine = true;
        throttle = _motor;
    }
}
