/*
 * Serializable point records for car and pedestrian paths. They are held in lists on one
 * component, which other scripts fill and link to each other by list index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClassPointCar
{
    public bool use = false;
    public int index = 0;
    public Vector3 _position;
    public Vector3 _rotation;
    /// <summary>
    /// Holds the indices of linked points. sc_police_point stores each neighbour's index here, and
    /// that index is the neighbour's position in sc_patches.point_car.
    /// </summary>
    public List<int> near_point = new List<int>();
    public bool stop = false;
    public bool boat = false;
}

[Serializable]
public class ClassPointMan
{
    public bool use = false;
    public int index = 0;
    public Vector3 _position;
    public Vector3 rotation;
    public int distance = 0;
    public int doing = 0;
    public bool door = false;
    public bool create = false;
    public bool car = false;
    public List<int> near_point = new List<int>();
    public List<int> controll_point = new List<int>();
}

[Serializable]
public class sc_patches : MonoBehaviour
{
    public List<ClassPointCar> point_car = new List<ClassPointCar>();
    public List<ClassPointMan> point_man = new List<ClassPointMan>();
    public List<ClassPointMan> point_man_build = new List<ClassPointMan>();
    /// <summary>
    /// Entries are the same ClassPointCar objects already held in point_car, so a change made
    /// through either list shows in both.
    /// </summary>
    public List<ClassPointCar> point_police = new List<ClassPointCar>();
}
