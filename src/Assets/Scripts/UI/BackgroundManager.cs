using UnityEngine;

// The scenery behind the fight: holds the boss obstacle
public class BackgroundManager : MonoSingleton<BackgroundManager>
{
    public Obstacle Obstacle;

    protected override void init()
    {
        if (isInit)
            return;

        base.init();
        Obstacle.gameObject.SetActive(false);
    }
}
