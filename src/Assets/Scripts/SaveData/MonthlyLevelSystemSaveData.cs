using UnityEngine;

/// <summary>
/// Serialized event-scoped level progress with a separate newLevel value.
/// </summary>
public class MonthlyLevelSystemSaveData
{
    public string EventId;
    public int Level;
    public int Exp;
    public int newLevel;
}
