using System;
using UnityEngine;

/// <summary>
/// Gang membership of a man: boss is whom he follows.
/// </summary>
[Serializable]
public class sc_band : MonoBehaviour
{
    public Transform boss;
}
