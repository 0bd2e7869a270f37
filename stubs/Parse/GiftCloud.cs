// Stands in for the game server's gift cloud function (getGifts): it hands the current player the "Gifts" objects the
// stand-in holds for them ("user": their id; "giftDataList": [{"type", "amount"}], "giftDate", "message"), each once:
// a gift handed out is marked "taken"
using System.Collections.Generic;
using System.Text.Json;

namespace Parse
{
    internal static class GiftCloud
    {
        internal static void Register()
        {
            ParseCloud.Define("getGifts", GetGifts);
        }

        private static object GetGifts(IDictionary<string, object> parameters)
        {
            List<object> gifts = new List<object>();
            foreach (ParseObject gift in ParseObject.GetQuery("Gifts").WhereEqualTo("user", ParseStore.CurrentUser.ObjectId).WhereEqualTo("taken", null).FindAsync().Result)
            {
                gift["taken"] = true;
                ParseStore.Save(gift);
                gifts.Add(new { id = gift.ObjectId, giftDataList = gift["giftDataList"], giftDate = gift["giftDate"], message = gift["message"] });
            }
            return JsonSerializer.Serialize(gifts);
        }
    }
}
