/*
 * Runs a scripted mission as an ordered list of steps held in @event. SetEvent spawns a step's
 * cars, men and objects and stores them on the step. It then applies the step's edits to those
 * objects, to objects of other steps, to the player and to a point; edits and conditions find
 * objects by step index and list position. Each frame Update passes the running step's outcomes
 * and the mission-wide outcomes to UpdateNextEvent, which tests death, distance, sitting, timer
 * and drug conditions and calls NextEvent to advance, succeed or fail. Success or failure goes
 * through MissionComplate to the parent sc_missions, and ClearEvents resets the per-step runtime
 * state for another run.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]

public class sc_mission : MonoBehaviour 
{
	/// <summary>
	/// Reward handed to sc_missions on success; NextEvent passes 0 instead on failure.
	/// </summary>
	public int money;
	/// <summary>
	/// When set, a successful end writes two PlayerPrefs flags and loads the Loading scene; a
	/// failure ignores it.
	/// </summary>
	public bool LoadNewScene=false;
	
	/// <summary>
	/// Ordered mission steps; num_event indexes the running one, and the step indices stored in
	/// edits and conditions point into this list.
	/// </summary>
	public List<ClassMission> @event=new List<ClassMission>();
	private List<ClassMissionObject> misssion_objects=new List<ClassMissionObject>();
	
	/// <summary>
	/// The step Update watches; null stops all checks, which is how MissionComplate halts the
	/// mission.
	/// </summary>
	private ClassMission current_event;
	
	public ClassMission editor_event;
	
	
	/// <summary>
	/// Mission-wide outcomes, checked every frame after the running step's own outcomes, whichever
	/// step is active.
	/// </summary>
	public ClassNextEvent mission_complete;
	public ClassNextEvent mission_failed;
	
	
	private int num_event=0;
	
	public sc_missions script_mission;
	
	private float timer=0;
	/// <summary>
	/// Next whole second at which the countdown tick plays; every outcome's timer shares it, and it
	/// goes back to 1 when a timer expires or the mission ends.
	/// </summary>
	private int timer_sound=1;
	
	private Transform game_ob;
	private sc_game game_sc;
	private sc_player player_sc;
	
	
	
	
	public virtual void Start ()
	{
		// Needs a scene object named Game that carries both sc_game and sc_player; if Find returns
		// null, reading transform throws.
		game_ob=GameObject.Find("Game").transform;
		game_sc=game_ob.GetComponent<sc_game>();
		player_sc=game_ob.GetComponent<sc_player>();
		
		// Falls back to the parent's sc_missions, so this component must sit under one when the
		// field is left empty.
		if(!script_mission)
		script_mission=transform.parent.GetComponent<sc_missions>();
	}
	
	public virtual void Update ()
	{
		// Nothing runs before a step is set or after the mission has ended. Each check below
		// rereads current_event, because UpdateNextEvent may end the mission and null it, or
		// advance it; in that case later checks in the same frame test the new step.
		if(current_event!=null && num_event<@event.Count)
		{
			
			// Order: the step's own advance, success and failure, then the mission-wide success
			// and failure; the type codes 0, 1 and 2 pass through to NextEvent.
			if(current_event!=null && current_event.next_event.activate)
			UpdateNextEvent(current_event,current_event.next_event,0);
			
			if(current_event!=null && current_event.mission_complete.activate)
			UpdateNextEvent(current_event,current_event.mission_complete,1);
			
			if(current_event!=null && current_event.mission_failed.activate)
			UpdateNextEvent(current_event,current_event.mission_failed,2);
			
			if(current_event!=null && mission_complete.activate) //финихировать по всем условиям
			UpdateNextEvent(current_event,mission_complete,1);
			
			if(current_event!=null && mission_failed.activate) //финихировать по всем условиям
			UpdateNextEvent(current_event,mission_failed,2);
			
			
		}
	}
	
	
	
	/// <summary>
	/// Ends the running mission as failed, through the same path a failure outcome takes.
	/// </summary>
	public virtual void HotRestart ()
	{
		NextEvent(2);
	}
	
	
	/// <summary>
	/// Called with each spawn point before a mission car is created there.
	/// </summary>
	public virtual void DestroyPlayerCar (Vector3 _pos)
	{
		// my_vehicle is the car tied to the player and vehicle the one the player is in now, so
		// only a car the player has left behind is considered.
		Transform player_my_car=player_sc.player.GetComponent<sc_man>().my_vehicle;
		
		bool mission_car=false;
		
		
		if(player_my_car)
		if(!player_sc.player.GetComponent<sc_man>().vehicle)
		{
			// A car listed in sc_missions.objects is kept even when it stands on the point.
			for(int i=0; i<script_mission.objects.Count; i++)
			if(script_mission.objects[i])
			if(player_my_car.transform==script_mission.objects[i].transform)
			mission_car=true;
			
			
			// Example: the player's empty car 4 units from the spawn point is first removed from
			// sc_game's vehicle list and then destroyed, so the list holds no dead entry; at 6
			// units or more the car stays.
			if(!mission_car && Vector3.Distance(_pos,player_my_car.transform.position)<6)
			{
				game_sc.vehicle.Remove(player_my_car);
				Object.Destroy(player_my_car.gameObject);
			}
			
			
		}
		
		
	}
	
	/// <summary>
	/// Type 1 succeeds with money, type 2 fails with no reward, and any other value advances to the
	/// next step. Every path returns false, so callers that return this result also return false.
	/// </summary>
	public virtual bool NextEvent (int _type)
	{
		if(_type==1)
		{
			MissionComplate(true,money);
			return false;
		}
		else if(_type==2)
		{
			MissionComplate(false,0);
			return false;
		}
		else
		{
			num_event++;
			SetEvent(num_event);
			return false;
		}
		
	}
	
	/// <summary>
	/// Starts step _index: shows its text, spawns its objects, then applies its edits. The order
	/// matters, because edits can address objects created a moment earlier by their position in the
	/// create lists.
	/// </summary>
	public virtual void SetEvent (int _index)
	{
		// Collects what this call spawns, per kind and in creation order; the list positions
		// become the indices that edits and conditions use.
		ClassMissionObject _mission_objects=new ClassMissionObject(); //создание объектов
		
		
		
		ClassMission current_event=@event[_index];
		
		
		
		if(current_event.draw_text)
		{
			// The help text is shown every time, but it is kept as the mission's text_event only
			// when both of its first two lines are non-empty.
			script_mission.DrawHelp(current_event.text);
			if(current_event.text[1]!=string.Empty && current_event.text[0]!=string.Empty)
			script_mission.text_event=current_event.text;
			
		}
		
		//create a car
		if(current_event.create.create_car.Count>0)
		{
			Transform t=null;
			ClassCarCreate cc=null;
			
			for (int i=0; i<current_event.create.create_car.Count; i++)
			{
				cc=current_event.create.create_car[i];
				
				// Clears a left-behind player car near the point before the mission car spawns
				// there.
				DestroyPlayerCar(cc.point.position);
				
				t=script_mission.CreateObject(cc.car,cc.point.position,cc.point.eulerAngles,(int)cc.minimap_icon);
				// Each spawned car keeps its create-list position; for example, the third
				// create_car entry becomes objects.car[2].
				_mission_objects.car.Add(t);
				t.GetComponent<sc_vehicle>().dellete=false;
				
				
				if(cc.health_bar)
				t.GetComponent<sc_vehicle>().health_bar=cc.health_bar;
				
				// A racer gets an sc_racer with a back reference to this component; distance
				// outcomes with add_to_cars later feed its points.
				if(cc.racer)
				{
					t.gameObject.AddComponent<sc_racer>();
					t.GetComponent<sc_racer>().script_mission=this;
				}
				
				
				
			}
			
		}
		//create a man
		if(current_event.create.create_man.Count>0)
		{
			Transform t=null;
			ClassManCreate mc=null;
			for (int i=0; i<current_event.create.create_man.Count; i++)
			{
				mc=current_event.create.create_man[i];
				
				t=script_mission.CreateObject(mc.man,mc.point.position,mc.point.eulerAngles,(int)mc.minimap_icon);
				_mission_objects.man.Add(t);
				t.GetComponent<sc_man>().dellete=false;
				// Spawned men start with their bot logic off; a man edit with player_boss or
				// go_to_target turns it back on.
				t.GetComponent<sc_bot>().enabled=false;
				
				// Weapon 0 means none. Any other value indexes sc_missions.weapon_type, and an
				// armed man who is neither in a band nor a cop joins team 4 with a new sc_band.
				if((int)mc.weapon>0)
				{
					t.GetComponent<sc_weapon>().WeaponGive(script_mission.weapon_type[(int)mc.weapon],false,0,0);
					t.GetComponent<sc_weapon>().WeaponSelectType(script_mission.weapon_type[(int)mc.weapon]);
					
					if(!t.GetComponent<sc_band>() && !t.GetComponent<sc_man>().cop)
					{
						t.GetComponent<sc_man>().team=4;
						t.gameObject.AddComponent<sc_band>();
					}
				}
				// A health of 0 or less keeps the prefab's own health.
				if(mc.health>0)
				t.GetComponent<sc_man>().health=mc.health;
			}
			
		}
		//create object
		if(current_event.create.create_object.Count>0)
		{
			Transform t=null;
			ClassObjectCreate oc=null;
			for (int i=0; i<current_event.create.create_object.Count; i++)
			{
				oc=current_event.create.create_object[i];
				
				
				// Only entries with a prefab add to objects.@object, so the indices skip icon-only
				// entries: with entries prefab A, icon only, prefab B, object B is
				// objects.@object[1].
				if(oc.@object)
				{
					t=script_mission.CreateObject(oc.@object,oc.point.position,oc.point.eulerAngles,(int)oc.minimap_icon);
					_mission_objects.@object.Add(t);
				}
				else if(oc.point && (int)oc.minimap_icon>0)// если не создается объект 
				{
					print("try to delete icon "+oc.minimap_icon+ " at the "+oc.point.name);
					
					game_sc.DeleteMinimapObject(oc.point,null);
					game_sc.CreateMinimapObject((int)oc.minimap_icon,oc.point,oc.point.position);
					
				}
				
			}
			
		}
		
		// The objects go onto the step at num_event. Through NextEvent that is the step at _index,
		// so the edits below, which read the local step, can see them.
		this.current_event=@event[num_event];
		this.current_event.objects=_mission_objects;
		
		
		
		//EDIT CARS
		if(current_event.edit.car.Count>0)
		{
			Transform t=null;
			ClassCarEdit ec=null;
			ClassMission cur_event=null;
			for (int i=0; i<current_event.edit.car.Count; i++)
			{
				ec=current_event.edit.car[i];
				cur_event=current_event;
				
				// other_event makes ec.car index into another step's spawned cars, for example
				// cars made several steps earlier.
				if(ec.other_event)
				cur_event=@event[ec.@event];
				
				// Out-of-range indices are skipped, and so are cars already destroyed, which Unity
				// compares as false.
				if(cur_event.objects.car.Count>ec.car)
				if(cur_event.objects.car[ec.car])
				{
					t=cur_event.objects.car[ec.car];
					// Damage is stored and applied by InvokeDamage 0.1 seconds later, while health
					// is set at once.
					if(ec.damage>0)
					{
						t.GetComponent<sc_vehicle>().invoke_damage=ec.damage;
						t.GetComponent<sc_vehicle>().Invoke("InvokeDamage",0.1f);
					}
					if(ec.health>0)
					t.GetComponent<sc_vehicle>().health=ec.health;
					
					if(ec.set_position)
					t.position=ec.set_position.position;
					
					// change minimap icon
					if(ec.delete_minimap_icon)
					{
						game_sc.DeleteMinimapObject(t,null);
					}
					
					// A positive icon replaces any existing one; delete_minimap_icon on its own
					// only removes it.
					if((int)ec.minimap_icon>0)
					{
						game_sc.DeleteMinimapObject(t,null);
						game_sc.CreateMinimapObject((int)ec.minimap_icon,t,t.position);
					}
					
					//START ENGINE
					if(ec.engine_start)
					t.GetComponent<sc_vehicle>().Invoke("EngineStart",0.1f);
					
					
					//GO TO TARGET
					if(ec.go_to_target)
					{
						// The siren object is switched on if the car has one. The car is then
						// pushed forward at 20 units per second along its own forward axis, given
						// full throttle and aimed at the first node the spawner returns.
						if(t.GetComponent<sc_vehicle>().sirena)
						t.GetComponent<sc_vehicle>().sirena.gameObject.SetActive(true);
						
						
						t.GetComponent<Rigidbody>().velocity=t.transform.TransformDirection(Vector3.forward*20);
						t.GetComponent<sc_vehicle>().throttle=1;
						t.GetComponent<RCCAICarController>().target=game_sc.spawner.GetNodesInSpawnArea()[0].transform;
					}
					
					//HEALTH BAR
					if(ec.health_bar)
					t.GetComponent<sc_vehicle>().health_bar=ec.health_bar;
					
					
				}
			}
			
		}
		//EDIT MANS
		if(current_event.edit.man.Count>0)
		{
			Transform t=null;
			ClassManEdit em=null;
			ClassMission cur_event=null;
			for (int i=0; i<current_event.edit.man.Count; i++)
			{
				em=current_event.edit.man[i];
				cur_event=current_event;
				
				if(em.other_event)
				cur_event=@event[em.@event];
				
				if(cur_event.objects.man.Count>em.man)
				if(cur_event.objects.man[em.man])
				{
					t=cur_event.objects.man[em.man];
					
					if(em.damage>0)
					{
						t.GetComponent<sc_man>().invoke_damage=em.damage;
						t.GetComponent<sc_man>().Invoke("InvokeDamage",0.1f);
					}
					if(em.health>0)
					t.GetComponent<sc_man>().health=em.health;
					
					
					
					
					
					//change team
					if(em.team>-1)
					t.GetComponent<sc_man>().team=em.team;
					
					
					
					if(em.set_position)
					t.position=em.set_position.position;
					
					
					
					
					// change minimap icon
					if(em.delete_minimap_icon)
					{
						game_sc.DeleteMinimapObject(t,null);
						
					}
					
					if((int)em.minimap_icon>0)
					{
						game_sc.DeleteMinimapObject(t,null);
						
						
						game_sc.CreateMinimapObject((int)em.minimap_icon,t,t.position);
					}
					//change weapon
					if((int)em.weapon>0)
					{
						t.GetComponent<sc_weapon>().WeaponGive(script_mission.weapon_type[(int)em.weapon],false,0,0);
						t.GetComponent<sc_weapon>().WeaponSelectType(script_mission.weapon_type[(int)em.weapon]);
						
						// Unlike a spawned man, an edited man keeps his team when he is given a
						// band.
						if(!t.GetComponent<sc_band>() && !t.GetComponent<sc_man>().cop)
						t.gameObject.AddComponent<sc_band>();
					}
					// player_boss re-enables the bot and makes the player its band boss; without
					// the flag, an existing band loses its boss.
					if(em.player_boss)
					{
						t.GetComponent<sc_bot>().enabled=true;
						if(!t.GetComponent<sc_band>())
						t.gameObject.AddComponent<sc_band>();
						
						t.GetComponent<sc_band>().boss=script_mission.player;
					}
					else if(t.GetComponent<sc_band>())
					t.GetComponent<sc_band>().boss=null;
					
					
					// Needs both go_to_target and a target point; the bot is switched on and sent
					// running toward that position.
					if(em.go_to_target)
					if(em.target_point)
					{
						
						if(em.run)
						t.GetComponent<sc_man>().runing=true;
						
						t.GetComponent<sc_bot>().enabled=true;
						t.GetComponent<sc_bot>().target_pos=em.target_point.position;
						t.GetComponent<sc_bot>().have_point=false;
						t.GetComponent<sc_bot>().doing="run";
					}
					
					//player enemy
					if(em.player_is_enemy)
					{
						t.GetComponent<sc_man>().enemy=script_mission.player;
					}
					
					// At most one seat action runs: leaving a car comes before an instant seat,
					// which comes before walking to a car.
					if(em.get_out_car)
					t.GetComponent<sc_man>().GoOutVehicle();
					else if(em.sit_car.sit_car)
					{
						Transform car=null;
						ClassMission cur_event_car=current_event;
						if(em.sit_car.other_event)
						cur_event_car=@event[em.sit_car.@event];
						
						if(cur_event_car.objects.car.Count>em.sit_car.car)
						{
							car=cur_event_car.objects.car[em.sit_car.car];
							
							if(car)
							{
								// sit_car.place picks the seat slot on the car directly, and the
								// man is placed in it at once.
								t.GetComponent<sc_man>().SitVehicle(car,car.GetComponent<sc_vehicle>().place[em.sit_car.place],false);
								if(em.sit_car.engine_start)
								car.GetComponent<RCCAICarController>().Invoke("EngineStarting",0.1f);
								if(em.sit_car.racer)
								car.GetComponent<RCCAICarController>().Invoke("StartRace",0.1f);
							}
						}
						
					}
					else if(em.go_to_car.sit_car)
					{
						Transform car=null;
						ClassMission cur_event_car=current_event;
						if(em.go_to_car.other_event)						cur_event_car=@event[em.go_to_car.@event];
						
						if(cur_event_car.objects.car.Count>em.go_to_car.car)
						{
							car=cur_event_car.objects.car[em.go_to_car.car];
							
							if(car)
							{
								// go_to_car passes the seat choice and the engine flag to
								// SitTheVehicle rather than picking a seat here.
								t.GetComponent<sc_man>().SitTheVehicle(car,em.go_to_car.set_place, em.go_to_car.place, em.go_to_car.engine_start);
								
								if(em.go_to_car.racer)
								car.GetComponent<sc_vehicle_bot>().Invoke("SimpleRacer",0.1f);
							}
						}
						
					}
					
					
				}
			}
		}
		//EDIT Objects
		if(current_event.edit.@object.Count>0)
		{
			Transform t=null;
			ClassObjectEdit oe=null;
			ClassMission cur_event=null;
			for (int i=0; i<current_event.edit.@object.Count; i++)
			{
				oe=current_event.edit.@object[i];
				cur_event=current_event;
				
				if(oe.other_event)
				cur_event=@event[oe.@event];
				
				if(cur_event.objects.@object.Count>oe.@object)
				if(cur_event.objects.@object[oe.@object])
				{
					// The Transform stays in the list after destroy, because destroy only
					// deactivates the object, so later steps and distance checks can still reach
					// it.
					t=cur_event.objects.@object[oe.@object];
					
					
					if(oe.set_position)
					t.position=oe.set_position.position;
					
					
					// change minimap icon
					if(oe.delete_minimap_icon || t==null)
					{
						game_sc.DeleteMinimapObject(t,null);
					}
					
					if((int)oe.minimap_icon>0)
					{
						game_sc.DeleteMinimapObject(t,null);
						
						
						game_sc.CreateMinimapObject((int)oe.minimap_icon,t,t.position);
					}
					
					//Destroy
					if(oe.destroy)
					t.gameObject.SetActive(false);
					
					
				}
			}
		}
		
		//edit player
		if(current_event.edit.player.team>-1)
		script_mission.player.GetComponent<sc_man>().team=current_event.edit.player.team;
		
		
		//Set position
		if(current_event.edit.player.set_position)
		{
			// Only the target's yaw is copied, to both camera and player; their pitch and roll
			// stay as they were.
			script_mission._camera.eulerAngles=new Vector3(script_mission._camera.eulerAngles.x,current_event.edit.player.set_position.eulerAngles.y,script_mission._camera.eulerAngles.z);
			script_mission.player.eulerAngles=new Vector3(script_mission.player.eulerAngles.x,current_event.edit.player.set_position.eulerAngles.y,script_mission.player.eulerAngles.z);
			script_mission.player.position=current_event.edit.player.set_position.position;
		}
		
		//add police
		if(current_event.edit.player.police)
		script_mission.player.GetComponent<sc_man>().Danger();
		// Each star is worth 100 wanted points: add_star 2 adds 200.
		if(current_event.edit.player.add_star>0)
		script_mission.player.GetComponent<sc_man>().AddWantedScore(current_event.edit.player.add_star*100);
		
		
		//DAMAGE
		if(current_event.edit.player.damage>0)
		{
			script_mission.player.GetComponent<sc_man>().invoke_damage=current_event.edit.player.damage;
			script_mission.player.GetComponent<sc_man>().Invoke("InvokeDamage",0.1f);
		}
		
		//Edit point
		if(current_event.edit.point.point)
		{
			//Set position
			if(current_event.edit.point.set_position)
			current_event.edit.point.point.position=current_event.edit.point.set_position.position;
			
			// change minimap icon
			if(current_event.edit.point.delete_minimap_icon)
			{
				
				game_sc.DeleteMinimapObject(current_event.edit.point.point,null);
			}
			
			// A positive icon replaces the point's icon, as with cars and men.
			if((int)current_event.edit.point.minimap_icon>0)
			{
				game_sc.DeleteMinimapObject(current_event.edit.point.point,null);
				
				
				game_sc.CreateMinimapObject((int)current_event.edit.point.minimap_icon,current_event.edit.point.point,current_event.edit.point.point.position);
			}
			
		}
		
		
		
	}
	
	public virtual void UpdateEvent (ClassMission _event)
	{
		
	}
	
	/// <summary>
	/// Checks every condition group of one outcome. The first group that is met calls NextEvent
	/// and ends the call, so one call fires the outcome at most once. If next_event is set, the
	/// outcome fires at once.
	/// </summary>
	public virtual bool UpdateNextEvent (ClassMission _event, ClassNextEvent _next_event, int _type)
	{
		
		
		// next_event set means an unconditional outcome, which fires on the first call.
		if(_next_event.next_event)
		{
			
			
			NextEvent(_type);
			return false;
		}
		else
		{
			//other event
			if(_next_event.other_event.activate)
			_event=@event[_next_event.other_event.@event];
			
			//DEATH MAN
			if(_next_event.man_death.Count>0)
			{
				// activate means every listed man is dead and one_man that at least one is; a
				// listed index past the end of the step's men counts as alive. The groups read
				// _event, which other_event has already swapped for another step when set.
				bool activate=true;
				bool one_man=false;
				
				ClassMission cur_event=_event;
				ClassEventDeath ed=null;
				
				for (int i=0; i<_next_event.man_death.Count; i++)
				{
					ed=_next_event.man_death[i];
					// Each entry may name its own step; otherwise it falls back to _event.
					if(ed.other_event)
					cur_event=@event[ed.@event];
					else cur_event=_event;
					
					if(cur_event.objects.man.Count>ed.@object)
					if(cur_event.objects.man[ed.@object].GetComponent<sc_man>().health<=0)
					{
						one_man=true;
					}
					else activate=false;
					else activate=false;
					
				}
				
				
				// Example: with two men listed and one at 0 health, activate is false and one_man
				// true, so this fires only with only_one_man_condition. When a group is not met,
				// the code falls through to the next group instead of returning.
				if(activate && !_next_event.only_one_man_condition)
				return NextEvent(_type);
				else if(one_man && _next_event.only_one_man_condition)
				return NextEvent(_type);
				
				
			}
			//DEATH CAR
			if(_next_event.car_death.Count>0)
			{
				// Cars follow the same rule; a car counts as dead when its health is not above
				// zero.
				bool activate=true;
				bool one_car=false;
				
				ClassMission cur_event=_event;
				ClassEventDeath ed=null;
				
				for (int i=0; i<_next_event.car_death.Count; i++)
				{
					ed=_next_event.car_death[i];
					if(ed.other_event)
					cur_event=@event[ed.@event];
					else cur_event=_event;
					
					if(cur_event.objects.car.Count>ed.@object)
					if(!(cur_event.objects.car[ed.@object].GetComponent<sc_vehicle>().health>0))
					{
						one_car=true;
					}
					else activate=false;
					else activate=false;
					
				}
				
				
				if(activate && !_next_event.only_one_car_condition)
				return NextEvent(_type);
				else if(one_car && _next_event.only_one_car_condition)
				return NextEvent(_type);
				
				
			}
			
			
			
			//distance
			if(_next_event.distance.Count>0)
			{
				ClassMisDistance msc=null;
				
				Vector3 pos=new Vector3();
				Vector3 pos2=new Vector3();
				
				Transform obj_a=null;
				Transform obj_b=null;
				
				
				ClassMission event_from=_event;
				
				
				
				ClassMission event_to=_event;
				
				
				bool _activate=true;
				// _activate drops on any checked entry that is not met, and _activate_collect
				// rises on any entry that is.
				bool _activate_collect=false;
				
				for (int i=0; i<_next_event.distance.Count; i++)
				{
					// add_to_cars appends every entry's point_to, in list order, to each racer car
					// of step cars_event. The flag is cleared after the loop, so this happens on
					// one call only; for example, three entries give every racer three new points.
					if(_next_event.add_to_cars)
					{
						
						ClassMission mis=@event[_next_event.cars_event];
						
						Transform t=null;
						for (int s=0; s<mis.objects.car.Count; s++)
						{
							t=mis.objects.car[s];
							if(t.GetComponent<sc_racer>())
							t.GetComponent<sc_racer>().points.Add(_next_event.distance[i].point_to);
						}
						
						
					}
					
					// In byStep mode only the entry at index step is checked; the others are
					// skipped and cannot clear _activate.
					if(!(_next_event.type_distance==MisDistanceType.byStep) || (_next_event.type_distance==MisDistanceType.byStep && i==_next_event.step))
					{
						msc=_next_event.distance[i];
						
						
						
						
						
						
						if(msc.other_event_from)
						event_from=@event[msc.event_from];
						else event_from=_event;
						
						if(msc.other_event_to)
						event_to=@event[msc.event_to];
						else event_to=_event;
						
						
						
						//OBJECT A
						if(msc.from==MisDistance.player)
						obj_a=script_mission.player;
						else if(msc.from==MisDistance.point)
						obj_a=msc.point_from;
						else if(msc.from==MisDistance.man && event_from.objects.man.Count>msc.from_index)
						obj_a=event_from.objects.man[msc.from_index];
						else if(msc.from==MisDistance.car && event_from.objects.car.Count>msc.from_index)
						obj_a=event_from.objects.car[msc.from_index];
						else if(msc.from==MisDistance.@object && event_from.objects.@object.Count>msc.from_index)
						obj_a=event_from.objects.@object[msc.from_index];
						
						
						//OBJET B
						if(msc.to==MisDistance.player)
						obj_b=script_mission.player;
						else if(msc.to==MisDistance.point)
						obj_b=msc.point_to;
						else if(msc.to==MisDistance.man && event_to.objects.man.Count>msc.to_index)
						obj_b=event_to.objects.man[msc.to_index];
						else if(msc.to==MisDistance.car && event_to.objects.car.Count>msc.to_index)
						
						
						obj_b=event_to.objects.car[msc.to_index];
						else if(msc.to==MisDistance.@object && event_to.objects.@object.Count>msc.to_index)
						obj_b=event_to.objects.@object[msc.to_index];
						
						
						
						// pos and pos2 keep their earlier value, starting at zero, when an end
						// cannot be resolved.
						if(obj_a)
						pos=obj_a.position;
						if(obj_b)
						pos2=obj_b.position;
						
						
						
						// Each byStep entry places its target icon once, guarded by step_icon. The
						// last entry uses icon 6 in place of step_minimap_icon, and every other
						// entry's point_to is turned to face the next entry's point_to.
						if(_next_event.type_distance==MisDistanceType.byStep && obj_b && ((int)_next_event.step_minimap_icon>0) && !msc.step_icon)
						{
							int my_icon=(int)_next_event.step_minimap_icon;
							
							if(i>=_next_event.distance.Count-1)
							my_icon=6;
							
							
							
							game_sc.CreateMinimapObject(my_icon,obj_b,Vector3.zero);
							
							if(_next_event.distance.Count>i+1)
							msc.point_to.eulerAngles=Quaternion.LookRotation(_next_event.distance[i+1].point_to.position-msc.point_to.position).eulerAngles;
							
							msc.step_icon=true;
						}
						
						
						
						
						
						// greater is met while the ends are farther apart than distance; an entry
						// already collected counts as met either way.
						if(msc.greater)
						{
							if(Vector3.Distance(pos,pos2)>msc.distance || msc.collect)
							_activate_collect=true;
							else
							_activate=false;
						}
						else
						{
							// This option stops a player who is getting into, sitting in, or
							// leaving a vehicle from meeting or collecting the condition.
							bool player_in_car=false;
							if(msc.player_not_car)
							if(msc.from==MisDistance.player || msc.to==MisDistance.player)
							
							if(script_mission.player.GetComponent<sc_man>().doing=="sit_vehicle" || script_mission.player.GetComponent<sc_man>().doing=="go_to_vehicle" || script_mission.player.GetComponent<sc_man>().doing=="go_out_vehicle")
							player_in_car=true;
							
							// Otherwise the entry is met while the ends are closer than distance.
							// Example: with distance 5 and ends 3 apart it is met, unless
							// player_not_car applies.
							if((Vector3.Distance(pos,pos2)<msc.distance || msc.collect) && !player_in_car)
							{
								// In collect and byStep modes, the first time an entry is met it
								// is marked collected, with optional icon removal, hiding of
								// object ends and a sound. The collected mark then keeps it met on
								// later calls.
								if(_next_event.type_distance==MisDistanceType.collect || _next_event.type_distance==MisDistanceType.byStep)
								if(!msc.collect)
								{
									
									if(_next_event.collect_delete_minimap)
									game_sc.DeleteMinimapObject(obj_b,null);
									
									if(_next_event.collect_destroy_object)
									{
										if(msc.from==MisDistance.@object && obj_a)
										obj_a.gameObject.SetActive(false);
										
										if(msc.to==MisDistance.@object && obj_b)
										obj_b.gameObject.SetActive(false);
									}
									
									if(_next_event.collect_audio)
									AudioSource.PlayClipAtPoint(_next_event.collect_audio,obj_b.position,1);
									
									msc.collect=true;
									
									// byStep moves on to the next entry: reaching entry 0 sets
									// step to 1, so the next call checks entry 1.
									if(_next_event.type_distance==MisDistanceType.byStep)
									{
										game_sc.DeleteMinimapObject(obj_b,null);
										
										_next_event.step++;
									}
									
								}
								
								_activate_collect=true;
								
							}
							else 
							_activate=false;
							
						}
					}
					
				}
				
				_next_event.add_to_cars=false;
				
				// All-of unless only_one_condition_distance asks for any-of. In byStep mode only
				// the current entry counts; once step passes the last entry nothing is checked, so
				// all-of fires and any-of never does.
				if(!_next_event.only_one_condition_distance && _activate!=false)
				return NextEvent(_type);
				else if(_next_event.only_one_condition_distance)
				{
					if(_activate_collect)
					return NextEvent(_type);
				}
				
			}
			
			//SIT CAR
			bool activate_sit=true;
			// activate_sit is the all-of result and sit_car the any-of result, over the player
			// check and every listed man.
			bool sit_car=false;
			
			ClassMission sit_event=_event;
			
			// The player counts as in the car only while doing is sit_vehicle and vehicle is that
			// car. player_sit_car asks for that and player_out_car for the opposite; with neither
			// flag set, activate_sit stays true.
			if(_next_event.sit_car.player_activate)
			{
				if(_next_event.sit_car.other_event)
				sit_event=@event[_next_event.sit_car.@event];
				
				
				
				if(script_mission.player.GetComponent<sc_man>().doing=="sit_vehicle" && sit_event.objects.car[_next_event.sit_car.car]!=null && script_mission.player.GetComponent<sc_man>().vehicle==sit_event.objects.car[_next_event.sit_car.car])
				{
					if(_next_event.sit_car.player_sit_car)
					sit_car=true;
					if(_next_event.sit_car.player_out_car)
					activate_sit=false;
				}
				else
				{
					if(_next_event.sit_car.player_sit_car)
					activate_sit=false;
					
					if(_next_event.sit_car.player_out_car)
					sit_car=true;
				}
			}
			else if(_next_event.sit_car.man_sit_car.Count==0)
			activate_sit=false;
			
			
			// When neither the player check nor any man is set, activate_sit is already false, so
			// the all-of form cannot fire.
			if(_next_event.sit_car.man_sit_car.Count>0)
			{
				
				ClassMission cur_event_man=_event;
				ClassMission cur_event_car=_event;
				
				
				ClassMSC msc=null;
				
				for (int i=0; i<_next_event.sit_car.man_sit_car.Count; i++)
				{
					msc=_next_event.sit_car.man_sit_car[i];
					
					
					if(msc.other_event)
					cur_event_man=@event[msc.@event];
					else cur_event_man=_event;
					
					if(msc.car_other_event)
					cur_event_car=@event[msc.car_event];
					else cur_event_car=_event;
					
					// A man counts as seated only while doing is sit_vehicle and his vehicle is
					// the listed car.
					if(cur_event_man.objects.man[msc.man].GetComponent<sc_man>().doing=="sit_vehicle" && cur_event_man.objects.man[msc.man].GetComponent<sc_man>().vehicle==cur_event_car.objects.car[msc.car])
					sit_car=true;
					else
					activate_sit=false;
					
				}
				
			}
			
			
			
			if(!_next_event.sit_car.only_one_condition && activate_sit!=false)
			return NextEvent(_type);
			else if(_next_event.sit_car.only_one_condition)
			{
				if(sit_car)
				return NextEvent(_type);
			}
			
			
			
			
			
			// timer
			if(_next_event.timer>0)
			{
				
				
				// temp_timer is stored on the outcome itself, so it carries over between frames;
				// ClearEvent or expiry sets it back to zero.
				_next_event.temp_timer+=Time.deltaTime;
				
				
				if(_next_event.draw_timer)
				{
					
					
					
					if(!script_mission.label_timer.enabled) //вывод времени
					script_mission.label_timer.enabled=true;
					
					
					// The tick plays once per whole second: with timer_sound at 1 it sounds as
					// soon as temp_timer rounds up to 1, that is in the first frame, and then at
					// each following second.
					if(script_mission.sound_timer)
					if(timer_sound==Mathf.Ceil(_next_event.temp_timer))
					{
						AudioSource.PlayClipAtPoint(script_mission.sound_timer,transform.position,1);
						timer_sound++;
					}
					
					// min is the remaining whole seconds rounded up, and min/60 is integer
					// division. Timer 90 with 0.5 seconds gone shows 1 : 30; seconds are not
					// zero-padded, so 65 shows 1 : 5.
					int min=(int)Mathf.Ceil(_next_event.timer-_next_event.temp_timer);
					string _text=Mathf.Ceil(min/60)+" : "+(min-Mathf.Ceil(min/60)*60);
					script_mission.label_timer.text=_text;
					
				}
				
				if(_next_event.temp_timer>=_next_event.timer)
				{
					if(script_mission.label_timer.enabled)
					script_mission.label_timer.enabled=false;
					
					
					// Clearing temp_timer and timer_sound lets this outcome or another timer start
					// over.
					_next_event.temp_timer=0; // clear timer
					
					timer_sound=1;
					return NextEvent(_type);
				}
			}
			
			
			
			
			// drugs event
			if(_next_event.drugs)
			{
				// Drug slots 0 to 2 of sc_missions are each checked. A slot at zero health or
				// below has its point hidden and its icon removed once, and the outcome fires only
				// when all three are at zero or below.
				bool next=true;
				
				//drug 1
				if(script_mission.drugs[0].health<=0 && script_mission.drug_points[0].gameObject.active)
				{
					script_mission.drug_points[0].gameObject.SetActive(false);
					game_sc.DeleteMinimapObject(script_mission.drug_points[0],null);
				}
				
				if(script_mission.drugs[0].health>0)
				next=false;
				
				
				//drug 2
				if(script_mission.drugs[1].health<=0 && script_mission.drug_points[1].gameObject.active)
				{
					script_mission.drug_points[1].gameObject.SetActive(false);
					game_sc.DeleteMinimapObject(script_mission.drug_points[1],null);
				}
				
				if(script_mission.drugs[1].health>0)
				next=false;
				
				
				//drug 3
				if(script_mission.drugs[2].health<=0 && script_mission.drug_points[2].gameObject.active)
				{
					script_mission.drug_points[2].gameObject.SetActive(false);
					game_sc.DeleteMinimapObject(script_mission.drug_points[2],null);
				}
				
				if(script_mission.drugs[2].health>0)
				next=false;
				
				
				
				
				
				
				
				if(next)
				return NextEvent(_type);
				
			}
			
			
			// No group was met on this call.
			return false;
		}
		
	}
	
	public virtual void ClearObjects ()
	{
		misssion_objects.Clear();
	}
	
	/// <summary>
	/// Ends the mission. _complete true means success. Afterwards the Update loop stops, because
	/// current_event is null, until a step is set again.
	/// </summary>
	public virtual void MissionComplate (bool _complete, int _money)
	{
		
		current_event=null;
		num_event=0;
		
		
		
		script_mission.MissionComplate(_complete,_money,false,false);
		ClearObjects();
		
		
		
		
		
		
		
		//RESTART
		script_mission.label_timer.enabled=false;
		// num_event and timer_sound go back to their starting values so that a later start begins
		// from the first step.
		timer=0;
		num_event=0;
		timer_sound=1;
		
		
		
		
		
		
		
		
		
		
		
		//LOAD NEW SCENE
		
		if(LoadNewScene)
		{
			// Only a success with LoadNewScene set writes missionZero and advancedControl as 1 and
			// switches to the Loading scene.
			if(_complete)
			{
				PlayerPrefs.SetInt("missionZero",1);
				PlayerPrefs.SetInt("advancedControl",1);
				Application.LoadLevel("Loading");
			}
		}
		
	}
	
	
	/// <summary>
	/// Resets the runtime state of the mission, its steps and outcomes (running step, objects,
	/// steps, timers, collected flags) so the mission can be run again from the start.
	/// </summary>
	public virtual void ClearEvents ()
	{
		
		current_event=null; num_event=0; timer_sound=1;
		ClearEvent(mission_complete);
		ClearEvent(mission_failed);
		
		ClassMission mis=null;
		for(int i=0; i<@event.Count; i++)
		{
			mis=@event[i];
			// Only the references are dropped; spawned scene objects are not destroyed here.
			mis.objects=new ClassMissionObject();
			ClearEvent(mis.next_event);
			ClearEvent(mis.mission_complete);
			ClearEvent(mis.mission_failed);
		}
		
		
	}
	
	/// <summary>
	/// Resets one outcome: byStep goes back to entry 0 and the timer to zero. Every distance entry
	/// becomes uncollected with its step icon unplaced, so icons are placed again on the next run.
	/// </summary>
	public virtual void ClearEvent (ClassNextEvent _event)
	{
		
		_event.step=0; // set start distance
		_event.temp_timer=0; //set timer
		
		
		
		for(int i=0; i<_event.distance.Count; i++)
		{
			_event.distance[i].collect=false;
			_event.distance[i].step_icon=false;
		}
		
	}
	
	
	
	
	/// <summary>
	/// These Add and Remove pairs grow a list by one default entry or shrink it by its last entry;
	/// removing from an empty list does nothing.
	/// </summary>
	public virtual void AddEvent ()
	{
		ClassMission _event=new ClassMission();
		@event.Add(_event);
	}
	
	public virtual void RemoveEvent ()
	{
		if(@event.Count>0)
		@event.RemoveAt(@event.Count-1);
	}
	
	public virtual void AddCar (ClassCreate _create)
	{
		ClassCarCreate _car=new ClassCarCreate();
		_create.create_car.Add(_car);
	}
	
	public virtual void RemoveCar (ClassCreate _create)
	{
		if(_create.create_car.Count>0)
		_create.create_car.RemoveAt(_create.create_car.Count-1);
	}
	
	
	public virtual void AddMan (ClassCreate _create)
	{
		ClassManCreate _man=new ClassManCreate();
		_create.create_man.Add(_man);
	}
	
	public virtual void RemoveMan (ClassCreate _create)
	{
		if(_create.create_man.Count>0)
		_create.create_man.RemoveAt(_create.create_man.Count-1);
	}
	
	public virtual void AddObject (ClassCreate _create)
	{
		ClassObjectCreate _object=new ClassObjectCreate();
		_create.create_object.Add(_object);
	}
	
	public virtual void RemoveObject (ClassCreate _create)
	{
		if(_create.create_object.Count>0)
		_create.create_object.RemoveAt(_create.create_object.Count-1);
	}
	
	
	public virtual void AddEditCar (ClassEdit _edit)
	{
		ClassCarEdit _car=new ClassCarEdit();
		_edit.car.Add(_car);
	}
	public virtual void RemoveEditCar (ClassEdit _edit)
	{
		if(_edit.car.Count>0)
		_edit.car.RemoveAt(_edit.car.Count-1);
	}
	
	public virtual void AddEditMan (ClassEdit _edit)
	{
		ClassManEdit _man=new ClassManEdit();
		_edit.man.Add(_man);
	}
	public virtual void RemoveEditMan (ClassEdit _edit)
	{
		if(_edit.man.Count>0)
		_edit.man.RemoveAt(_edit.man.Count-1);
	}
	
	public virtual void AddEditObject (ClassEdit _edit)
	{
		ClassObjectEdit _object=new ClassObjectEdit();
		_edit.@object.Add(_object);
	}
	public virtual void RemoveEditObject (ClassEdit _edit)
	{
		if(_edit.@object.Count>0)
		_edit.@object.RemoveAt(_edit.@object.Count-1);
	}
	
	/// <summary>
	/// The death, sit and distance helpers take the list itself rather than its owner, so they work
	/// on step and mission-wide outcomes alike.
	/// </summary>
	public virtual void AddDeathObject (List<ClassEventDeath> _death)
	{
		ClassEventDeath _ce=new ClassEventDeath();
		_death.Add(_ce);
	}
	public virtual void RemoveDeathObject (List<ClassEventDeath> _death)
	{
		if(_death.Count>0)
		_death.RemoveAt(_death.Count-1);
	}
	
	
	public virtual void AddSitCar (List<ClassMSC> _sit_car)
	{
		ClassMSC _msc=new ClassMSC();
		_sit_car.Add(_msc);
	}
	public virtual void RemoveSitCar (List<ClassMSC> _sit_car)
	{
		if(_sit_car.Count>0)
		_sit_car.RemoveAt(_sit_car.Count-1);
	}
	
	
	
	public virtual void AddDistance (List<ClassMisDistance> _distance)
	{
		ClassMisDistance _ce=new ClassMisDistance();
		_distance.Add(_ce);
	}
	public virtual void RemoveDistance (List<ClassMisDistance> _distance)
	{
		if(_distance.Count>0)
		_distance.RemoveAt(_distance.Count-1);
	}

}
