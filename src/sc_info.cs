using System;
using UnityEngine;

/// <summary>
/// The shop's car prefabs; a saved "car_N" slot holds an index into car_shop.
/// </summary>
[Serializable]
public class sc_info : MonoBehaviour
{
    public Transform[] car_shop;
}
