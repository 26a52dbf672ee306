/*
 * Checks the rules a step uses to decide when it completes, fails or passes on. These are deaths
 * of its men or cars, distances to points, cars and objects in plain, collect and byStep modes,
 * sitting in a car, a drawn countdown, three drug targets and the M key. Most tests change the
 * first step's complete group, start the mission, move the player or set a health to 0, and then
 * read the purse: 1000 means the mission completed, 0 that it did not. Made(0) is the step's car,
 * with men and then objects after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules of a step's conditions and edits.</summary>
public class MissionRuleTests : SceneTest
{
    /// <summary>
    /// Each read adds a new Box under the prefabs root, so every use gives a separate prefab
    /// object.
    /// </summary>
    Transform Box => CityScene.Add<Transform>("Box", s.prefabs, Vector3.zero);

    void AddMen(int count)
    {
        // Man i stands at (i,10), so the men stand in a row one unit apart.
        for (int i = 0; i < count; i++)
            Step.create.create_man.Add(new ClassManCreate { man = s.man, point = Point(i, 10) });
    }

    [Theory, InlineData(true), InlineData(false)]
    public void DeathsOfAllMenOrOfOneCompleteAndACarDeathFails(bool onlyOne)
    {
        AddMen(2);
        // Clearing the distance list leaves the deaths as the only complete condition.
        Complete.distance.Clear();
        Complete.only_one_man_condition = onlyOne;
        Complete.man_death.Add(new ClassEventDeath { @object = 0 });
        Complete.man_death.Add(new ClassEventDeath { @object = 1 });
        Step.mission_failed.activate = true;
        Step.mission_failed.car_death.Add(new ClassEventDeath { @object = 0 });
        StartMission();
        // Made(1) is man 0. With only_one_man_condition his death alone pays 1000; without it,
        // nothing is paid while man 1 lives.
        Made(1).GetComponent<sc_man>().health = 0;
        Engine.Frame();
        Assert.Equal(onlyOne ? 1000 : 0, s.purse.money);
        if (onlyOne) return;
        // The car death listed under mission_failed then fails the mission: money stays 0 and the
        // fail sound is the only sound played.
        Made(0).GetComponent<sc_vehicle>().health = 0;
        Engine.Frame();
        Assert.Equal((0, s.missions.sound_mf), (s.purse.money, Engine.played.Single()));
    }

    [Fact]
    public void GreaterDistanceFailsWhenThePlayerGoesFarFromTheCar()
    {
        Step.mission_failed.activate = true;
        // Greater reverses the test: the step fails once the player is farther than 30 units from
        // the step's car. The walk to z = -5 plays nothing, and the walk to z = -25 crosses the
        // limit.
        Step.mission_failed.distance.Add(new ClassMisDistance { greater = true, to = MisDistance.car, distance = 30 });
        StartMission();
        s.Walk(new Vector3(0, 0, -5));
        Assert.Empty(Engine.played);
        s.Walk(new Vector3(0, 0, -25));
        Assert.Equal(s.missions.sound_mf, Engine.played.Single());
    }

    [Theory, InlineData(true), InlineData(false)]
    public void OneDistanceIsEnoughOnlyWhenSoSet(bool onlyOne)
    {
        Complete.only_one_condition_distance = onlyOne;
        // The step's existing distance is met at the finish. This second one needs the player
        // within 5 units of (0,-100), which the walk never meets, so only the onlyOne case pays.
        Complete.distance.Add(new ClassMisDistance { to = MisDistance.point, point_to = Point(0, -100), distance = 5 });
        StartMission();
        s.Walk(s.finish.position);
        Assert.Equal(onlyOne ? 1000 : 0, s.purse.money);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void PlayerInACarNeitherMeetsNorCollectsADistanceMeantForHimOnFoot(bool onlyOne)
    {
        Complete.type_distance = MisDistanceType.collect;
        Complete.only_one_condition_distance = onlyOne;
        // Player_not_car is set on the existing finish distance. Driving onto the finish for 5
        // frames, then getting out back at the origin, must neither meet it nor, in collect mode,
        // take it. Only walking there on foot pays.
        Complete.distance[0].player_not_car = true;
        StartMission();
        s.player.SitVehicle(Made(0), Made(0).GetComponent<sc_vehicle>().place[0], false);
        Made(0).position = s.finish.position;
        Engine.Frames(5);
        Made(0).position = Vector3.zero;
        s.player.GoOutVehicle();
        Engine.Frame();
        Assert.Equal(0, s.purse.money);
        s.Walk(s.finish.position);
        Assert.Equal(1000, s.purse.money);
    }

    [Theory, InlineData("man"), InlineData("car"), InlineData("distance"), InlineData("sit")]
    public void AnEntryOfTheRunningStepAfterOneOfAnotherStepLooksInTheRunningStep(string group)
    {
        AddMen(1);
        // Step 0 passes on to the next step. That step creates its own car and man, so both steps
        // have a man 0 and a car 0.
        Step.next_event.activate = Step.next_event.next_event = true;
        ClassMission next = NewStep();
        next.create.create_car.Add(new ClassCarCreate { car = s.car, point = Point(-10, 20) });
        next.create.create_man.Add(new ClassManCreate { man = s.man, point = Point(-5, 10) });
        ClassNextEvent done = next.mission_complete;
        done.activate = true;
        Transform goal = Point(0, -40);
        // In each group the next step's complete condition gets two entries: the first flagged to
        // read the other step, the second unflagged. The loop below meets the rule first with step
        // 0's man or car and then with the next step's, and money must stay 0 until both are met.
        if (group == "man") { done.man_death.Add(new ClassEventDeath { other_event = true }); done.man_death.Add(new ClassEventDeath()); }
        if (group == "car") { done.car_death.Add(new ClassEventDeath { other_event = true }); done.car_death.Add(new ClassEventDeath()); }
        if (group == "distance")
            foreach (bool other in new[] { true, false })
                done.distance.Add(new ClassMisDistance { other_event_from = other, from = MisDistance.car, to = MisDistance.point, point_to = goal, distance = 5 });
        // Sit_car is given an object in every case, so its list exists but stays empty for the
        // groups other than sit.
        done.sit_car = new ClassSitCar();
        if (group == "sit")
            foreach (bool other in new[] { true, false })
                done.sit_car.man_sit_car.Add(new ClassMSC { other_event = other, car_other_event = other });
        s.mission.@event.Add(next);
        StartMission();
        foreach (ClassMission step in new[] { Step, next })
        {
            Assert.Equal(0, s.purse.money);
            Transform man = step.objects.man[0], car = step.objects.car[0];
            if (group == "man") man.GetComponent<sc_man>().health = 0;
            if (group == "car") car.GetComponent<sc_vehicle>().health = 0;
            // The distance entries measure from the car, so the car itself is moved onto the goal.
            if (group == "distance") car.position = goal.position;
            if (group == "sit") man.GetComponent<sc_man>().SitVehicle(car, car.GetComponent<sc_vehicle>().place[0], false);
            Engine.Frames(2);
        }
        Assert.Equal(1000, s.purse.money);
    }

    [Fact]
    public void CollectTakesEachObjectOnceAndCompletesWhenAllAreTaken()
    {
        // Collecting destroys the taken box, removes its mark and plays the pick clip. The loop
        // places three boxes at z = 10, 20 and 30, each a target within 2 units.
        Complete.distance.Clear();
        Complete.type_distance = MisDistanceType.collect;
        Complete.collect_destroy_object = Complete.collect_delete_minimap = true;
        Complete.collect_audio = new AudioClip { name = "pick" };
        for (int i = 0; i < 3; i++)
        {
            Step.create.create_object.Add(new ClassObjectCreate { @object = Box, point = Point(0, 10 * i + 10), minimap_icon = MisMiniMapIcon.item });
            Complete.distance.Add(new ClassMisDistance { to = MisDistance.@object, to_index = i, distance = 2 });
        }
        StartMission();
        Transform first = Made(1);
        // Made(1) is the first box. After three frames it is inactive, two item marks (icon 5)
        // remain and one sound has played. Reaching the second box still pays nothing; the third
        // completes.
        s.Walk(first.position);
        Engine.Frames(3);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal((2, 1), (s.game.minimap.Count(m => m.icon == 5), Engine.played.Count));
        s.Walk(new Vector3(0, 0, 20));
        Assert.Equal(0, s.purse.money);
        s.Walk(new Vector3(0, 0, 30));
        Assert.Equal(1000, s.purse.money);
    }

    [Fact]
    public void ByStepMarksOneWaypointAtATimeAndHandsThemToTheRacers()
    {
        // The points are named so that the mark string shows which one is marked: A is at (0,30),
        // B at (20,30) and C at (20,60).
        Transform a = Point(0, 30, "A"), b = Point(20, 30, "B"), c = Point(20, 60, "C");
        Step.create.create_car[0].racer = true;
        Complete.distance.Clear();
        Complete.type_distance = MisDistanceType.byStep;
        Complete.step_minimap_icon = MisMiniMapIcon.target;
        // Add_to_cars hands the waypoints, in order, to the racer's points.
        Complete.add_to_cars = true;
        foreach (Transform p in new[] { a, b, c })
            Complete.distance.Add(new ClassMisDistance { to = MisDistance.point, point_to = p, distance = 3 });
        StartMission();
        Assert.Equal(new[] { a, b, c }, Made(0).GetComponent<sc_racer>().points);
        // Yaw 90 matches the heading from A toward B, which lies along +x.
        Assert.Equal(90, a.eulerAngles.y, 3);
        // Lists every mark except icon 2 as name plus icon. Only one waypoint is marked at a time:
        // A and B carry icon 1 and the last, C, carries 6, and money comes only after C.
        string Marks() => string.Join(" ", s.game.minimap.Where(m => m.icon != 2).Select(m => m.target.name + m.icon));
        Assert.Equal("A1", Marks());
        s.Walk(a.position);
        Assert.Equal("B1", Marks());
        s.Walk(b.position);
        Assert.Equal(("C6", 0), (Marks(), s.purse.money));
        s.Walk(c.position);
        Assert.Equal(1000, s.purse.money);
    }

    [Fact]
    public void PlayerSittingInTheStepsCarGoesToTheNextStep()
    {
        Step.next_event.activate = true;
        // The player sitting in the step's car, here in place 1, is the next-event condition. The
        // next step's complete group has no condition and ends the mission, so 1000 is paid within
        // two frames of sitting.
        Step.next_event.sit_car = new ClassSitCar { player_activate = true };
        ClassMission next = NewStep();
        next.mission_complete.activate = next.mission_complete.next_event = true;
        s.mission.@event.Add(next);
        StartMission();
        Engine.Frames(5);
        Assert.Equal(0, s.purse.money);
        s.player.SitVehicle(Made(0), Made(0).GetComponent<sc_vehicle>().place[1], false);
        Engine.Frames(2);
        Assert.Equal(1000, s.purse.money);
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsTicksEachSecondAndFailsAtTheEnd()
    {
        // A drawn 90 second fail timer. After 718 frames the label reads 1 : 16, that is 76
        // seconds left as minutes and seconds, and 15 tick sounds have played. After 3802 more
        // frames the label is disabled and the mission has failed.
        Step.mission_failed.activate = Step.mission_failed.draw_timer = true;
        Step.mission_failed.timer = 90;
        StartMission();
        Engine.Frames(718);
        Assert.True(s.missions.label_timer.enabled);
        Assert.Equal("1 : 16", s.missions.label_timer.text);
        Assert.Equal(15, Engine.played.Count(p => p == s.missions.sound_timer));
        Engine.Frames(3802);
        Assert.False(s.missions.label_timer.enabled);
        Assert.Equal("Mission failed!", s.missions.label_1.text);
    }

    [Fact]
    public void DrugsCompleteWhenAllThreeTargetsAreDestroyed()
    {
        Complete.distance.Clear();
        // The drugs flag completes the step once all three sc_object_death targets are destroyed.
        // Each create_object entry has no prefab, only a drug point and the enemy icon, which
        // shows as 4.
        Complete.drugs = true;
        s.missions.drugs = new sc_object_death[3];
        s.missions.drug_points = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            s.missions.drugs[i] = CityScene.Add<sc_object_death>("drug", null, Vector3.zero);
            s.missions.drug_points[i] = Point(i, 50);
            Step.create.create_object.Add(new ClassObjectCreate { point = s.missions.drug_points[i], minimap_icon = MisMiniMapIcon.enemy });
        }
        StartMission();
        Assert.Equal(3, s.game.minimap.Count(m => m.icon == 4));
        // Damage 1000 destroys the first target: its point is hidden, two enemy marks remain and
        // nothing is paid. Destroying the other two in one frame completes the step.
        s.missions.drugs[0].SendMessage("Damage", 1000);
        Engine.Frame();
        Assert.False(s.missions.drug_points[0].gameObject.activeSelf);
        Assert.Equal((2, 0), (s.game.minimap.Count(m => m.icon == 4), s.purse.money));
        s.missions.drugs[1].SendMessage("Damage", 1000);
        s.missions.drugs[2].SendMessage("Damage", 1000);
        Engine.Frame();
        Assert.Equal(1000, s.purse.money);
    }

    [Fact]
    public void KeyMEndsTheWholeMissionAndEnteringAgainStartsAtStepZero()
    {
        // Step 0 would pass to the next step after timer 3. M ends the mission first: 200 frames
        // later no spawned objects remain, and neither money nor progress has changed.
        Step.next_event.activate = true;
        Step.next_event.timer = 3;
        ClassMission next = NewStep();
        next.create.create_object.Add(new ClassObjectCreate { @object = Box, point = Point(0, 30) });
        next.mission_complete.activate = next.mission_complete.next_event = true;
        s.mission.@event.Add(next);
        StartMission();
        Engine.KeyUp(KeyCode.M);
        Engine.Frames(200);
        Assert.Empty(s.missions.objects);
        Assert.Equal((0, 0), (s.purse.money, PlayerPrefs.GetInt("mission2")));
        // Entering the zone again starts at step 0, whose car becomes its only spawned car.
        s.Touch(s.zone);
        Engine.Frame();
        Assert.Equal(Made(0), Step.objects.car.Single());
    }

    [Fact]
    public void TwoCompleteGroupsMetInOneFramePayOnce()
    {
        AddMen(1);
        // Man 0's death and the finish distance are both met in the one frame. Payment, saved
        // progress and the complete sound must still happen just once.
        Complete.man_death.Add(new ClassEventDeath { @object = 0 });
        StartMission();
        Made(1).GetComponent<sc_man>().health = 0;
        s.player.transform.position = s.finish.position;
        Engine.Frame();
        Assert.Equal((1000, 1), (s.purse.money, PlayerPrefs.GetInt("mission2")));
        Assert.Equal(s.missions.sound_mc, Engine.played.Single());
    }
}
