/*
 * Runs a garage spot. When the player, on foot or driving, enters the trigger, the car saved in
 * the current PlayerPrefs "car_" slot is spawned here. While the player stands within 4 units, the
 * garage panel shows, the player's other car is removed, and next/previous inputs swap the shown
 * car. When the player drives off beyond 8 units, a fresh copy is spawned for the spot. The create
 * flag keeps more than one car from being spawned at a time. AddHelp and OnGUI show a help line
 * for 5 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class sc_spawn_car : MonoBehaviour
{
    /// <summary>
    /// Number of slots CreateCar scans, from car_0 to car_(cars_max - 1).
    /// </summary>
    public int cars_max = 0;
    public sc_info info_sc;
    public InputManager input_sc;
    public sc_game game_sc;
    public sc_player player_sc;
    public sc_trigger collider_create_sc;
    public sc_trigger collider_buy_sc;
    public List<ClassLanguage> text = new List<ClassLanguage>();
    public GUIStyle gui_style_0;

    Transform car;
    Transform car_used;
    Transform player;

    /// <summary>
    /// Slot currently shown. CreateCar shifts it and wraps it around.
    /// </summary>
    int num = 0;
    int price = 0;
    int help_num = 0;
    float timer = 0;

    /// <summary>
    /// Set while a shown car exists. CreateCar spawns only while this is false, so
    /// DestroyCurrentCar clears it before a swap.
    /// </summary>
    bool create = false;
    bool player_here = false;
    bool draw_price = false;
    bool help = false;

    float distance = 0f;

    void Start()
    {
        input_sc = (InputManager) GameObject.Find("MobileInput").GetComponent(typeof(InputManager));
        num = 0;
    }

    void Update()
    {
        // The help text is counted down here, as OnGUI runs more than once a frame.
        if (help)
        {
            timer += Time.deltaTime;
            
            if (timer >= 5) {timer = 0; help = false;}
        }

        if (create && player)
        {
            distance = Vector3.Distance(transform.position, player.position);

            // Within 4 units, and not while getting into or out of a vehicle, the garage controls
            // are live.
            if (distance < 4
                && ((sc_man) player.GetComponent(typeof(sc_man))).doing != "sit_vehicle"
                && ((sc_man) player.GetComponent(typeof(sc_man))).doing != "go_out_vehicle")
            {
                // While the panel is hidden, it is shown only if slot car_1 holds a car, and the
                // player's own vehicle is removed when car_0 holds one.
                if (!input_sc.player_garage.gameObject.active)
                {
                    if (PlayerPrefs.GetInt("car_1") >= 1)
                        input_sc.player_garage.gameObject.SetActive(true);

                    if (PlayerPrefs.GetInt("car_0") != 0) DestroyPlayerCar();
                }

                player_here = true;

                // If both inputs are set in one frame, next wins. Each input replaces the shown
                // car with the car from the neighbouring slot.
                if (input_sc.garage_car_next)
                {
                    print("next");
                    DestroyCurrentCar();
                    CreateCar(1);
                }
                else
                if (input_sc.garage_car_previous)
                {
                    print("prev");
                    DestroyCurrentCar();
                    CreateCar(-1);
                }
            }
            else
            if (((sc_man) player.GetComponent(typeof(sc_man))).doing == "sit_vehicle"
                && input_sc.player_garage.gameObject.active)
                    input_sc.player_garage.gameObject.SetActive(false);

            // Leaving needs more than 8 units, while entering needs less than 4, so moving between
            // 4 and 8 units leaves player_here set.
            if (distance > 8 && player_here)
            {
                player_here = false;

                // The player drove off in the shown car, so create is cleared and CreateCar(0)
                // spawns a new copy of the same slot. The driven car is no longer tracked in car.
                if (((sc_man) player.GetComponent(typeof(sc_man))).doing == "sit_vehicle")
                {
                    create = false;
                    CreateCar(0);
                }
                
                input_sc.player_garage.gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerEnter(Collider _collision)
    {
        if (_collision) {
            
            Transform _transform = _collision.transform;
            
            // A hit from a car driven by the player counts as the player. Otherwise, the root is
            // used when it carries sc_man.
            if (((sc_vehicle)_transform.root.GetComponent(typeof(sc_vehicle))) &&
                ((sc_vehicle)_transform.root.GetComponent(typeof(sc_vehicle))).driver && 
                ((sc_man)((sc_vehicle)_transform.root.GetComponent(typeof(sc_vehicle))).driver.GetComponent(typeof(sc_man))).player)
            {
                _transform = ((sc_vehicle)_transform.root.GetComponent(typeof(sc_vehicle))).driver;
            } else {

                if (((sc_man) _transform.root.GetComponent(typeof(sc_man)))) {
                    _transform = _transform.root;
                }

            }
            
            if (((sc_man) _transform.GetComponent(typeof(sc_man))) && ((sc_man) _transform.GetComponent(typeof(sc_man))).player)
            {
                // The entering player spawns the current slot's car only when nothing is shown.
                if (!create)
                {
                    player = _transform;
                    CreateCar(0); // текущая машина
                }
            }

        } else {
            if (create) create = false;
        }
    }

    void Create()
    {
        create = true;

        if (!car)
        {
            if (PlayerPrefs.GetInt("car_0") != 0)
            {
                car = (Transform) Instantiate(
                    info_sc.car_shop[PlayerPrefs.GetInt("car_0")],
                    transform.position,
                    transform.rotation);
            }
        }
    }

    void DestroyCurrentCar()
    {
        if (car)
        {
            // The car is dropped from game_sc.vehicle before it is destroyed. Clearing create lets
            // the next CreateCar spawn.
            game_sc.vehicle.Remove(car);
            Destroy(car.gameObject);
            create = false;
        }
    }

    void DestroyPlayerCar()
    {
        Transform _car = ((sc_man) player.GetComponent(typeof(sc_man))).my_vehicle;
        // The shown car is kept even if the player is recorded as owning it.
        if (_car && _car != car)
        {
            game_sc.vehicle.Remove(_car);
            Destroy(_car.gameObject);
        }
    }

    void CreateCar(int _num)
    {
        // _last is the highest slot holding a nonzero value. With cars_max 4 and only slots 0 and
        // 2 set, _last is 2. num 2 plus 1 gives 3, which wraps to 0. num 0 minus 1 gives -1, which
        // wraps to 2. A zero slot between them spawns nothing.
        num += _num;
        
        int _last = 0;
        
        for (int _i = 0; _i < cars_max; _i++)
        {
            if (PlayerPrefs.GetInt("car_" + _i) != 0) _last = _i;
        }
        
        // -1 - последняя, иначе ставим первую

        if (num > _last) num = 0; else
        if (num < 0) num = _last;

        // The stored value indexes info_sc.car_shop. Zero means no car is spawned.
        int _car = PlayerPrefs.GetInt("car_" + num);

        // если машина найдена - то спавним ее
        if (_car != 0 && !create)
        {
            create = true;

            car = (Transform) Instantiate(
                info_sc.car_shop[_car],
                transform.position,
                transform.rotation);
                
            ((sc_vehicle) car.GetComponent(typeof(sc_vehicle))).dellete = false;
        }
    }

    void CarSit()
    {
        
    }

    void OnGUI()
    {
        if (help)
        {
            // help_num picks a line from the current language's entry in text.
            DrawText(new Vector2(Screen.width / 2, Screen.height / 4), text[game_sc.language].language[help_num], gui_style_0);
            
        }
    }

    /// <summary>
    /// The black copy drawn under the white one, 4 pixels up and left, acts as a shadow. Each label
    /// is bounded by a 100 by 100 rect.
    /// </summary>
    void DrawText(Vector2 _position, string _text, GUIStyle _style)
    {
        GUI.color = Color.black;
        GUI.Label(new Rect(_position.x, _position.y, 100, 100), _text, _style);
        GUI.color = Color.white;
        GUI.Label(new Rect(_position.x + 4, _position.y + 4, 100, 100), _text, _style);
    }

    /// <summary>
    /// Restarts the 5-second display that Update counts down.
    /// </summary>
    void AddHelp(int _num)
    {
        timer = 0;
        help_num = _num;
        help = true;
    }
}
