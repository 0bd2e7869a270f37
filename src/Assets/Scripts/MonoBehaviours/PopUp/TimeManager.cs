using System;

// Server time: the device clock stands for the server's once a connection is there
public class TimeManager : MonoSingleton<TimeManager>
{
    private TimeSpan serverTimeOffset;

    public bool IsServerTimeSync { get; private set; }

    public DateTime ServerUtcTime
    {
        get { return DateTime.UtcNow + serverTimeOffset; }
    }

    protected override void init()
    {
        base.init();
        SyncServerTime();
    }

    public void SyncServerTime()
    {
        if (NetworkUtils.IsConnectionReachable())
        {
            serverTimeOffset = TimeSpan.Zero;
            IsServerTimeSync = true;
        }
    }
}
