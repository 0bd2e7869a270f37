/// <summary>
/// Saves and restores one component's state as a single string, with the saved version passed back
/// on load.
/// </summary>
public interface ISaveGameDataHandler
{
    string GetSaveGameData();

    void LoadSaveGameData(int versionNumber, string dataString);
}
