using System;
using UnityEngine;

/// <summary>
/// The on-screen controls on the "MobileInput" object: the garage panel with its next and previous
/// buttons, and the label that answers a promo code.
/// </summary>
[Serializable]
public class InputManager : MonoBehaviour
{
    public Transform player_garage;
    public Button button_garage_next;
    public Button button_garage_previous;
    public gui_label label_promo;
    public bool garage_car_next = false;
    public bool garage_car_previous = false;

    void Update()
    {
        garage_car_next = button_garage_next.gameObject.activeInHierarchy && button_garage_next.IsDownPressed();
        garage_car_previous = button_garage_previous.gameObject.activeInHierarchy && button_garage_previous.IsDownPressed();
    }

    void PromoEnterPassword(string _text)
    {
        label_promo.text = _text;
        label_promo.enabled = true;
    }
}
