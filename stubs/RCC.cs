// Stand-in for the RCC car controller asset (its AI driver and its car controller), which is not
// on these machines: the members the game's scripts call, holding the states they set.
using System.Collections;
using UnityEngine;

public class RCCAICarController : MonoBehaviour
{
    public Transform target;
    public bool engineRunning;
    public bool racing;

    void EngineStarting() => engineRunning = true;

    void StartRace() => racing = true;
}

public class RCCCarControllerV2 : MonoBehaviour
{
    /// <summary>How many times the player was seen looking at this car.</summary>
    public int seenByPlayer;

    public IEnumerator CheckVision(GameObject spawner, Transform player)
    {
        seenByPlayer++;
        yield break;
    }
}
