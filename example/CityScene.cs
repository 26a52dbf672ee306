/*
 * Build creates each object with new GameObject and AddComponent, then links the components by
 * setting their fields directly, so the scripts hold one another without searching. It must run
 * before the first Engine frame, because Start and Update run only inside frames. Afterwards, Walk
 * and Touch stand in for the player's movement and for trigger physics, and Walk advances the
 * engine itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene the game's scripts expect, built in code as Unity would load it: "Game", the player,
/// "MobileInput" with the garage panel, the screen's labels and buttons, the missions with
/// Mission_0, and the car and man prefabs kept under an inactive object. Mission_0 has one step:
/// it creates a car and completes, paying its money, when the player comes within 5 units of a
/// point.
/// </summary>
public class CityScene
{
    public sc_game game;
    public sc_player purse;
    public sc_spawner spawner;
    public sc_raceflag race_flag;
    public sc_man player;
    public InputManager input;
    public sc_missions missions;
    public sc_mission mission;
    public Transform zone, car_point, finish, prefabs, car, man;

    public static CityScene Build()
    {
        var s = new CityScene();
        GameObject game = new GameObject("Game");
        s.game = game.AddComponent<sc_game>();
        s.purse = game.AddComponent<sc_player>();
        s.spawner = game.AddComponent<sc_spawner>();
        game.AddComponent<sc_patches>();
        s.race_flag = Add<sc_raceflag>("RaceFlag", null, new Vector3(0, -50, 0));
        Add<Transform>("OnPoint", s.race_flag.transform, new Vector3(0, -50, 0));
        Add<Transform>("OffPoint", s.race_flag.transform, new Vector3(0, -60, 0));
        Add<Transform>("CheckPoint", s.race_flag.transform, new Vector3(0, -60, 0));
        s.player = Add<sc_man>("Player", null, Vector3.zero);
        s.player.player = true;
        // Touch sends this Collider to trigger zones; without it, sc_trigger would be handed null.
        s.player.gameObject.AddComponent<Collider>();
        s.player.gameObject.AddComponent<sc_weapon>();
        // One transform is shared by the game, the purse and the spawner, so all three see the
        // same player.
        s.game.player = s.purse.player = s.spawner.Player = s.player.transform;
        s.spawner.RaceFlag = s.race_flag.transform;

        s.input = Add<InputManager>("MobileInput", null, Vector3.zero);
        s.input.player_garage = Add<Transform>("Garage", s.input.transform, Vector3.zero);
        // The garage is deactivated before its buttons are added, so they aren't woken.
        // InputManager.Update reads both garage flags as false while the panel is hidden.
        s.input.player_garage.gameObject.SetActive(false);
        s.input.button_garage_next = Button("Next", s.input.player_garage);
        s.input.button_garage_previous = Button("Previous", s.input.player_garage);
        s.input.label_promo = Add<gui_label>("Promo", s.input.transform, Vector3.zero);

        s.missions = Add<sc_missions>("Missions", null, Vector3.zero);
        Transform screen = new GameObject("Screen").transform;
        s.missions.label_timer = Add<gui_label>("Timer", screen, Vector3.zero);
        s.missions.label_0 = Add<gui_label>("Help", screen, Vector3.zero);
        s.missions.label_1 = Add<gui_label>("Result", screen, Vector3.zero);
        // The timer label's object stays active, but disabling the label keeps its OnGUI from
        // running. The help and result labels are hidden by deactivating their objects instead.
        s.missions.label_timer.enabled = false;
        s.missions.label_0.gameObject.SetActive(false);
        s.missions.label_1.gameObject.SetActive(false);
        s.missions.button_skip = Button("Skip", screen);
        s.missions.button_restart = Button("Restart", screen);
        s.missions.button_restrt_text = Button("Help", screen);
        s.missions._camera = new GameObject("Camera").transform;
        s.missions.sound_mc = new AudioClip { name = "mission complete" };
        s.missions.sound_mf = new AudioClip { name = "mission failed" };
        s.missions.sound_timer = new AudioClip { name = "timer tick" };
        s.missions.text_mc = new[] { new ClassLanguage(), new ClassLanguage { language = new[] { "Mission complete!", "Mission failed!" } } };

        s.mission = Add<sc_mission>("Mission_0", s.missions.transform, Vector3.zero);
        s.mission.money = 1000;
        // The zone stands 20 units ahead of the player's start, which Walk covers at 0.1 a frame
        // in 200 frames.
        s.zone = Add<sc_trigger>("collider", s.mission.transform, new Vector3(0, 0, 20)).transform;
        s.car_point = new GameObject("car point").transform;
        s.car_point.position = new Vector3(10, 0, 20);
        s.finish = new GameObject("finish").transform;
        s.finish.position = new Vector3(0, 0, 60);

        s.prefabs = new GameObject("Prefabs").transform;
        // Prefabs is deactivated before the car and man are added under it, so AddComponent
        // doesn't wake them and they never start or update. The car itself stays active, and
        // Instantiate copies that flag, so a copy made at the scene's root runs.
        s.prefabs.gameObject.SetActive(false);
        s.car = Add<sc_vehicle>("Car", s.prefabs, Vector3.zero).transform;
        s.car.GetComponent<sc_vehicle>().place = new[] { new ClassPlace(), new ClassPlace() };
        s.car.gameObject.AddComponent<Collider>();
        s.car.gameObject.AddComponent<Rigidbody>();
        s.car.gameObject.AddComponent<RCCAICarController>();
        s.car.gameObject.AddComponent<sc_vehicle_bot>();
        s.man = Add<sc_man>("Man", s.prefabs, Vector3.zero).transform;
        s.man.gameObject.AddComponent<sc_bot>();
        s.man.gameObject.AddComponent<sc_weapon>();
        s.man.gameObject.AddComponent<Collider>();

        var step = new ClassMission();
        step.create = new ClassCreate();
        step.create.create_car.Add(new ClassCarCreate { car = s.car, point = s.car_point, minimap_icon = MisMiniMapIcon.car });
        step.mission_complete = new ClassNextEvent { activate = true };
        step.mission_complete.distance.Add(new ClassMisDistance { from = MisDistance.player, to = MisDistance.point, point_to = s.finish, distance = 5 });
        s.mission.@event.Add(step);
        return s;
    }

    public static T Add<T>(string name, Transform parent, Vector3 position) where T : Component
    {
        var o = new GameObject(name);
        // The parent is set first, so the position is a world one: OnPoint at (0,-50,0) under
        // RaceFlag at the same point gets a zero local offset.
        o.transform.parent = parent;
        o.transform.position = position;
        // Every GameObject already has its Transform, so that one is returned instead of a second
        // being added. The cast goes through Component because C# won't cast a Transform straight
        // to T.
        return typeof(T) == typeof(Transform) ? (T)(Component)o.transform : o.AddComponent<T>();
    }

    static Button Button(string text, Transform parent)
    {
        var b = Add<Button>(text, parent, Vector3.zero);
        b.text = text;
        return b;
    }

    /// <summary>Sends a trigger zone the player's collider, as Unity's physics would.</summary>
    public void Touch(Transform zone, string message = "OnTriggerEnter")
    {
        // SendMessage reaches each script on the zone that has the method, so OnTriggerExit clears
        // what OnTriggerEnter stored in sc_trigger.
        zone.gameObject.SendMessage(message, player.GetComponent<Collider>());
    }

    /// <summary>Walks the player toward a place, a frame at a time, at 5 units a second.</summary>
    public void Walk(Vector3 to)
    {
        while (Vector3.Distance(player.transform.position, to) > 0.01f)
        {
            // A step of 0.1 at the engine's default 0.02 s frame gives 5 units a second.
            // MoveTowards lands exactly on the target, which ends the loop; a walk that starts at
            // the target runs no frame.
            player.transform.position = Vector3.MoveTowards(player.transform.position, to, 0.1f);
            Engine.Frame();
        }
    }
}
