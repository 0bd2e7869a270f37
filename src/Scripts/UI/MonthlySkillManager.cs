using System;
using System.Collections.Generic;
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

    public int SkillPoints
    {
        get { return saveData.Points; }
    }

    public int MonthlyCollectedSkillPoints
    {
        get { return saveData.Points + saveData.Activated; }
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
        CheckNewMonth();
    }

    void CheckNewMonth()
    {
        string eventId = MonoSingleton<EventsManager>.Instance.GetEventByEventCode("MONTHLY").GetEventId(TimeManager.Instance.ServerUtcTime);
        if (saveData.EventId != eventId)
        {
            saveData = new MonthlySkillManagerSaveData { EventId = eventId, PreviousMemory = saveData.Memory, Memory = new int[settings.memoryFactorCount] };
        }
    }

    // Monthly points given by a server gift
    public void AddPoints(int amount)
    {
        saveData.Points += amount;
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
