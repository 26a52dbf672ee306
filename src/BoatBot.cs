/*
 * Steers an AI boat along a chain of waypoints. Each frame it puts the target into the boat's
 * local space and sends a steer value of -1, 0 or 1 and a motor value by SendMessage to components
 * on the same GameObject. It swaps the target for the next point from the target's
 * TrafficSystemNode once the target is behind the boat or within 10 units. Trigger contact with
 * anything whose root is tagged "Boat" sends motor 0 until the last such contact leaves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoatBot : MonoBehaviour
{
    public float angel;
    public Transform target;
    public int _direction;
    private sc_vehicle _controller;
    public bool move;
    private List<Collider> boats = new List<Collider>();
    public Vector3 test;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        move = true;
        Invoke("LateStart", 0.5f);
    }

    public virtual void LateStart()
    {
    }

    public virtual void Update()
    {
        if (!target)
        {
            return;
        }
        test = transform.worldToLocalMatrix.MultiplyPoint(target.position);
        // Yaw is folded into the range -180 to 180 before it is added: yaw 270 adds -90, and yaw
        // 90 adds 90.
        if (transform.eulerAngles.y >= 180)
        {
            angel = AngleBetweenVector2(target.position, transform.position) - (360 - transform.eulerAngles.y);
        }
        else
        {
            angel = AngleBetweenVector2(target.position, transform.position) + transform.eulerAngles.y;
        }
        // A dead zone of 0.2 units on either side: local x 0.1 gives 0, 0.5 gives 1 and -0.5 gives
        // -1.
        if (transform.worldToLocalMatrix.MultiplyPoint(target.position).x >= -0.2f)
        {
            if (transform.worldToLocalMatrix.MultiplyPoint(target.position).x <= 0.2f)
            {
                _direction = 0;
            }
            else
            {
                _direction = 1;
            }
        }
        else
        {
            _direction = -1;
        }
        gameObject.SendMessage("ControlBotSteer", _direction);
        if (move)
        {
            // A target at or behind the boat is replaced, and that frame sends no motor message.
            if (transform.worldToLocalMatrix.MultiplyPoint(target.position).z <= 0)
            {
                target = ((TrafficSystemNode)target.GetComponent(typeof(TrafficSystemNode)))
                          .GetNextBoatPoint();
            }
            else
            {
                gameObject.SendMessage("ControlBotMotor", 1);
            }
        }
        else
        {
            gameObject.SendMessage("ControlBotMotor", 0);
        }
        // Coming within 10 units also advances the target, so a waypoint is still replaced while
        // the boat is stopped.
        if (Vector3.Distance(transform.position, target.position) < 10)
        {
            target = ((TrafficSystemNode)target.GetComponent(typeof(TrafficSystemNode)))
                       .GetNextBoatPoint();
        }
    }

    /// <summary>
    /// Degrees from Vector3.back to vec2 - vec1, signed by x; vec1 (0,0,10) and vec2 (5,0,10) give
    /// 90.
    /// </summary>
    public virtual float AngleBetweenVector2(Vector3 vec1, Vector3 vec2)
    {
        Vector3 angle = vec2 - vec1;
        float sign;
        if (vec2.x >= vec1.x)
        {
            sign = 1f;
        }
        else
        {
            sign = -1f;
        }
        return Vector3.Angle(Vector3.back, angle) * sign;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Boat")
        {
            boats.Add(other);
            move = false;
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Boat")
        {
            // Moves on only when no boat is left inside; a boat destroyed inside sends no exit.
            boats.Remove(other);
            boats.RemoveAll(b => !b);
            move = boats.Count == 0;
        }
    }
}
