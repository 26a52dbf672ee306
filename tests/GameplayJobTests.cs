/*
 * Drives one gameplay script at a time through a small city scene from the SceneTest base. Each
 * test adds a script with CityScene.Add or Spawn, sets its fields, steps frames with Engine.Frame
 * or Engine.Frames, and checks what the stub engine recorded. Input goes in through
 * Engine.TypeText and Engine.Click. Drawn text, played clips, loaded levels and gizmos are read
 * back from Engine. Several tests count frames exactly, so their asserts pin how many frames a
 * script waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Promo codes, garage, pickups, triggers, boats, police points, race flag, traffic.</summary>
public class GameplayJobTests : SceneTest
{
    [Fact]
    public void PromoCodePaysOnceThenSaysUsedOrIncorrect()
    {
        var promo = CityScene.Add<PromoCode>("Promo", null, Vector3.zero);
        (promo.player_sc, promo.InpManager) = (s.purse, s.input.transform);
        (promo.password1, promo.password2, promo.password3, promo.password4, promo.Award2) = ("ONE", "TWO", "THREE", "FOUR", 500);
        Engine.Frame();
        // Each entry types the code, clicks the button drawn as "Enter" and runs one frame, then
        // reads the promo label.
        string Enter(string code)
        {
            Engine.TypeText(code);
            Engine.Click("Enter");
            Engine.Frame();
            return s.input.label_promo.text;
        }
        Assert.Equal("Promo Correct!", Enter("TWO"));
        Assert.Equal("Promo already used!", Enter("TWO"));
        Assert.Equal("Promo Incorrect!", Enter("SIX"));
        // The purse ends at exactly one Award2, so the repeated code and the wrong code both paid
        // nothing.
        Assert.Equal(500, s.purse.money);
    }

    [Fact]
    public void GarageGivesTheSavedCarCyclesAtBothEndsAndRefillsThePadWhenDrivenOff()
    {
        // Shop cars hang under the prefabs parent with unique names, so GameObject.Find can tell
        // which one the garage is showing.
        Transform Shop(string name)
        {
            Transform c = Spawn(s.car, 0, 0);
            (c.name, c.parent) = (name, s.prefabs);
            return c;
        }
        var info = CityScene.Add<sc_info>("Info", null, Vector3.zero);
        // Slot 0 is null, so the saved values 1 to 3 below pick Red, Blue and Green.
        info.car_shop = new[] { null, Shop("Red"), Shop("Blue"), Shop("Green") };
        var garage = CityScene.Add<sc_spawn_car>("Garage", null, new Vector3(0, 0, -20));
        (garage.info_sc, garage.game_sc, garage.cars_max) = (info, s.game, 3);
        garage.text.Add(new ClassLanguage { language = new[] { "Pick a car" } });
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("car_" + i, i + 1);
        // The player's current car must be destroyed once the garage opens.
        Transform old = Spawn(s.car, 30, 0);
        s.player.my_vehicle = old;
        s.game.vehicle.Add(old);
        s.Walk(garage.transform.position);
        s.Touch(garage.transform);
        Engine.Frame();
        Assert.True(GameObject.Find("Red") && s.input.player_garage.gameObject.activeSelf && !old);
        // Each press gets three frames, and exactly one of the three shop cars may exist
        // afterwards, so a switch must remove the car shown before.
        bool Press(string button, string car)
        {
            Engine.Click(button);
            Engine.Frames(3);
            return GameObject.Find(car) && new[] { "Red", "Blue", "Green" }.Count(n => GameObject.Find(n)) == 1;
        }
        // Previous from Red wraps to Green, and Next from Green wraps back to Red, which checks
        // both ends of the list.
        Assert.True(Press("Previous", "Green"));
        Assert.True(Press("Next", "Red"));
        Assert.True(Press("Next", "Blue"));

        garage.SendMessage("AddHelp", 0);
        Engine.Frame();
        Assert.Contains("Pick a car", Engine.Drawn);
        // The help text is drawn one frame after AddHelp and is gone 260 frames later.
        Engine.Frames(260);
        Assert.DoesNotContain("Pick a car", Engine.Drawn);

        Transform blue = GameObject.Find("Blue").transform;
        s.player.SitVehicle(blue, blue.GetComponent<sc_vehicle>().place[0], false);
        Engine.Frame();
        Assert.False(s.input.player_garage.gameObject.activeSelf);
        (blue.name, blue.position) = ("Driven", new Vector3(0, 0, -40));
        Engine.Frame();
        Assert.Equal(garage.transform.position, GameObject.Find("Blue").transform.position);
    }

    [Fact]
    public void MoneyIsPaidWithinOneUnitAndLeftMoneyGoesAfter20Seconds()
    {
        var near = CityScene.Add<sc_money>("Money", null, new Vector3(0, 0, 0.5f));
        var far = CityScene.Add<sc_money>("Money", null, new Vector3(0, 0, 50));
        Engine.Frame();
        // The coin 0.5 units away pays during the first frame, with an amount between 100 and 132.
        Assert.InRange(s.purse.money, 100, 132);
        // After 999 frames the far coin still exists, and 5 frames later it is gone, which pins
        // the lifetime to a narrow window.
        Engine.Frames(998);
        Assert.True(far && !near);
        Engine.Frames(5);
        Assert.False(far);
    }

    [Fact]
    public void ObjectDiesOnceWhenItsHealthRunsOut()
    {
        var barrel = CityScene.Add<sc_object_death>("Barrel", null, Vector3.zero);
        // Health is 100, so hits of 60 leave 40 and then -20. The second hit is therefore the one
        // that swaps the whole object for the wreck.
        barrel.health = 100;
        barrel.@object = CityScene.Add<Transform>("whole", barrel.transform, Vector3.zero);
        barrel.object_death = CityScene.Add<Transform>("wreck", barrel.transform, Vector3.zero);
        barrel.object_death.gameObject.SetActive(false);
        barrel.sound_death = new AudioClip();
        barrel.SendMessage("Damage", 60);
        Assert.True(barrel.@object.gameObject.activeSelf);
        barrel.SendMessage("Damage", 60);
        Assert.True(!barrel.@object.gameObject.activeSelf && barrel.object_death.gameObject.activeSelf);
        barrel.object_death.gameObject.SetActive(false);
        // A third hit must neither play a second clip nor show the wreck again.
        barrel.SendMessage("Damage", 60);
        Assert.Single(Engine.played);
        Assert.False(barrel.object_death.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerDrivingIntoTheRestartTriggerLoadsTheLevelOnce()
    {
        var trigger = CityScene.Add<RestartTriggerScriptJS>("Restart", null, Vector3.zero);
        Transform car = Spawn(s.car, 0, 0);
        s.player.SitVehicle(car, car.GetComponent<sc_vehicle>().place[0], false);
        s.Touch(trigger.transform);
        // After the first touch and 140 frames, no level has loaded yet. After a second touch and
        // 20 frames, "Loading" is recorded exactly once.
        Engine.Frames(140);
        Assert.Empty(Engine.levels);
        s.Touch(trigger.transform);
        Engine.Frames(20);
        Assert.Equal(new[] { "Loading" }, Engine.levels);
    }

    [Fact]
    public void ObjectIsHiddenWhileThePlayerOnFootIsInside()
    {
        var lamp = new GameObject("Lamp");
        var zone = CityScene.Add<TriggerOffObject>("Zone", null, Vector3.zero);
        zone.OffObject = lamp;
        // A car's collider entering the zone leaves the lamp on. Only the player on foot hides it.
        zone.SendMessage("OnTriggerEnter", Spawn(s.car, 0, 0).GetComponent<Collider>());
        Assert.True(lamp.activeSelf);
        s.Touch(zone.transform);
        Assert.False(lamp.activeSelf);
        s.Touch(zone.transform, "OnTriggerExit");
        Assert.True(lamp.activeSelf);
    }

    /// <summary>
    /// Two nodes at (20,0,60) and (40,0,60) name each other as the next point, so a boat bounces
    /// between them. The boat starts at (0,0,z) aimed at A.
    /// </summary>
    BoatBot Boat(float z, out Transform a, out Transform b)
    {
        a = CityScene.Add<TrafficSystemNode>("A", null, new Vector3(20, 0, 60)).transform;
        b = CityScene.Add<TrafficSystemNode>("B", null, new Vector3(40, 0, 60)).transform;
        a.GetComponent<TrafficSystemNode>().nextBoatPoints.Add(b);
        b.GetComponent<TrafficSystemNode>().nextBoatPoints.Add(a);
        var boat = CityScene.Add<BoatBot>("Boat", null, new Vector3(0, 0, z));
        boat.gameObject.AddComponent<sc_vehicle>();
        boat.target = a;
        return boat;
    }

    [Fact]
    public void BoatSailsToItsWaypointTakesTheNextAndStopsForAnotherBoat()
    {
        BoatBot boat = Boat(0, out Transform a, out Transform b);
        // The loop stops as soon as the target changes, and the switch must happen within 10 units
        // of A.
        for (int i = 0; i < 1000 && boat.target == a; i++) Engine.Frame();
        Assert.Equal(b, boat.target);
        Assert.True(Vector3.Distance(a.position, boat.transform.position) < 10);
        // After a collider tagged "Boat" enters its trigger, the boat must hold still over 10
        // frames (Vector3 == allows 1e-5).
        var other = new GameObject("Other") { tag = "Boat" };
        boat.SendMessage("OnTriggerEnter", other.AddComponent<Collider>());
        Engine.Frame();
        Vector3 at = boat.transform.position;
        Engine.Frames(10);
        Assert.Equal(at, boat.transform.position);
    }

    [Fact]
    public void BoatTakesTheNextWaypointWhenItHasPassedOne()
    {
        // At (0,0,70) the boat is about 22.4 units from A, well past z 60. One frame still
        // switches it to B, so passing the point counts, not only closeness.
        BoatBot boat = Boat(70, out Transform a, out Transform b);
        Engine.Frame();
        Assert.Equal(b, boat.target);
    }

    [Fact]
    public void PolicePointsRegisterWithTheirIndexAndNeighboursAndDrawGizmos()
    {
        // The points sit at x 0, 50 and 100 and register in creation order.
        sc_police_point P(float x) => CityScene.Add<sc_police_point>("police", null, new Vector3(x, 0, 0));
        sc_police_point p0 = P(0), p1 = P(50), p2 = P(100);
        p0.near_point = new[] { p1.transform };
        p1.near_point = new[] { p0.transform, p2.transform };
        Engine.Frames(15);
        sc_patches patches = s.game.GetComponent<sc_patches>();
        Assert.Equal(new[] { p0.point, p1.point, p2.point }, patches.point_car);
        Assert.Equal(patches.point_car, patches.point_police);
        Assert.Equal((1, new Vector3(50, 0, 0)), (p1.point.index, p1.point._position));
        // Neighbours become indexes: p0 gives [1], p1 gives [0,2], and p2, which has none set,
        // gives an empty array.
        Assert.Equal(new[] { new[] { 1 }, new[] { 0, 2 }, new int[0] }, patches.point_car.Select(p => p.near_point.ToArray()));
        Engine.DrawGizmos(true);
        // One sphere per point, and one line per neighbour link (1 + 2 + 0).
        Assert.Equal((3, 3), (Engine.gizmos.Count(g => g.StartsWith("sphere")), Engine.gizmos.Count(g => g.StartsWith("line"))));
    }

    [Fact]
    public void RaceIsOnWhileTheCheckPointIsAtTheOnPointReadEvery11thFrame()
    {
        Engine.Frame();
        Assert.Equal("OnPoint", s.race_flag.OnPoint.name);
        s.race_flag.CheckPoint.position = s.race_flag.OnPoint.position;
        // The frame above was the first. The flag stays false through frame 10 and turns true on
        // frame 11.
        Engine.Frames(9);
        Assert.False(s.race_flag.race_now);
        Engine.Frame();
        Assert.True(s.race_flag.race_now);
        s.race_flag.CheckPoint.position = s.race_flag.OffPoint.position;
        // Moving the check point to the off point clears the flag within the next 11 frames.
        Engine.Frames(11);
        Assert.False(s.race_flag.race_now);
    }

    [Fact]
    public void TrafficBeyond90GoesWithItsPassengersAllGoesInARaceAndCarsInViewAreChecked()
    {
        Transform Car(float z)
        {
            Transform c = Spawn(s.car, 0, z);
            s.spawner.vehicle.Add(c);
            c.gameObject.AddComponent<RCCCarControllerV2>();
            return c;
        }
        // Cars at z 50, 100 and -20: only the one at 100 lies beyond 90.
        Transform near = Car(50), far = Car(100), behind = Car(-20);
        Transform rider = Spawn(s.man, 0, 100);
        // The rider sits in the far car's second place, so it must be removed along with the car.
        rider.GetComponent<sc_man>().SitVehicle(far, far.GetComponent<sc_vehicle>().place[1], false);
        Engine.Frames(2);
        Assert.True(near && behind && !far && !rider);
        // The car ahead is counted as seen, and the one behind stays at 0.
        Assert.True(near.GetComponent<RCCCarControllerV2>().seenByPlayer > 0);
        Assert.Equal(0, behind.GetComponent<RCCCarControllerV2>().seenByPlayer);
        // Once the race flag turns on, every remaining traffic car must be gone within 12 frames.
        s.race_flag.CheckPoint.position = s.race_flag.OnPoint.position;
        Engine.Frames(12);
        Assert.False(near || behind);
    }
}
