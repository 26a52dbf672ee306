/*
 * Hides OffObject while the player on foot is inside this trigger and shows it again on exit; only
 * a collider whose own GameObject has an sc_man with player set counts.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerOffObject : MonoBehaviour
{
    public GameObject OffObject;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        var _player = (sc_man)other.GetComponent(typeof(sc_man));
        if (_player)
        {
            if (_player.player)
            {
                // The active check only skips a SetActive call that would change nothing.
                if (OffObject.active)
                {
                    OffObject.SetActive(false);
                }
            }
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        var _player = (sc_man)other.GetComponent(typeof(sc_man));
        if (_player)
        {
            if (_player.player)
            {
                if (!OffObject.active)
                {
                    OffObject.SetActive(true);
                }
            }
        }
    }
}
