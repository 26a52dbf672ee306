/*
 * Runs whole missions through the scene. It covers which mission is offered at start, how a step
 * spawns and edits its cars, men and objects, and what completing, failing or restarting does to
 * money, saved progress, sounds, labels and buttons. It also covers how the editor's add and
 * remove helpers and ClearEvents change a step. Progress is saved in PlayerPrefs under mission2.
 * Made(i) indexes the spawned objects in the order car, men, objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The missions, as the example's scene runs them.</summary>
public class MissionJobTests : SceneTest
{
    [Theory, InlineData(false), InlineData(true)]
    public void OnlyTheSavedOrInspectorMissionIsShownAndDrivingInStartsIt(bool test)
    {
        // A copy of Mission_0, renamed Mission_1 and moved under the missions root, becomes the
        // second mission. Either the inspector's test flag with mission_num 1 or saved progress of
        // 1 must select it.
        Transform m1 = Spawn(s.mission.transform, 0, 0);
        m1.name = "Mission_1";
        m1.parent = s.missions.transform;
        if (test) { s.missions.test = true; s.missions.mission_num = 1; }
        else PlayerPrefs.SetInt("mission2", 1);
        // Nothing is marked after 45 frames. After 10 more, the first mission is hidden and only
        // Mission_1's collider carries a minimap mark.
        Engine.Frames(45);
        Assert.Empty(s.game.minimap);
        Engine.Frames(10);
        Assert.False(s.mission.gameObject.activeSelf);
        Transform zone = m1.Find("collider");
        Assert.Equal(zone, s.game.minimap.Single().target);

        Transform car = Spawn(s.car, 0, 0);
        s.player.SitVehicle(car, car.GetComponent<sc_vehicle>().place[0], false);
        // The car's collider enters the zone while the player drives that car, which starts the
        // mission. The step's car is then placed at car_point, and the only mark left has icon 2.
        zone.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Engine.Frame();
        Assert.Equal(s.car_point.position, Made(0).position);
        Assert.Equal(new[] { 2 }, s.game.minimap.Select(m => m.icon));
    }

    [Fact]
    public void StepSpawnsCarsMenAndObjectsThenEditsThem()
    {
        Transform box = CityScene.Add<Transform>("Box", s.prefabs, Vector3.zero);
        // Both flags are set on the step's existing car entry. The asserts expect a health bar and
        // an sc_racer whose script_mission is this mission.
        Step.create.create_car[0].health_bar = Step.create.create_car[0].racer = true;
        Step.create.create_man.Add(new ClassManCreate { man = s.man, point = Point(5, 20), weapon = MisWeapon.weapon_3, health = 50 });
        Step.create.create_object.Add(new ClassObjectCreate { @object = box, point = Point(0, 30), minimap_icon = MisMiniMapIcon.item });
        // Damage 300 is asserted as health 700. The set_position of (30,30) is asserted on the
        // man, who is seated as the car's driver by the sit_car edit.
        Step.edit.car.Add(new ClassCarEdit { damage = 300, engine_start = true, set_position = Point(30, 30) });
        Step.edit.man.Add(new ClassManEdit { team = 2, sit_car = new ClassManSitCar { sit_car = true, engine_start = true } });
        // These player edits are checked only through wanted_score reaching 400.
        Step.edit.player = new ClassPlayerEdit { police = true, add_star = 3 };
        StartMission();
        Engine.Frames(10);

        sc_vehicle car = Made(0).GetComponent<sc_vehicle>();
        sc_man man = Made(1).GetComponent<sc_man>();
        Assert.True(car.health_bar && !car.dellete && car.engine && car.GetComponent<RCCAICarController>().engineRunning);
        Assert.Equal((700, new Vector3(30, 0, 30)), (car.health, man.transform.position));
        Assert.Same(s.mission, car.GetComponent<sc_racer>().script_mission);
        Assert.Equal(man.transform, car.driver);
        // Health 50 comes from the create entry and team 2 from the edit. Seating him leaves his
        // bot disabled while he keeps a band component.
        Assert.Equal((50, 2, 11), (man.health, man.team, man.GetComponent<sc_weapon>().weapon_select));
        Assert.NotNull(man.GetComponent<sc_band>());
        Assert.False(man.GetComponent<sc_bot>().enabled);
        Assert.Contains(s.game.minimap, m => m.target == Made(2) && m.icon == 5);
        Assert.Equal(400, s.player.wanted_score);
    }

    [Fact]
    public void ReachingTheFinishPaysSavesAndShowsTheResultThenLoadsTheLevel()
    {
        // LoadNewScene makes completion load the Loading level, which Engine.levels records.
        s.mission.LoadNewScene = true;
        StartMission();
        // Walking to the finish completes the only step. It pays 1000, saves mission2 as 1, plays
        // the complete sound once and draws a green label. The label is hidden 250 frames later.
        s.Walk(s.finish.position);
        Engine.Frame();
        Assert.Equal((1000, 1), (s.purse.money, PlayerPrefs.GetInt("mission2")));
        Assert.Equal(new[] { s.missions.sound_mc }, Engine.played);
        Assert.Equal(new[] { "Loading" }, Engine.levels);
        Assert.Equal(("Mission complete!", Color.green), (s.missions.label_1.text, s.missions.label_1.gui_style.normal.textColor));
        Assert.Contains("Mission complete!", Engine.Drawn);
        Engine.Frames(250);
        Assert.False(s.missions.label_1.gameObject.activeSelf);
    }

    [Fact]
    public void RestartFailsTheMissionAndMovesItsCarAwayAndHelpShowsTheStepText()
    {
        // The help label shows the second of the two text entries. It hides after 255 frames and
        // comes back two frames after Help is clicked.
        Step.draw_text = true;
        Step.text = new[] { "Go", "Reach the finish" };
        Engine.Frames(55);
        // The restart button stays hidden until a mission is running.
        Assert.False(s.missions.button_restart.gameObject.activeSelf);
        StartMission();
        Engine.Frame();
        Assert.True(s.missions.button_restart.gameObject.activeSelf && s.missions.button_restrt_text.gameObject.activeSelf);
        Assert.Equal("Reach the finish", s.missions.label_0.text);
        Engine.Frames(255);
        Assert.False(s.missions.label_0.gameObject.activeSelf);
        Engine.Click("Help");
        Engine.Frames(2);
        Assert.True(s.missions.label_0.gameObject.activeSelf);

        Transform car = Made(0);
        // Restart counts as a failure. The step's car is moved to (10000,10000,1), the result
        // label and restart button are hidden, the minimap marks only the zone again, and mission2
        // stays 0.
        Engine.Click("Restart");
        Engine.Frames(3);
        Assert.Equal(new Vector3(10000, 10000, 1), car.position);
        Assert.False(s.missions.label_1.gameObject.activeSelf || s.missions.button_restart.gameObject.activeSelf);
        Assert.Equal(s.zone, s.game.minimap.Single().target);
        Assert.Equal(0, PlayerPrefs.GetInt("mission2"));
    }

    [Fact]
    public void KeyMFailsAndKeyNCompletesWith5000()
    {
        // With a second mission present, M fails the running mission with a red label and the fail
        // sound. After the zone is entered again, N completes it, paying 5000, saving 1 and
        // leaving the step with no cars.
        Transform m1 = Spawn(s.mission.transform, 0, 0);
        m1.name = "Mission_1";
        m1.parent = s.missions.transform;
        StartMission();
        Engine.KeyUp(KeyCode.M);
        Engine.Frames(2);
        Assert.Equal(("Mission failed!", Color.red), (s.missions.label_1.text, s.missions.label_1.gui_style.normal.textColor));
        Assert.Equal(new[] { s.missions.sound_mf }, Engine.played);
        s.Touch(s.zone);
        Engine.Frame();
        Engine.KeyUp(KeyCode.N);
        Engine.Frame();
        Assert.Equal((5000, 1), (s.purse.money, PlayerPrefs.GetInt("mission2")));
        Assert.Empty(Step.objects.car);
    }

    [Fact]
    public void EditingAddsAndRemovesTheLastEntryAndClearEventsResetsTheRun()
    {
        Engine.Frame();
        sc_mission m = s.mission;
        // Each Add helper appends one entry. The event list and the car list, which already held
        // the step's car, grow to 2, while the men, car edits, deaths and seat lists go from 0 to
        // 1.
        m.AddEvent();
        m.AddCar(Step.create); m.AddMan(Step.create); m.AddObject(Step.create);
        m.AddEditCar(Step.edit); m.AddEditMan(Step.edit); m.AddEditObject(Step.edit);
        m.AddDeathObject(Complete.man_death); m.AddSitCar(Complete.sit_car.man_sit_car); m.AddDistance(Complete.distance);
        Assert.Equal((2, 2, 1, 1, 1, 1), (m.@event.Count, Step.create.create_car.Count, Step.create.create_man.Count, Step.edit.car.Count, Complete.man_death.Count, Complete.sit_car.man_sit_car.Count));
        // Each Remove helper drops the last entry. The second RemoveMan runs on an empty list and
        // must log no error, since Dispose fails the test on any. RemoveCar leaves the original
        // car entry.
        m.RemoveEvent(); m.RemoveCar(Step.create); m.RemoveMan(Step.create); m.RemoveMan(Step.create);
        m.RemoveEditCar(Step.edit); m.RemoveDeathObject(Complete.man_death); m.RemoveDistance(Complete.distance);
        m.RemoveSitCar(Complete.sit_car.man_sit_car);
        Assert.Equal((1, s.car), (m.@event.Count, Step.create.create_car.Single().car));
        Assert.Empty(Step.create.create_man);
        Assert.Single(Complete.distance);

        StartMission();
        // Fakes progress in the complete group. ClearEvents must reset step and temp_timer to 0,
        // set both distance flags to false and drop the step's spawned cars.
        Complete.step = 2; Complete.temp_timer = 3; Complete.distance[0].collect = Complete.distance[0].step_icon = true;
        m.ClearEvents();
        Assert.Equal((0, 0f, false, false), (Complete.step, Complete.temp_timer, Complete.distance[0].collect, Complete.distance[0].step_icon));
        Assert.Empty(Step.objects.car);
    }
}
