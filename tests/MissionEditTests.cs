/*
 * Checks how a step's edit lists change what the mission has spawned: men sent to a target or
 * bound to the player, a man seated in a car or racing it, a car dispatched with its siren, and
 * objects, the finish and the player moved, hidden or marked. Each test fills the first step,
 * starts it and asserts after a counted number of frames. Made(0) is the step's own car, so the
 * men added here start at Made(1).
 */
using UnityEngine;
using Xunit;

/// <summary>The rules of a step's set-up: edits of men, cars, objects, the point and the player.</summary>
public class MissionEditTests : SceneTest
{
    /// <summary>
    /// Callers pass the edit's man index plus one, because slot 0 of the spawned list holds the
    /// step's car.
    /// </summary>
    sc_man Man(int i) => Made(i).GetComponent<sc_man>();

    /// <summary>
    /// The list's count before adding becomes x, so the first man stands at (0,10) and the second
    /// at (1,10).
    /// </summary>
    void AddMan() => Step.create.create_man.Add(new ClassManCreate { man = s.man, point = Point(Step.create.create_man.Count, 10) });

    [Fact]
    public void MenRunToTheirTargetOrFollowThePlayerAsHisEnemy()
    {
        AddMan(); AddMan();
        Transform target = Point(0, 40);
        // Edit man 0 is Made(1). After 300 frames he must have a point, be running and stand
        // within 1 unit of the target at (0,40).
        Step.edit.man.Add(new ClassManEdit { man = 0, go_to_target = true, run = true, target_point = target });
        Step.edit.man.Add(new ClassManEdit { man = 1, player_boss = true, player_is_enemy = true });
        StartMission();
        Engine.Frames(300);
        Assert.True(Made(1).GetComponent<sc_bot>().have_point && Man(1).runing);
        Assert.True(Vector3.Distance(target.position, Made(1).position) < 1);
        // The second man takes the player as both band boss and enemy. He is expected to settle
        // 2.9 to 3.1 units from the player rather than reach him.
        Assert.Equal((s.player.transform, s.player.transform), (Made(2).GetComponent<sc_band>().boss, Man(2).enemy));
        Assert.InRange(Vector3.Distance(s.player.transform.position, Made(2).position), 2.9f, 3.1f);
    }

    [Fact]
    public void ManWalksToTheCarTakesTheWheelAndRacesItToItsPoints()
    {
        AddMan();
        // The racer flag gives the step's car the sc_racer whose points list gets the finish once
        // the mission has started.
        Step.create.create_car[0].racer = true;
        // With no man index set, this edit goes to man 0. He must sit as driver with the engine on
        // within 400 frames. After 600 more frames the race flag is off and the car is within 6
        // units of the finish.
        Step.edit.man.Add(new ClassManEdit { go_to_car = new ClassManSitCar { sit_car = true, racer = true, engine_start = true } });
        StartMission();
        Transform finish = Point(10, 80);
        Made(0).GetComponent<sc_racer>().points.Add(finish);
        Engine.Frames(400);
        sc_vehicle car = Made(0).GetComponent<sc_vehicle>();
        Assert.Equal((Made(1), Made(0), true), (car.driver, Man(1).vehicle, car.engine));
        Engine.Frames(600);
        Assert.False(Made(0).GetComponent<sc_vehicle_bot>().race);
        Assert.True(Vector3.Distance(finish.position, Made(0).position) < 6);
    }

    [Fact]
    public void ManSeatedInTheCarEndsTheStepAndTheNextStepGetsHimOut()
    {
        AddMan();
        // Seats man 0 in place 1 at set-up. That meets the next-event sit-car condition, so the
        // step ends, and the next step's get_out_car edit, flagged other_event, acts on him.
        Step.edit.man.Add(new ClassManEdit { sit_car = new ClassManSitCar { sit_car = true, place = 1 } });
        Step.next_event.activate = true;
        Step.next_event.sit_car = new ClassSitCar();
        Step.next_event.sit_car.man_sit_car.Add(new ClassMSC());
        ClassMission next = NewStep();
        next.edit.man.Add(new ClassManEdit { other_event = true, get_out_car = true });
        s.mission.@event.Add(next);
        StartMission();
        Engine.Frames(2);
        // Two frames later he has an empty doing string, no vehicle and no parent, and place 1 is
        // free.
        Assert.Equal(("", null, null, null), (Man(1).doing, Man(1).vehicle, Made(1).parent, Made(0).GetComponent<sc_vehicle>().place[1].man));
    }

    [Fact]
    public void CarSentToTargetGetsItsSirenSpeedAndANodeOfTheSpawnRing()
    {
        Transform node = CityScene.Add<TrafficSystemNode>("node", null, new Vector3(0, 0, 100)).transform;
        // The siren starts inactive, so the later assert shows that the go_to_target edit switched
        // it on.
        Transform sirena = CityScene.Add<Transform>("sirena", s.car, Vector3.zero);
        sirena.gameObject.SetActive(false);
        s.car.GetComponent<sc_vehicle>().sirena = sirena;
        Step.edit.car.Add(new ClassCarEdit { go_to_target = true });
        // The mission is started by hand here, without the trigger exit that StartMission sends.
        // The checks come one frame after the touch.
        Engine.Frames(55);
        s.Touch(s.zone);
        Engine.Frame();
        Assert.Equal(node, Made(0).GetComponent<RCCAICarController>().target);
        Assert.True(Made(0).GetComponent<sc_vehicle>().sirena.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0, 20), Made(0).GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void ObjectPointAndPlayerEditsMoveHideAndMarkThem()
    {
        Transform box = CityScene.Add<Transform>("Box", s.prefabs, Vector3.zero), to = Point(5, 5), spot = Point(3, 3);
        // Spot is turned to yaw 90, so the asserts can show that both the player and the camera
        // copy its rotation.
        spot.eulerAngles = new Vector3(0, 90, 0);
        Step.create.create_object.Add(new ClassObjectCreate { @object = box, point = Point(0, 30) });
        Step.create.create_object.Add(new ClassObjectCreate { @object = box, point = Point(0, 30) });
        Step.edit.@object.Add(new ClassObjectEdit { set_position = to, minimap_icon = MisMiniMapIcon.item });
        // Edit 1 destroys the second box. The assert sees this as Made(2) being inactive, not as
        // its removal from the list.
        Step.edit.@object.Add(new ClassObjectEdit { @object = 1, destroy = true });
        Step.edit.point = new ClassPointEdit { point = s.finish, set_position = Point(0, 70), minimap_icon = MisMiniMapIcon.finish };
        Step.edit.player = new ClassPlayerEdit { set_position = spot, team = 3 };
        StartMission();
        Assert.Equal(to.position, Made(1).position);
        Assert.False(Made(2).gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0, 70), s.finish.position);
        // The item icon is stored in the minimap as 5 and the finish icon as 6.
        Assert.Contains(s.game.minimap, m => m.target == Made(1) && m.icon == 5);
        Assert.Contains(s.game.minimap, m => m.target == s.finish && m.icon == 6);
        Assert.Equal((spot.position, 3), (s.player.transform.position, s.player.team));
        Assert.Equal(90, s.player.transform.eulerAngles.y, 3);
        Assert.Equal(90, s.missions._camera.eulerAngles.y, 3);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void PlayersParkedCarNearTheSpawnIsRemovedUnlessHeSitsInIt(bool sitting)
    {
        // The parked car at (12,20) is registered as the player's vehicle and in the game's
        // vehicle list. If he is not sitting in it, starting the mission destroys it: Unity's bool
        // conversion of a destroyed Object gives false, and the list loses it.
        Transform parked = Spawn(s.car, 12, 20);
        s.player.my_vehicle = parked;
        s.game.vehicle.Add(parked);
        if (sitting) s.player.SitVehicle(parked, parked.GetComponent<sc_vehicle>().place[0], false);
        StartMission();
        Assert.Equal(sitting, (bool)parked);
        Assert.Equal(sitting ? 1 : 0, s.game.vehicle.Count);
    }
}
