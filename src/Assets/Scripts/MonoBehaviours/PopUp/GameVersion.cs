/// <summary>
/// Keeps the game's version string and numeric code as inspector fields, returned exactly as set.
/// </summary>
public class GameVersion : MonoSingleton<GameVersion>
{
    public string versionString = "3.3.0";
    public int versionCode = 330;

    public int GetVersionCode()
    {
        return versionCode;
    }

    public string GetVersionString()
    {
        return versionString;
    }
}
