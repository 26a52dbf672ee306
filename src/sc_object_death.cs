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
        health -= _power;
        
        // Health keeps dropping, so every later hit at or below zero replays the sound and the
        // swap.
        if (health <= 0)
        {
            if (sound_death) AudioSource.PlayClipAtPoint(sound_death, transform.position);
            if (@object) @object.gameObject.SetActive(false);
            if (object_death) object_death.gameObject.SetActive(true);
        }
    }
	
	void Main(){}
}
