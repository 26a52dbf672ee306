using UnityEngine;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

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

    /// <summary>
    /// Reads the saved mission index unless test is set, which keeps the Inspector value instead.
    /// </summary>
    public virtual void Start()
    {
        if (!this.test)
        {
            this.mission_num = PlayerPrefs.GetInt("mission2");
        }
        this.game_ob = GameObject.Find("Game").transform;
        this.game_sc = (sc_game)((Component)this.game_ob).GetComponent(typeof(sc_game));
        this.player = this.game_sc.player;
        this.player_sc = (sc_player)((Component)this.game_ob).GetComponent(typeof(sc_player));
        // Sixteen-entry lookup table; the index is the weapon choice stored in mission data.
        this.weapon_type = new int[16];
        this.weapon_type[0x0] = 40;
        this.weapon_type[0x1] = 40;
        this.weapon_type[0x2] = 0x29;
        this.weapon_type[0x3] = 11;
        this.weapon_type[0x4] = 6;
        this.weapon_type[0x5] = 12;
        this.weapon_type[0x6] = 7;
        this.weapon_type[0x7] = 15;
        this.weapon_type[0x8] = 14;
        this.weapon_type[0x9] = 13;
        this.weapon_type[0xA] = 10;
        this.weapon_type[0xB] = 0x10;
        this.weapon_type[0xC] = 30;
        this.weapon_type[0xD] = 0x11;
        this.weapon_type[0xE] = 0x12;
        this.weapon_type[0xF] = 0x13;
        // Activation is delayed by one second, which gives other startup code time to run first.
        this.Invoke("AfterStart", (float)1);
    }

    public virtual void AfterStart()
    {
        this.ActivateMissions();
    }

    /// <summary>
    /// Watches the current mission's trigger, toggles the restart buttons, and ages the help and
    /// result labels.
    /// </summary>
    public virtual void Update()
    {
        if ((Object)this.mission_collider)
        {
            if (!this.activate)
            {
                if ((Object)((sc_trigger)((Component)this.mission_collider).GetComponent(typeof(sc_trigger))).collision)
                {
                    Transform collision = ((sc_trigger)((Component)this.mission_collider).GetComponent(typeof(sc_trigger))).collision;
                    // A vehicle driven by the player counts as the player entering, so the zone
                    // starts whether the player walks or drives in.
                    if (
                      (Object)(sc_vehicle)((Component)collision.root).GetComponent(typeof(sc_vehicle)) && (Object)((sc_vehicle)((Component)collision.root).GetComponent(typeof(sc_vehicle))).driver && ((sc_man)((Component)((sc_vehicle)((Component)collision.root).GetComponent(typeof(sc_vehicle))).driver).GetComponent(typeof(sc_man))).player
                    )
                    {
                        collision = ((sc_vehicle)((Component)collision.root).GetComponent(typeof(sc_vehicle))).driver;
                    }
                    else if ((Object)(sc_man)((Component)collision.root).GetComponent(typeof(sc_man)))
                    {
                        collision = collision.root;
                    }
                    if ((Object)((sc_man)((Component)collision).GetComponent(typeof(sc_man))) && ((sc_man)((Component)collision).GetComponent(typeof(sc_man))).player)
                    {
                        // Starts once only, because activate stays true until MissionComplate
                        // clears it.
                        this.ActivateMission();
                    }
                }
            }
        }
        if (this.activate)
        {
            if (!((Component)this.button_restrt_text).gameObject.active)
            {
                ((Component)this.button_restrt_text).gameObject.SetActive(true);
                ((Behaviour)this.button_restrt_text).enabled = true;
            }
            if (!((Component)this.button_restart).gameObject.active)
            {
                ((Component)this.button_restart).gameObject.SetActive(true);
                ((Behaviour)this.button_restart).enabled = true;
            }
            if (this.button_restrt_text.IsDownPressed())
            {
                this.DrawHelp(this.text_event);
            }
            if (this.button_restart.IsDownPressed())
            {
                // The flag is read in MissionComplate to move leftover objects away and skip the
                // result label during a restart.
                this.have_to_restart = true;
                ((Component)this.transform.Find(RuntimeServices.op_Addition("Mission_", this.mission_num)))
                       .gameObject.SendMessage("HotRestart");
            }
        }
        else
        {
            if (((Component)this.button_restart).gameObject.active)
            {
                ((Component)this.button_restart).gameObject.SetActive(false);
                ((Behaviour)this.button_restart).enabled = false;
            }
            if (((Component)this.button_restrt_text).gameObject.active)
            {
                ((Component)this.button_restrt_text).gameObject.SetActive(false);
                ((Behaviour)this.button_restrt_text).enabled = false;
            }
        }
        if (this.help)
        {
            this.label_0.text = this.text[1];
            this.help_timer += Time.deltaTime;
            // Help text stays up for 5 seconds, then the label is hidden and the timer reset.
            if (!((double)this.help_timer <= 5))
            {
                ((Component)this.label_0).gameObject.SetActive(false);
                this.help_timer = (float)0;
                this.help = false;
            }
        }
        if (this.mission_end)
        {
            if (this.complete)
            {
                this.label_1.text = this.text_mc[1].language[0];
                this.label_1.gui_style.normal.textColor = Color.green;
            }
            else
            {
                this.label_1.text = this.text_mc[1].language[1];
                this.label_1.gui_style.normal.textColor = Color.red;
            }
            this.misend_timer += Time.deltaTime;
            // The win or lose label also stays up for 5 seconds.
            if (!((double)this.misend_timer <= 5))
            {
                ((Component)this.label_1).gameObject.SetActive(false);
                this.misend_timer = (float)0;
                this.mission_end = false;
            }
        }
        // M fails the current mission and N completes it with 0x1388 (5000) money; both run
        // without any other check.
        if (Input.GetKeyUp(KeyCode.M))
        {
            this.MissionComplate(false, 0, false, false);
        }
        if (Input.GetKeyUp(KeyCode.N))
        {
            this.MissionComplate(true, 0x1388, false, false);
        }
    }

    /// <summary>
    /// Clears objects from an earlier run before event 0 spawns new ones, and removes the zone's
    /// minimap icon.
    /// </summary>
    public virtual void ActivateMission()
    {
        this.activate = true;
        this.objects.Clear();
        this.game_sc.DeleteMinimapObject(this.mission_collider, (Transform)null);
        this.mission_script.SetEvent(0);
    }

    /// <summary>
    /// Shows only the child named Mission_&lt;mission_num&gt; and hides the rest. Once mission_num
    /// passes the last child, no child matches and every mission stays hidden.
    /// </summary>
    public virtual void ActivateMissions()
    {
        int num = 0;
        int childIndex = this.transform.childCount;
        while (num < childIndex)
        {
            if (num == this.mission_num)
            {
                this.mission_transform = (Transform)((Component)((Component)this.transform.FindChild(
                                                      RuntimeServices.op_Addition("Mission_", num))).transform
                    );
                this.mission_script =
            (sc_mission)((Component)this.mission_transform).GetComponent(typeof(sc_mission));
                this.mission_collider = this.mission_transform.FindChild("collider");
                this.mission_points = this.mission_transform.FindChild("points");
                // A mission with no events gets no minimap icon and is not shown.
                if (this.mission_script.@event.Count > 0)
                {
                    this.game_sc.CreateMinimapObject(0, this.mission_collider,
                                                  this.mission_collider.position);
                    ((Component)this.transform.GetChild(num)).gameObject.SetActive(true);
                }
            }
            else
            {
                ((Component)this.transform.GetChild(num)).gameObject.SetActive(false);
            }
            ;
            ++num;
        }
    }

    /// <summary>
    /// Every spawned object is recorded in objects, so MissionComplate can remove it later. A
    /// minimap value of 0 or less adds no icon.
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
    /// Ends the current mission. _skip moves on with no money or sound; _index marks success;
    /// _restart stops the failure sound and the result label.
    /// </summary>
    public virtual void MissionComplate(
      bool _index,
      int _money,
      bool _skip,
      bool _restart
    )
    {
        // The race checkpoint is moved to its off point first, so a race checkpoint does not
        // outlast the mission.
        Transform transform = ((Component)((Component)((Component)((Component)this.player).GetComponent<sc_man>().player_sc)
                                           .GetComponent<sc_spawner>().RaceFlag).GetComponent<sc_raceflag>().CheckPoint).transform;
        transform.position = ((Component)((Component)((Component)((Component)this.player).GetComponent<sc_man>().player_sc)
                                      .GetComponent<sc_spawner>().RaceFlag).GetComponent<sc_raceflag>().OffPoint).transform.position;
        if (_skip)
        {
            this.mission_num++;
            PlayerPrefs.SetInt("mission2", this.mission_num);
        }
        else if (_index)
        {
            this.mission_num++;
            if (_money > 0)
            {
                this.player_sc.MoneyAdd(_money);
            }
            // The new index is saved before the missions are re-activated, so the next mission is
            // the one shown.
            PlayerPrefs.SetInt("mission2", this.mission_num);
            if ((Object)this.sound_mc)
            {
                AudioSource.PlayClipAtPoint(this.sound_mc, this.transform.position,
                                         (float)1);
            }
        }
        else if (!_restart && (!_index && (Object)this.sound_mf))
        {
            AudioSource.PlayClipAtPoint(this.sound_mf, this.transform.position,
                                     (float)1);
        }
        this.game_sc.DeleteAllMinimapObject();
        this.mission_script.ClearEvents();
        // Re-activating picks the next mission on success or skip, or the same one again on
        // failure.
        this.ActivateMissions();
        if (!_skip && !_restart)
        {
            this.MissionEnd(_index);
        }
        this.timer = (float)0;
        this.condition_0 = 0;
        this.point = (Transform)null;
        this.activate = false;
        int j = 0;
        int childIndex = this.objects.Count;
        while (j < childIndex)
        {
            if ((Object)this.objects[j])
            {
                if ((Object)(sc_man)((Component)this.objects[j]).GetComponent(typeof(sc_man)))
                {
                    // Men still in a vehicle are made to get out before being flagged for
                    // deletion.
                    if (
            !((sc_man)((Component)this.objects[j]).GetComponent(typeof(sc_man))).death && RuntimeServices.EqualityOperator(((sc_man)((Component)this.objects[j]).GetComponent(typeof(sc_man))).doing,
                          "sit_vehicle")
          )
                    {
                        ((sc_man)((Component)this.objects[j]).GetComponent(typeof(sc_man))).GoOutVehicle();
                    }
                    if ((Object)(sc_band)((Component)this.objects[j]).GetComponent(typeof(sc_band)))
                    {
                        ((sc_band)((Component)this.objects[j]).GetComponent(typeof(sc_band))).boss = (Transform)
                                null;
                    }
                    ((sc_man)((Component)this.objects[j]).GetComponent(typeof(sc_man))).dellete = true;
                    // On restart, men are also moved far away at once, so they cannot stand in the
                    // way of the new spawn.
                    if (this.have_to_restart)
                    {
                        ((Component)this.objects[j]).transform.position = new Vector3(
                            10000f, 10000f, 1f);
                    }
                }
                else if (
          (Object)(sc_vehicle)((Component)this.objects[j]).GetComponent(typeof(sc_vehicle))
        )
                {
                    ((sc_vehicle)((Component)this.objects[j]).GetComponent(typeof(sc_vehicle))).health_bar = false;
                    ((sc_vehicle)((Component)this.objects[j]).GetComponent(typeof(sc_vehicle))).dellete = true;
                    if (this.have_to_restart)
                    {
                        // A vehicle the player is driving is left in place so the player is not
                        // moved with it.
                        if (
              !(bool)((Object)((sc_vehicle)((Component)this.objects[j])
                              .GetComponent(typeof(sc_vehicle))).driver)
            ||
            ((Object)((sc_vehicle)((Component)this.objects[j])
             .GetComponent(typeof(sc_vehicle))).driver && !((sc_man)((Component)((sc_vehicle)((Component)this.objects[j]).GetComponent(typeof(sc_vehicle)))
               .driver).GetComponent(typeof(sc_man))).player)
          )
                        {
                            ((Component)this.objects[j]).transform.position = new Vector3(
                                10000f, 10000f, 1f);
                        }
                    }
                }
                else
                {
                    // Anything that is neither man nor vehicle is destroyed outright.
                    Object.Destroy((Object)((Component)this.objects[j]).gameObject);
                }
            }
            ;
            ++j;
        }
        this.objects.Clear();
        ((sc_man)((Component)this.player).GetComponent(typeof(sc_man))).team = 0;
        ((Behaviour)this.label_timer).enabled = false;
        if (this.have_to_restart)
        {
            this.have_to_restart = false;
        }
    }

    public virtual void MissionEnd(bool _index)
    {
        if (!this.have_to_restart)
        {
            ((Component)this.label_1).gameObject.SetActive(true);
        }
        this.complete = _index;
        this.misend_timer = (float)0;
        this.mission_end = true;
    }

    /// <summary>
    /// Draws black text, then white text offset by 4 pixels, so the text has a shadow.
    /// </summary>
    public virtual void DrawText(Vector2 _position, string _text, GUIStyle _style)
    {
        GUI.color = Color.black;
        GUI.Label(new Rect(_position.x, _position.y, (float)100, (float)100), _text,
              _style);
        GUI.color = Color.white;
        GUI.Label(new Rect(
                      _position.x + (float)4, _position.y + (float)4, (float)100, (float)100
                    ), _text, _style);
    }

    public virtual void DrawHelp(string[] _text)
    {
        this.text = _text;
        ((Component)this.label_0).gameObject.SetActive(true);
        this.help_timer = (float)0;
        this.help = true;
    }
}
