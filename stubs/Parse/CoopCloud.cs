// Stands in for the game server's coop cloud functions (enterCoopBattle, sendCoopContribution), answered from the
// "CoopContribution" objects the stand-in holds: the players who fought before become the helpers of the next fight.
// A thank credits the helper's object with the thanking player's contribution EXP ("allyExp"); a player's entry
// answers the total credited on the player's own objects. The helper data a player's entry sends (their custom crab,
// null without one) is kept on the player ("coopHelper"), goes with their next contribution ("helper") and comes back
// with them as a helper
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Parse
{
    internal static class CoopCloud
    {
        private const string CLASS_NAME = "CoopContribution";
        private const string MIN_VERSION = "1.0";
        private const int HELPER_COUNT = 4;

        internal static void Register()
        {
            ParseCloud.Define("enterCoopBattle", EnterCoopBattle);
            ParseCloud.Define("sendCoopContribution", SendCoopContribution);
        }

        private static object EnterCoopBattle(IDictionary<string, object> parameters)
        {
            if (new Version(Convert.ToString(parameters["version"])) < new Version(MIN_VERSION))
            {
                return JsonSerializer.Serialize(new { result = "VERSION_MISMATCH" });
            }
            ParseUser user = ParseStore.CurrentUser;
            user["coopHelper"] = ParseStore.Decode(JsonNode.Parse(Convert.ToString(parameters["helper"])));
            ParseStore.Save(user);
            string userId = user.ObjectId;
            var helpers = ParseStore.Entries(CLASS_NAME)
                .Where(e => !Equals(Value(e, "user"), userId))
                .OrderByDescending(e => Convert.ToInt64(Value(e, "time")))
                .GroupBy(e => Value(e, "user"))
                .Select(g => g.First())
                .Take(HELPER_COUNT)
                .Select(e => new { PlayerName = Value(e, "playerName"), PlayerLevel = Convert.ToInt32(Value(e, "playerLevel")), ThankToken = e.Id, Helper = Value(e, "helper") })
                .ToList();
            long allyExp = Total(userId, "allyExp");
            return JsonSerializer.Serialize(new { result = "SUCCESS", helpers, allyExp });
        }

        private static object SendCoopContribution(IDictionary<string, object> parameters)
        {
            string userId = ParseStore.CurrentUser.ObjectId;
            if (parameters.TryGetValue("thankTokens", out object tokens) && tokens is IEnumerable<object> list)
            {
                foreach (string token in list.Select(Convert.ToString))
                {
                    ParseObject thanked = ParseObject.CreateWithoutData(CLASS_NAME, token);
                    if (ParseStore.Fetch(thanked) && !Equals(thanked["user"], userId))
                    {
                        thanked["thanks"] = Convert.ToInt64(thanked["thanks"]) + 1;
                        thanked.TryGetValue("allyExp", out long allyExp);
                        thanked["allyExp"] = allyExp + Convert.ToInt64(parameters["contribution"]);
                        ParseStore.Save(thanked);
                    }
                }
            }
            ParseObject contribution = new ParseObject(CLASS_NAME);
            contribution["user"] = userId;
            contribution["playerName"] = Convert.ToString(parameters["playerName"]);
            contribution["playerLevel"] = Convert.ToInt64(parameters["playerLevel"]);
            contribution["difficulty"] = Convert.ToInt64(parameters["difficulty"]);
            contribution["contribution"] = Convert.ToInt64(parameters["contribution"]);
            ParseStore.CurrentUser.TryGetValue("coopHelper", out object helper);
            contribution["helper"] = helper;
            contribution["thanks"] = 0L;
            contribution["time"] = DateTime.UtcNow.Ticks;
            ParseStore.Save(contribution);
            long thanks = Total(userId, "thanks");
            return JsonSerializer.Serialize(new { result = "SUCCESS", thanks });
        }

        // The sum of a count over the player's own objects
        private static long Total(string userId, string key)
        {
            return ParseStore.Entries(CLASS_NAME).Where(e => Equals(Value(e, "user"), userId)).Sum(e => Convert.ToInt64(Value(e, key)));
        }

        private static object Value(ParseStore.Entry entry, string key)
        {
            object value;
            return entry.TryGet(key, out value) ? value : null;
        }
    }
}
