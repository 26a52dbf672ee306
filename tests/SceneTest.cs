using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the example's scene in the stand-in engine; it fails when a script threw.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly CityScene s;

    protected SceneTest()
    {
        Engine.Reset();
        s = CityScene.Build();
        Step.edit = new ClassEdit();
        Step.next_event = new ClassNextEvent();
        Step.mission_failed = new ClassNextEvent();
    }

    public void Dispose() => Assert.Empty(Engine.errors);

    protected ClassMission Step => s.mission.@event[0];

    protected static ClassMission NewStep() => new ClassMission
    {
        create = new ClassCreate(), edit = new ClassEdit(), next_event = new ClassNextEvent(),
        mission_complete = new ClassNextEvent(), mission_failed = new ClassNextEvent()
    };

    protected static Transform Point(float x, float z, string name = "point") =>
        CityScene.Add<Transform>(name, null, new Vector3(x, 0, z));

    protected ClassNextEvent Complete => Step.mission_complete;

    protected Transform Made(int i) => s.missions.objects[i];

    /// <summary>Runs frames until the missions show (1 s); the player steps into Mission_0's zone and out.</summary>
    protected void StartMission()
    {
        Engine.Frames(55);
        s.Touch(s.zone);
        Engine.Frame();
        s.Touch(s.zone, "OnTriggerExit");
    }

    protected Transform Spawn(Transform prefab, float x, float z) =>
        (Transform)Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
}
