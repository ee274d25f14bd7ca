/*
 * Calls Common.FireCountTimeFlare every 30 seconds; the static counter is shared by all instances,
 * and calls stop after eight in total (counter 0 through 7).
 */
using UnityEngine;

public class DebugCampaignTimer : MonoBehaviour
{
    public readonly float timeOut = 30f;
    public float seconds = 0;
    public static byte counter = 0;

    // Update is called once per frame
    void Update()
    {
        Tick();
        CalcSpawnForce();

    }
    void CalcSpawnForce()
    {
        if (seconds >= timeOut && counter <= 7)
        {
            Common.FireCountTimeFlare();
            seconds = 0;
            counter++;
        }
    }
    void Tick()
    {
        seconds += Time.deltaTime;
    }
}
