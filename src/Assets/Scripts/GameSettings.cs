/*
 * Returns "ios" when running as an iPhone player and "android" on any other platform.
 */
using UnityEngine;

public class GameSettings : MonoSingleton<GameSettings>
{
    public string Platform
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android"; }
    }
}
