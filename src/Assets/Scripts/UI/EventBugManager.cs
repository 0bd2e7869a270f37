using System;

// The event's premium bug (the event butterfly) crossing the screen: the HUD tucks its right-side icons
// away while it flies.
public class EventBugManager : MonoSingleton<EventBugManager>
{
    int premiumSpawnCount;

    public event Action OnPremiumSpawnBegin;

    public event Action OnPremiumSpawnEnded;

    public void BeginPremiumSpawn()
    {
        premiumSpawnCount++;
        if (premiumSpawnCount == 1 && OnPremiumSpawnBegin != null)
        {
            OnPremiumSpawnBegin();
        }
    }

    public void EndPremiumSpawn()
    {
        if (premiumSpawnCount == 0)
        {
            return;
        }
        premiumSpawnCount--;
        if (premiumSpawnCount == 0 && OnPremiumSpawnEnded != null)
        {
            OnPremiumSpawnEnded();
        }
    }
}
