using System;
using UnityEngine;

/// <summary>
/// Remembers what is inside a trigger zone, such as a mission's "collider".
/// </summary>
[Serializable]
public class sc_trigger : MonoBehaviour
{
    public Transform collision;

    void OnTriggerEnter(Collider _collision)
    {
        collision = _collision.transform;
    }

    void OnTriggerExit(Collider _collision)
    {
        collision = null;
    }
}
