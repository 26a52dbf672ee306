using System;
using UnityEngine;

[Serializable]
public class sc_object_death : MonoBehaviour
{
    public int health = 1000;
    public Transform @object;
    public Transform object_death;
    public AudioClip sound_death;

    void Damage(int _power)
    {
        // A dead object ignores later hits, so the sound and the swap play once.
        if (health <= 0) return;

        health -= _power;
        
        if (health <= 0)
        {
            if (sound_death) AudioSource.PlayClipAtPoint(sound_death, transform.position);
            if (@object) @object.gameObject.SetActive(false);
            if (object_death) object_death.gameObject.SetActive(true);
        }
    }
}
