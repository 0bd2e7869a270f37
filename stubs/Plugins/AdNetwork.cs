// Stands in for the video ad network SDK that AdManager talks to: every video ad plays and finishes as watched
using System;

public static class AdNetwork
{
    public static bool IsVideoReady(string placementId)
    {
        return true;
    }

    public static void ShowVideo(string placementId, Action<bool> finishedCallback)
    {
        Console.WriteLine("video ad: " + placementId + " watched");
        finishedCallback(true);
    }

    public static void ShowMoreGames()
    {
        Console.WriteLine("more games page shown");
    }
}
