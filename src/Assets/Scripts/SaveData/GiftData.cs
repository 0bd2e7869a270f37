/*
 * Gift records: a typed amount, server gift lists with id, date and message, and user gift lists
 * with a message type.
 */
using System;
using System.Collections.Generic;
public class GiftData
{
    public enum GiftType
    {
        Pearl = 1,
        Gem = 2,
        GenePoint = 3,
        GarnetGemFullSet = 4,
        Chest = 5,
        EventChest = 6,
        MonthlyEventPoint = 7,

        /// <summary>
        /// Members are numbered explicitly and none uses 8 to 20, so each number stays fixed when
        /// members are added.
        /// </summary>
        EvmevanPack = 21,
        PearlsValuePack = 22,
        GarnetGemsPack = 23,
        VipPack = 24,
        AmethystGemSet = 25,
        EmeraldGemSet = 26,
        GarnetGemSet = 27,
        EventChestPack = 28
    }

    public GiftType type;
    public int amount;
}

public class ServerGiftData
{
    public String id;
    public List<GiftData> giftDataList;
    public DateTime giftDate;
    public String message;
}

public class UserGiftData
{
    public List<GiftData> giftDataList;
    public int messageType;
}
