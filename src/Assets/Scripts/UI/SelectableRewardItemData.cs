using System;

// A reward where the player picks one of several items.
[Serializable]
public class SelectableRewardItemData
{
    /// <summary>
    /// This is a public field so that Unity serializes it with the reward.
    /// </summary>
    public RewardItemData[] choices;
}
