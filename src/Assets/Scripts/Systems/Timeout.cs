/*
 * A deadline in real seconds since startup; Time.timeScale does not slow it.
 */
using UnityEngine;

public class Timeout
{
    private readonly float endTime;

    public Timeout(float seconds)
    {
        endTime = Time.realtimeSinceStartup + seconds;
    }

    public bool HasReached
    {
        get { return Time.realtimeSinceStartup >= endTime; }
    }
}
