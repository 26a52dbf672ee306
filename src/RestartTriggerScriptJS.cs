/*
 * Reloads the game through the "Loading" scene three seconds after the player enters this trigger,
 * either on foot or driving a vehicle.
 */
using System;
using UnityEngine;

[Serializable]
public class RestartTriggerScriptJS : MonoBehaviour
{
    /// <summary>
    /// Set on the first qualifying entry and never cleared in this class, so a later entry
    /// schedules no second reload.
    /// </summary>
    public bool collider_used;

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (collider)
        {
            if (!this.collider_used)
            {
                // Vehicle hits are checked on the collider's root, and men on the collider's own
                // GameObject.
                Transform other = collider.transform;
                // Player driving a vehicle, else the player on foot: one entry schedules one
                // restart.
                if ((sc_vehicle)other.root.GetComponent(typeof(sc_vehicle)) && ((sc_vehicle)other.root.GetComponent(typeof(sc_vehicle))).driver && ((sc_man)((sc_vehicle)other.root.GetComponent(typeof(sc_vehicle))).driver.GetComponent(typeof(sc_man))).player)
                {
                    this.Invoke("RestartLevel", 3);
                    this.collider_used = true;
                }
                else if ((sc_man)other.GetComponent(typeof(sc_man)))
                {
                    if (((sc_man)other.GetComponent(typeof(sc_man))).player)
                    {
                        this.Invoke("RestartLevel", 3);
                        this.collider_used = true;
                    }
                }
            }
        }
    }

    public virtual void RestartLevel()
    {
        Application.LoadLevel("Loading");
    }
}
