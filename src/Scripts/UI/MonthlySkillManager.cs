using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

// Skill points of the monthly event (the bingo/rune board). A new month starts with none.
public class MonthlySkillManager : MonoSingleton<MonthlySkillManager>, ISaveGameDataHandler
{
    public class MonthlySkill
    {
        public MonthlySkillSettings.SkillType SkillType;
        public int Level;
    }

    public class MonthlyMultiLevelSkill : MonthlySkill
    {
        public List<Stat> SkillStats = new List<Stat>();

        public List<int> GetLevelStatAmounts()
        {
            List<int> amounts = new List<int>();
            foreach (Stat stat in SkillStats)
            {
                amounts.Add(stat.amount * Level);
            }
            return amounts;
        }
    }

    public MonthlySkillSettings settings = new MonthlySkillSettings();

    MonthlySkillManagerSaveData saveData = new MonthlySkillManagerSaveData();

    List<Stat> activatedStats = new List<Stat>();

    public int SkillPoints
    {
        get { return saveData.Points; }
    }

    public int MonthlyCollectedSkillPoints
    {
        get { return saveData.Points + saveData.Activated; }
    }

    public int ActivatedSkillCount
    {
        get { return saveData.Activated; }
    }

    public int UnopenedChestCount
    {
        get { return saveData.Chest - saveData.ChestOpened; }
    }

    // The month's board: the saved seed shuffles the settings' rune skills; the first ones fill the board, in the order
    // they are activated
    public MonthlySkillChosenData ChosenSkills
    {
        get
        {
            Random random = new Random(saveData.Seed.Value);
            int[] ids = Enumerable.Range(0, settings.runeSkills.Length).OrderBy(id => random.Next()).Take(settings.boardSize * settings.boardSize).ToArray();
            return new MonthlySkillChosenData { Id = saveData.EventId, BingoSkillIdList = ids };
        }
    }

    // The board's lines, a row and a column in turn, as the places of their runes
    public List<int[]> Lines
    {
        get
        {
            int size = settings.boardSize;
            List<int[]> lines = new List<int[]>();
            for (int i = 0; i < size; i++)
            {
                lines.Add(Enumerable.Range(0, size).Select(j => i * size + j).ToArray());
                lines.Add(Enumerable.Range(0, size).Select(j => j * size + i).ToArray());
            }
            return lines;
        }
    }

    // How often each Memory factor has been triggered (x1 before any).
    public List<int> MemoryTriggersCount
    {
        get
        {
            List<int> counts = new List<int>();
            for (int i = 0; i < settings.memoryFactorCount; i++)
            {
                counts.Add(saveData.Memory != null && i < saveData.Memory.Length ? Math.Max(saveData.Memory[i], 1) : 1);
            }
            return counts;
        }
    }

    protected override void init()
    {
        if (isInit)
        {
            return;
        }
        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("MonthlySkill", this);
    }

    void Start()
    {
        MonoSingleton<EventsManager>.Instance.OnEventLoaded += EventUpdatedHandler;
        MonoSingleton<EventsManager>.Instance.OnEventUpdated += EventUpdatedHandler;
        CheckNewMonth();
    }

    // A new month's event starts the board over and takes last month's King Mount; the HUD's Ancient Scarab (Jade)
    // button is out while a monthly event runs
    void EventUpdatedHandler()
    {
        CheckNewMonth();
        MonoSingleton<KingMountManager>.Instance.UpdateStat();
        EventsManager events = MonoSingleton<EventsManager>.Instance;
        if (events.CheckIsEventActive("MONTHLY_GENE", true) || events.CheckIsEventActive("MONTHLY", true))
        {
            MonoSingleton<UIManager>.Instance.ShowJadeButton();
        }
        else
        {
            MonoSingleton<UIManager>.Instance.HideJadeButton();
        }
    }

    void CheckNewMonth()
    {
        string eventId = MonoSingleton<EventsManager>.Instance.GetEventByEventCode("MONTHLY").GetEventId(TimeManager.Instance.ServerUtcTime);
        if (saveData.EventId != eventId)
        {
            saveData = new MonthlySkillManagerSaveData { EventId = eventId, PreviousMemory = saveData.Memory, Memory = new int[settings.memoryFactorCount] };
        }
        if (saveData.Seed == null)
        {
            saveData.Seed = new Random().Next();
        }
        UpdateStats();
    }

    public void RemoveStats()
    {
        foreach (Stat stat in activatedStats)
        {
            MonoSingleton<GlobalStatSystem>.Instance.RemoveStat(stat);
        }
        activatedStats.Clear();
    }

    // The activated skills' stats count until the month's event changes
    public void UpdateStats()
    {
        RemoveStats();
        activatedStats = ChosenSkills.BingoSkillIdList.Take(saveData.Activated).Select(id => settings.runeSkills[id]).ToList();
        // The Memory skill's stats, at its level, from the first activation
        if (saveData.Activated > 0)
        {
            MonthlyMultiLevelSkill memory = GetMemorySkill();
            activatedStats.AddRange(memory.SkillStats.Select((stat, i) => new Stat(stat.type, memory.GetLevelStatAmounts()[i])));
        }
        foreach (Stat stat in activatedStats)
        {
            MonoSingleton<GlobalStatSystem>.Instance.AddStat(stat);
        }
    }

    public bool IsLineComplete(int[] line)
    {
        return line.All(place => place < saveData.Activated);
    }

    // A point activates the board's next skill; each line that it completes earns a chest. Without a point, or with
    // every skill active, it is refused (null)
    public List<int[]> ActivateSkill()
    {
        if (saveData.Points <= 0 || saveData.Activated >= settings.boardSize * settings.boardSize)
        {
            return null;
        }
        saveData.Points--;
        saveData.Activated++;
        List<int[]> completed = Lines.FindAll(line => IsLineComplete(line) && line.Contains(saveData.Activated - 1));
        saveData.Chest += completed.Count;
        UpdateStats();
        return completed;
    }

    public RewardItemData OpenChest()
    {
        saveData.ChestOpened++;
        MonoSingleton<RewardManager>.Instance.GiveReward(settings.chestReward);
        return settings.chestReward;
    }

    // Monthly points given by a server gift: the HUD button shows them, and the King Mount's stat tells it whether the
    // mount can now be awakened
    public void AddPoints(int amount)
    {
        saveData.Points += amount;
        MonoSingleton<UIManager>.Instance.ancientScarabButton.UpdateAlertText();
        MonoSingleton<KingMountManager>.Instance.UpdateStat();
    }

    public MonthlyMultiLevelSkill GetMemorySkill()
    {
        MonthlyMultiLevelSkill skill = new MonthlyMultiLevelSkill { SkillType = MonthlySkillSettings.SkillType.Memory, Level = Math.Max(saveData.Activated, 1) };
        for (int i = 0; i < settings.memoryStatTypes.Length; i++)
        {
            skill.SkillStats.Add(new Stat { type = settings.memoryStatTypes[i], amount = settings.memoryStatAmounts[i] });
        }
        return skill;
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        saveData = JsonConvert.DeserializeObject<MonthlySkillManagerSaveData>(dataString) ?? saveData;
        CheckNewMonth();
    }
}
