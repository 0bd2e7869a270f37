/*
 * Two saved DateTime values, for the offer fairy and the event fairy.
 */
using System;
public class FairyManagerSaveData
{
    public DateTime OfferFairy;
    public DateTime EventFairy;
}
