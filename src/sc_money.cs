/*
 * A pickup that pays the player on contact within 1 unit, or disappears unclaimed after 20
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class sc_money : MonoBehaviour
{
    public int money = 100;
    sc_player player_sc;
    
    void Start()
    {
        player_sc = (sc_player) GameObject.Find("Game").GetComponent(typeof(sc_player));
        Destroy(gameObject, 20f);
    }
    
    void Update()
    {
        float _distance = Vector3.Distance(player_sc.player.position, transform.position);
        
        if(_distance < 1f)
        {
            // With money at 100, the bonus is Random.Range(0, 33), which is 0 to 32, so 100 to 132
            // is paid.
            player_sc.MoneyAdd(money + UnityEngine.Random.Range(0, money / 3));
            Destroy(gameObject);
        }
    }
}
