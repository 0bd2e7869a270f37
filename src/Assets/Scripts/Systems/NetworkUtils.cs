/*
 * Reports true unless Unity says the internet is not reachable at all.
 */
using UnityEngine;

public class NetworkUtils
{
    public static bool IsConnectionReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
