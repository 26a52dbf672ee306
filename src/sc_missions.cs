/*
 * Runs one mission at a time from children named "Mission_<n>", taking the index from PlayerPrefs
 * "mission2" unless test is set. ActivateMissions hides every other child and, when that mission
 * has events, shows its child with a minimap marker at its "collider" child. When the player, on
 * foot or driving, touches that collider, Update calls ActivateMission, which starts event 0 on
 * the child's sc_mission; from then on Update shows the restart and help buttons. MissionComplate
 * ends a mission: it advances and saves the index on success or skip, clears markers and events,
 * re-runs ActivateMissions and disposes of objects spawned through CreateObject.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class sc_missions : MonoBehaviour
{
    private Transform game_ob;
    private sc_game game_sc;
    private sc_player player_sc;
    public Transform player;
    public Transform _camera;
    public AudioClip sound_mc;
    public AudioClip sound_mf;
    public AudioClip sound_timer;
    public Button button_skip;
    public Button button_restart;
    public Button button_restrt_text;
    public List<Transform> objects;
    public int mission_num;
    public bool test;
    public gui_label label_timer;
    public gui_label label_0;
    public gui_label label_1;
    public ClassLanguage[] text_mc;
    public sc_object_death[] drugs;
    public Transform[] drug_points;
    private sc_mission mission_script;
    private Transform mission_transform;
    private Transform mission_collider;
    private Transform mission_points;
    private Transform point;
    private int condition_0;
    private float help_timer;
    private float misend_timer;
    private float timer;
    private bool activate;
    private bool help;
    private bool mission_end;
    private bool complete;
    private bool have_to_restart;
    private string[] text;
    public string[] text_event;
    [HideInInspector]
    public int[] weapon_type;

    public sc_missions()
    {
        this.objects = new List<Transform>();
    }

    public virtual void Start()
    {
        if (!this.test)
        {
            // With test on, mission_num keeps its Inspector value instead of the saved "mission2"
            // index.
            this.mission_num = PlayerPrefs.GetInt("mission2");
        }
        // Needs a scene object named "Game" carrying sc_game and sc_player; player is taken from
        // sc_game and overrides any Inspector value.
        this.game_ob = GameObject.Find("Game").transform;
        this.game_sc = (sc_game)this.game_ob.GetComponent(typeof(sc_game));
        this.player = this.game_sc.player;
        this.player_sc = (sc_player)this.game_ob.GetComponent(typeof(sc_player));
        // Sixteen entries indexed by MisWeapon value, rebuilt on every Start.
        this.weapon_type = new int[16];
        this.weapon_type[0] = 40;
        this.weapon_type[1] = 40;
        this.weapon_type[2] = 41;
        this.weapon_type[3] = 11;
        this.weapon_type[4] = 6;
        this.weapon_type[5] = 12;
        this.weapon_type[6] = 7;
        this.weapon_type[7] = 15;
        this.weapon_type[8] = 14;
        this.weapon_type[9] = 13;
        this.weapon_type[10] = 10;
        this.weapon_type[11] = 16;
        this.weapon_type[12] = 30;
        this.weapon_type[13] = 17;
        this.weapon_type[14] = 18;
        this.weapon_type[15] = 19;
        // The first ActivateMissions runs one second later through Invoke by name.
        this.Invoke("AfterStart", 1);
    }

    public virtual void AfterStart()
    {
        this.ActivateMissions();
    }

    public virtual void Update()
    {
        // Only while a mission is offered but not running is the trigger's stored collision
        // resolved to the person behind it.
        if (this.mission_collider)
        {
            if (!this.activate)
            {
                if (((sc_trigger)this.mission_collider.GetComponent(typeof(sc_trigger))).collision)
                {
                    Transform collision = ((sc_trigger)this.mission_collider.GetComponent(typeof(sc_trigger))).collision;
                    // A vehicle driven by the player resolves to its driver, and any other hit
                    // with an sc_man on its root resolves to that root. The check after this
                    // accepts only a man with player set, so an AI driver or another man starts
                    // nothing.
                    if (
                      (sc_vehicle)collision.root.GetComponent(typeof(sc_vehicle)) && ((sc_vehicle)collision.root.GetComponent(typeof(sc_vehicle))).driver && ((sc_man)((sc_vehicle)collision.root.GetComponent(typeof(sc_vehicle))).driver.GetComponent(typeof(sc_man))).player
                    )
                    {
                        collision = ((sc_vehicle)collision.root.GetComponent(typeof(sc_vehicle))).driver;
                    }
                    else if ((sc_man)collision.root.GetComponent(typeof(sc_man)))
                    {
                        collision = collision.root;
                    }
                    if ((sc_man)collision.GetComponent(typeof(sc_man)) && ((sc_man)collision.GetComponent(typeof(sc_man))).player)
                    {
                        this.ActivateMission();
                    }
                }
            }
        }
        if (this.activate)
        {
            // Each button is switched only when its state differs, so SetActive is not called
            // every frame.
            if (!this.button_restrt_text.gameObject.active)
            {
                this.button_restrt_text.gameObject.SetActive(true);
                this.button_restrt_text.enabled = true;
            }
            if (!this.button_restart.gameObject.active)
            {
                this.button_restart.gameObject.SetActive(true);
                this.button_restart.enabled = true;
            }
            if (this.button_restrt_text.IsDownPressed())
            {
                this.DrawHelp(this.text_event);
            }
            if (this.button_restart.IsDownPressed())
            {
                // Set before the message, so a MissionComplate reached while HotRestart runs moves
                // spawned men, and vehicles the player is not driving, to (10000, 10000, 1) and
                // leaves the result label hidden; MissionComplate clears the flag again.
                this.have_to_restart = true;
                // Found by name with the current mission_num, using the same "Mission_" naming
                // that ActivateMissions relies on.
                this.transform.Find("Mission_" + this.mission_num).gameObject.SendMessage("HotRestart");
            }
        }
        else
        {
            if (this.button_restart.gameObject.active)
            {
                this.button_restart.gameObject.SetActive(false);
                this.button_restart.enabled = false;
            }
            if (this.button_restrt_text.gameObject.active)
            {
                this.button_restrt_text.gameObject.SetActive(false);
                this.button_restrt_text.enabled = false;
            }
        }
        if (this.help)
        {
            // text[1] is read every frame, so the array handed to DrawHelp needs at least two
            // entries.
            this.label_0.text = this.text[1];
            this.help_timer += Time.deltaTime;
            // Five seconds of scaled time, about 300 frames at 60 fps.
            if (this.help_timer > 5)
            {
                this.label_0.gameObject.SetActive(false);
                this.help_timer = 0;
                this.help = false;
            }
        }
        if (this.mission_end)
        {
            if (this.complete)
            {
                // text_mc[1] holds both result strings: language[0] is shown green on success and
                // language[1] red on failure.
                this.label_1.text = this.text_mc[1].language[0];
                this.label_1.gui_style.normal.textColor = Color.green;
            }
            else
            {
                this.label_1.text = this.text_mc[1].language[1];
                this.label_1.gui_style.normal.textColor = Color.red;
            }
            this.misend_timer += Time.deltaTime;
            if (this.misend_timer > 5)
            {
                this.label_1.gameObject.SetActive(false);
                this.misend_timer = 0;
                this.mission_end = false;
            }
        }
        // M fails the current mission and N completes it with 5000 money; both run
        // without any other check.
        if (Input.GetKeyUp(KeyCode.M))
        {
            this.MissionComplate(false, 0, false, false);
        }
        if (Input.GetKeyUp(KeyCode.N))
        {
            this.MissionComplate(true, 5000, false, false);
        }
    }

    public virtual void ActivateMission()
    {
        this.activate = true;
        // Spawn tracking restarts with the run, and the start marker on the collider is removed.
        this.objects.Clear();
        this.game_sc.DeleteMinimapObject(this.mission_collider, null);
        this.mission_script.SetEvent(0);
    }

    public virtual void ActivateMissions()
    {
        int num = 0;
        int childCount = this.transform.childCount;
        // Children are hidden or shown by position but looked up by name, so child n must be the
        // one named "Mission_" plus n. With mission_num at or past the child count, every child is
        // hidden.
        while (num < childCount)
        {
            if (num == this.mission_num)
            {
                this.mission_transform = this.transform.FindChild("Mission_" + num);
                this.mission_script = (sc_mission)this.mission_transform.GetComponent(typeof(sc_mission));
                this.mission_collider = this.mission_transform.FindChild("collider");
                this.mission_points = this.mission_transform.FindChild("points");
                // A mission with no events gets no marker, and its child is not switched on here.
                if (this.mission_script.@event.Count > 0)
                {
                    this.game_sc.CreateMinimapObject(0, this.mission_collider,
                                                  this.mission_collider.position);
                    this.transform.GetChild(num).gameObject.SetActive(true);
                }
            }
            else
            {
                this.transform.GetChild(num).gameObject.SetActive(false);
            }
            ++num;
        }
    }

    /// <summary>
    /// Objects spawned here are listed in objects so MissionComplate can flag or destroy them
    /// later. A _minimap above 0 is passed to CreateMinimapObject, and 0 or less adds no marker.
    /// </summary>
    public virtual Transform CreateObject(Transform _object, Vector3 _pos, Vector3 _rot, int _minimap)
    {
        Transform temp = (Transform)Object.Instantiate(_object, _pos, Quaternion.Euler(_rot));
        if (_minimap > 0)
        {
            this.game_sc.CreateMinimapObject(_minimap, temp, temp.position);
        }
        this.objects.Add(temp);
        return temp;
    }

    /// <summary>
    /// Ends the current mission. _skip moves on with no money or sound; _complete marks success;
    /// _restart stops the failure sound and the result label.
    /// </summary>
    public virtual void MissionComplate(
      bool _complete,
      int _money,
      bool _skip,
      bool _restart
    )
    {
        // Puts the race flag's CheckPoint at its OffPoint, reached through the player's sc_man,
        // player_sc and sc_spawner.
        this.player.GetComponent<sc_man>().player_sc.GetComponent<sc_spawner>().RaceFlag.GetComponent<sc_raceflag>().CheckPoint.position =
            this.player.GetComponent<sc_man>().player_sc.GetComponent<sc_spawner>().RaceFlag.GetComponent<sc_raceflag>().OffPoint.position;
        // Skip wins over complete: it advances and saves the index with no money or sound. The
        // failure sound needs not complete, not restart and a sound_mf. For example, (false, 0,
        // false, false) plays sound_mf, while (true, 5000, false, false) advances the index, adds
        // 5000 and plays sound_mc.
        if (_skip)
        {
            this.mission_num++;
            PlayerPrefs.SetInt("mission2", this.mission_num);
        }
        else if (_complete)
        {
            this.mission_num++;
            // A _money of 0 or less adds nothing.
            if (_money > 0)
            {
                this.player_sc.MoneyAdd(_money);
            }
            PlayerPrefs.SetInt("mission2", this.mission_num);
            if (this.sound_mc)
            {
                AudioSource.PlayClipAtPoint(this.sound_mc, this.transform.position, 1);
            }
        }
        else if (!_restart && (!_complete && this.sound_mf))
        {
            AudioSource.PlayClipAtPoint(this.sound_mf, this.transform.position, 1);
        }
        // ActivateMissions runs after mission_num changes, so the next mission's child and marker
        // are the ones set up.
        this.game_sc.DeleteAllMinimapObject();
        this.mission_script.ClearEvents();
        this.ActivateMissions();
        // Skip and restart end without the result label.
        if (!_skip && !_restart)
        {
            this.MissionEnd(_complete);
        }
        this.timer = 0;
        this.condition_0 = 0;
        this.point = null;
        // With activate false, the next Update hides both buttons, and the collider check can
        // start a mission again.
        this.activate = false;
        int j = 0;
        // Entries destroyed in the meantime test false and are skipped.
        int count = this.objects.Count;
        while (j < count)
        {
            if (this.objects[j])
            {
                // Men and vehicles are flagged through dellete and, during a restart, moved to
                // (10000, 10000, 1); only other objects are destroyed at once. A living man
                // sitting in a vehicle is first made to get out, and a band member's boss is
                // cleared.
                if ((sc_man)this.objects[j].GetComponent(typeof(sc_man)))
                {
                    if (!((sc_man)this.objects[j].GetComponent(typeof(sc_man))).death
                        && ((sc_man)this.objects[j].GetComponent(typeof(sc_man))).doing == "sit_vehicle")
                    {
                        ((sc_man)this.objects[j].GetComponent(typeof(sc_man))).GoOutVehicle();
                    }
                    if ((sc_band)this.objects[j].GetComponent(typeof(sc_band)))
                    {
                        ((sc_band)this.objects[j].GetComponent(typeof(sc_band))).boss = null;
                    }
                    ((sc_man)this.objects[j].GetComponent(typeof(sc_man))).dellete = true;
                    if (this.have_to_restart)
                    {
                        this.objects[j].position = new Vector3(10000f, 10000f, 1f);
                    }
                }
                else if ((sc_vehicle)this.objects[j].GetComponent(typeof(sc_vehicle)))
                {
                    ((sc_vehicle)this.objects[j].GetComponent(typeof(sc_vehicle))).health_bar = false;
                    ((sc_vehicle)this.objects[j].GetComponent(typeof(sc_vehicle))).dellete = true;
                    if (this.have_to_restart)
                    {
                        // A vehicle the player is driving stays in place during a restart.
                        if (!((sc_vehicle)this.objects[j].GetComponent(typeof(sc_vehicle))).driver
                            || (((sc_vehicle)this.objects[j].GetComponent(typeof(sc_vehicle))).driver
                                && !((sc_man)((sc_vehicle)this.objects[j].GetComponent(typeof(sc_vehicle))).driver.GetComponent(typeof(sc_man))).player))
                        {
                            this.objects[j].position = new Vector3(10000f, 10000f, 1f);
                        }
                    }
                }
                else
                {
                    Object.Destroy(this.objects[j].gameObject);
                }
            }
            ++j;
        }
        this.objects.Clear();
        ((sc_man)this.player.GetComponent(typeof(sc_man))).team = 0;
        this.label_timer.enabled = false;
        if (this.have_to_restart)
        {
            this.have_to_restart = false;
        }
    }

    public virtual void MissionEnd(bool _complete)
    {
        // During a restart the label stays hidden, yet mission_end still runs its five-second
        // count.
        if (!this.have_to_restart)
        {
            this.label_1.gameObject.SetActive(true);
        }
        this.complete = _complete;
        this.misend_timer = 0;
        this.mission_end = true;
    }

    /// <summary>
    /// Draws the text in black, then in white shifted 4 pixels right and down so the white lies on
    /// top; like any GUI call, it works only from OnGUI.
    /// </summary>
    public virtual void DrawText(Vector2 _position, string _text, GUIStyle _style)
    {
        GUI.color = Color.black;
        GUI.Label(new Rect(_position.x, _position.y, 100, 100), _text, _style);
        GUI.color = Color.white;
        GUI.Label(new Rect(_position.x + 4, _position.y + 4, 100, 100), _text, _style);
    }

    /// <summary>
    /// Starts or restarts the five-second help display; until it ends, Update writes _text[1] to
    /// label_0 every frame.
    /// </summary>
    public virtual void DrawHelp(string[] _text)
    {
        this.text = _text;
        this.label_0.gameObject.SetActive(true);
        this.help_timer = 0;
        this.help = true;
    }
}
