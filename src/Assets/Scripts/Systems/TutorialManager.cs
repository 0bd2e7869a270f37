/*
 * Keeps the tutorial flags in one TutorialManagerSaveData object and round-trips it as JSON
 * through SaveGameSystem. Flags hands out that same object, so changes to it go into the next
 * save.
 */
using Newtonsoft.Json;

// The one-shot tutorial flags (saved under "Tutorial")
public class TutorialManager : MonoSingleton<TutorialManager>, ISaveGameDataHandler
{
    private TutorialManagerSaveData flags = new TutorialManagerSaveData();

    public bool IsTutorialRunning { get; private set; }

    public bool HasGiftedMassiveGold
    {
        get { return flags.GiftedGold; }
        set { flags.GiftedGold = value; }
    }

    public TutorialManagerSaveData Flags
    {
        get { return flags; }
    }

    protected override void init()
    {
        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("Tutorial", this);
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(flags);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        // A JSON null yields fresh defaults. Loading replaces the object, so references taken from
        // Flags before the load go stale.
        flags = JsonConvert.DeserializeObject<TutorialManagerSaveData>(dataString) ?? new TutorialManagerSaveData();
    }
}
