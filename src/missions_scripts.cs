/*
 * Declares the serialized data of a mission: creation lists for cars, men and objects, each with a
 * point Transform, edit entries, and ClassNextEvent condition sets built from death, distance,
 * sit-car and other-event checks. The classes hold only fields and constructors. Each constructor
 * creates its lists so a new instance starts with empty lists instead of null, and sets the few
 * defaults that are not zero. Edit and condition entries hold ints named car, man, @object and
 * @event, where the create entries hold Transforms. The enums at the end supply icon, weapon and
 * distance choices.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class ClassMission
{
    public bool draw;
    public bool draw_create;
    public bool draw_edit;
    public bool draw_end_event;
    public bool draw_text;
    public string[] text;
    /// <summary>
    /// create, edit and the three ClassNextEvent fields get no value in the constructor. Unity's
    /// serializer fills Serializable class fields on components it loads, but a ClassMission made
    /// with new in code has them null.
    /// </summary>
    public ClassCreate create;
    public ClassEdit edit;
    public List<ClassManEdit> man;
    public ClassNextEvent next_event;
    public ClassNextEvent mission_complete;
    public ClassNextEvent mission_failed;
    /// <summary>
    /// HideInInspector only hides the field in the Inspector; because it is public in a
    /// Serializable class, it is still saved with the data.
    /// </summary>
    [HideInInspector]
    public ClassMissionObject objects;

    public ClassMission()
    {
        this.text = new string[2];
        this.man = new List<ClassManEdit>();
    }
}

[Serializable]
public class ClassCreate
{
    public bool draw;
    public bool car_draw;
    public bool man_draw;
    public bool object_draw;
    public List<ClassCarCreate> create_car;
    public List<ClassManCreate> create_man;
    public List<ClassObjectCreate> create_object;

    public ClassCreate()
    {
        this.create_car = new List<ClassCarCreate>();
        this.create_man = new List<ClassManCreate>();
        this.create_object = new List<ClassObjectCreate>();
    }
}

[Serializable]
public class ClassEdit
{
    public bool draw;
    public bool car_draw;
    public bool man_draw;
    public bool object_draw;
    public bool player_draw;
    public bool point_draw;
    public List<ClassCarEdit> car;
    public List<ClassManEdit> man;
    /// <summary>
    /// The @ prefix lets the keywords object and event serve as field names here and in the classes
    /// below.
    /// </summary>
    public List<ClassObjectEdit> @object;
    public ClassPlayerEdit player;
    public ClassPointEdit point;

    public ClassEdit()
    {
        this.car = new List<ClassCarEdit>();
        this.man = new List<ClassManEdit>();
        this.@object = new List<ClassObjectEdit>();
    }
}

[Serializable]
public class ClassMissionObject
{
    public List<Transform> car;
    public List<Transform> man;
    public List<Transform> @object;

    public ClassMissionObject()
    {
        this.car = new List<Transform>();
        this.man = new List<Transform>();
        this.@object = new List<Transform>();
    }
}

[Serializable]
public class ClassCarCreate
{
    public bool draw;
    public bool health_bar;
    public bool racer;
    public Transform car;
    public Transform point;
    public int health;
    public MisMiniMapIcon minimap_icon;

    public ClassCarCreate()
    {
    }
}

[Serializable]
public class ClassManCreate
{
    public bool draw;
    public Transform man;
    public Transform point;
    public bool player_boss;
    public bool AI;
    public ClassManSitCar sit_car;
    public ClassManSitCar go_to_car;
    public int health;
    public MisMiniMapIcon minimap_icon;
    public MisWeapon weapon;

    public ClassManCreate()
    {
    }
}

[Serializable]
public class ClassObjectCreate
{
    public bool draw;
    public Transform @object;
    public Transform point;
    public MisMiniMapIcon minimap_icon;

    public ClassObjectCreate()
    {
    }
}

[Serializable]
public class ClassCarEdit
{
    public bool draw;
    public bool other_event;
    public int @event;
    public int car;
    public Transform set_position;
    public Transform target_point;
    public int damage;
    public int health;
    public bool delete_minimap_icon;
    public MisMiniMapIcon minimap_icon;
    public bool engine_start;
    public bool health_bar;
    public bool go_to_target;
    public bool stop_on_target;

    public ClassCarEdit()
    {
        // stop_on_target is the only field here that starts true.
        this.stop_on_target = true;
    }
}

[Serializable]
public class ClassManEdit
{
    public bool draw;
    public bool other_event;
    public int @event;
    public int man;
    public int team;
    public int damage;
    public int health;
    public Transform set_position;
    public Transform target_point;
    public bool player_boss;
    public bool player_is_enemy;
    public bool AI;
    public bool get_out_car;
    public ClassManSitCar sit_car;
    public ClassManSitCar go_to_car;
    public bool go_to_target;
    public bool run;
    public bool delete_minimap_icon;
    public MisMiniMapIcon minimap_icon;
    public MisWeapon weapon;

    public ClassManEdit()
    {
        // A new entry starts with AI on and with team -1, not 0, which is the value
        // sc_missions.MissionComplate writes to the player's team.
        this.team = -1;
        this.AI = true;
    }
}

[Serializable]
public class ClassObjectEdit
{
    public bool draw;
    public bool other_event;
    public int @event;
    public int @object;
    public Transform set_position;
    public bool delete_minimap_icon;
    public MisMiniMapIcon minimap_icon;
    public bool destroy;

    public ClassObjectEdit()
    {
    }
}

[Serializable]
public class ClassPlayerEdit
{
    public bool draw;
    public int team;
    public Transform set_position;
    public bool police;
    public int add_star;
    public int damage;

    public ClassPlayerEdit()
    {
        // Same -1 team default as ClassManEdit.
        this.team = -1;
    }
}

[Serializable]
public class ClassPointEdit
{
    public Transform point;
    public Transform set_position;
    public bool delete_minimap_icon;
    public MisMiniMapIcon minimap_icon;

    public ClassPointEdit()
    {
    }
}

/// <summary>
/// Used for both sit_car and go_to_car in ClassManCreate and again in ClassManEdit.
/// </summary>
[Serializable]
public class ClassManSitCar
{
    public bool draw;
    public bool other_event;
    public int @event;
    public bool sit_car;
    public int car;
    public bool set_place;
    public int place;
    public bool engine_start;
    public bool racer;

    public ClassManSitCar()
    {
    }
}

/// <summary>
/// Each end pairs a MisDistance kind with an int index and a Transform: from with from_index and
/// point_from, and to with to_index and point_to. type is a third MisDistance.
/// </summary>
[Serializable]
public class ClassMisDistance
{
    public bool draw;
    public bool greater;
    public MisDistance type;
    public bool collect;
    public bool step_icon;
    public bool player_not_car;
    public bool other_event_from;
    public int event_from;
    public bool other_event_to;
    public int event_to;
    public float distance;
    public MisDistance from;
    public int from_index;
    public MisDistance to;
    public int to_index;
    public Transform point_from;
    public Transform point_to;

    public ClassMisDistance()
    {
    }
}

[Serializable]
public class ClassNextEvent
{
    public bool draw;
    public bool draw_car_death;
    public bool draw_man_death;
    public bool draw_distance;
    public bool draw_other_condition;
    public bool drugs;
    public bool activate;
    public bool next_event;
    public bool only_one_car_condition;
    public bool only_one_man_condition;
    /// <summary>
    /// Mode for the entries of the distance list; as a MisDistanceType it starts as all.
    /// </summary>
    public MisDistanceType type_distance;
    public bool only_one_condition_distance;
    public bool collect_destroy_object;
    public bool collect_delete_minimap;
    public int step;
    public MisMiniMapIcon step_minimap_icon;
    public bool add_to_cars;
    public int cars_event;
    public bool draw_timer;
    public AudioClip collect_audio;
    public float timer;
    public List<ClassEventDeath> car_death;
    public List<ClassEventDeath> man_death;
    public List<ClassMisDistance> distance;
    public ClassSitCar sit_car;
    public ClassOtherEvent other_event;
    [HideInInspector]
    public float temp_timer;

    /// <summary>
    /// Only the three lists are created here; sit_car and other_event are left to the serializer,
    /// so they are null on an instance made with new.
    /// </summary>
    public ClassNextEvent()
    {
        this.car_death = new List<ClassEventDeath>();
        this.man_death = new List<ClassEventDeath>();
        this.distance = new List<ClassMisDistance>();
    }
}

[Serializable]
public class ClassEventDeath
{
    public bool draw;
    public bool activate;
    public bool other_event;
    public int @event;
    public int @object;

    public ClassEventDeath()
    {
    }
}

[Serializable]
public class ClassSitCar
{
    public bool draw;
    public bool only_one_condition;
    public bool draw_player;
    public bool draw_man;
    public bool player_activate;
    public bool player_sit_car;
    public bool player_out_car;
    public int car;
    public bool other_event;
    public int @event;
    public List<ClassMSC> man_sit_car;

    public ClassSitCar()
    {
        // player_sit_car starts true, the one non-zero default besides the new man_sit_car list.
        this.player_sit_car = true;
        this.man_sit_car = new List<ClassMSC>();
    }
}

[Serializable]
public class ClassMSC
{
    public bool draw;
    public bool activate;
    public int man;
    public bool other_event;
    public int @event;
    public int car;
    public bool car_other_event;
    public int car_event;

    public ClassMSC()
    {
    }
}

[Serializable]
public class ClassOtherEvent
{
    public bool activate;
    public int @event;

    public ClassOtherEvent()
    {
    }
}

/// <summary>
/// Minimap icon number of a mission marker; 0 is no icon, and 6 marks a race's finish.
/// </summary>
public enum MisMiniMapIcon
{
    /// <summary>
    /// Unity stores enum fields by number, so these count 0 to 6 in order, and inserting a member
    /// shifts every saved value after it.
    /// </summary>
    none,
    target,
    car,
    man,
    enemy,
    item,
    finish
}

/// <summary>
/// A weapon choice in mission data; 0 is no weapon, any other value indexes
/// sc_missions.weapon_type.
/// </summary>
public enum MisWeapon
{
    /// <summary>
    /// Sixteen members, 0 to 15, one for each slot of the 16-entry weapon_type array filled in
    /// sc_missions.Start; a 17th member would index past its end.
    /// </summary>
    none,
    weapon_1,
    weapon_2,
    weapon_3,
    weapon_4,
    weapon_5,
    weapon_6,
    weapon_7,
    weapon_8,
    weapon_9,
    weapon_10,
    weapon_11,
    weapon_12,
    weapon_13,
    weapon_14,
    weapon_15
}

/// <summary>
/// One end of a distance condition.
/// </summary>
public enum MisDistance
{
    /// <summary>
    /// player is 0, so type, from and to in a new ClassMisDistance all start as player.
    /// </summary>
    player,
    point,
    man,
    car,
    @object
}

/// <summary>
/// How the entries of a distance condition count: every entry, each entry collected once, or one
/// entry after another.
/// </summary>
public enum MisDistanceType
{
    /// <summary>
    /// all is 0, so it is the starting type_distance of a new ClassNextEvent.
    /// </summary>
    all,
    collect,
    byStep
}
