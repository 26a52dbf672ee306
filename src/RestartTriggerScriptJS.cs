using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class RestartTriggerScriptJS : MonoBehaviour
{
    public bool collider_used;

    /// <summary>
    /// The restart fires only once: collider_used blocks later entries while the 3-second delay
    /// runs.
    /// </summary>
    public virtual void OnTriggerEnter(Collider collider)
    {
        if ((Object)collider)
        {
            if (!this.collider_used)
            {
                Transform collider2 = collider.transform;
                // Player driving a vehicle, else the player on foot: one entry schedules one
                // restart.
                if ((Object)(sc_vehicle)((Component)collider2.root).GetComponent(typeof(sc_vehicle)) && (Object)((sc_vehicle)((Component)collider2.root).GetComponent(typeof(sc_vehicle))).driver && ((sc_man)((Component)((sc_vehicle)((Component)collider2.root).GetComponent(typeof(sc_vehicle))).driver).GetComponent(typeof(sc_man))).player)
                {
                    this.Invoke("RestartLevel", (float)3);
                    this.collider_used = true;
                }
                else if ((Object)(sc_man)((Component)collider2).GetComponent(typeof(sc_man)))
                {
                    if (((sc_man)((Component)collider2).GetComponent(typeof(sc_man))).player)
                    {
                        this.Invoke("RestartLevel", (float)3);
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
