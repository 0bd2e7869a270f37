// Stands in for the game's Parse server (its cloud code and data): the cloud functions the game calls, answered from the objects in the ParseStore; its clock is the system clock, as TimeManager's
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace Parse
{
    internal static class GameServer
    {
        private const int Success = 1, VersionMismatch = 402;
        private const int MinVersionCode = 1;
        private const int MaxPlayersPerRoom = 30;
        private const double PlayerHours = 24;

        internal static void Register()
        {
            ParseCloud.Define("getTournamentTime2", p => Seal(TournamentTime()));
            ParseCloud.Define("joinTournamentEnc2", p => Seal(JoinTournament(Open(p))));
            ParseCloud.Define("updateTournamentRoomPlayerEnc", p => UpdateTournamentRoomPlayer(Open(p)));
        }

        // A tournament a UTC day: joining is open all that day, and the room ends a day after joining closes
        private static Dictionary<string, object> TournamentTime()
        {
            DateTime now = DateTime.UtcNow;
            DateTime day = now.Date;
            return new Dictionary<string, object>
            {
                { "statusCode", Success },
                { "tournamentJoinStartTimeInSeconds", (day - now).TotalSeconds },
                { "tournamentJoinEndTimeInSeconds", (day.AddDays(1) - now).TotalSeconds }
            };
        }

        private static Dictionary<string, object> JoinTournament(Dictionary<string, object> p)
        {
            if (p.TryGetValue("gameVersionCode", out object version) && ToLong(version) is long code && code < MinVersionCode)
            {
                return new Dictionary<string, object> { { "statusCode", VersionMismatch } };
            }
            DateTime now = DateTime.UtcNow;
            string platform = Convert.ToString(p.GetValueOrDefault("platform"));
            List<ParseObject> rooms = ParseObject.GetQuery("TournamentRooms")
                .WhereEqualTo("tournamentDate", now.Date)
                .WhereEqualTo("platform", platform)
                .FindAsync().Result.ToList();
            ParseObject room = null;
            foreach (ParseObject r in rooms)
            {
                ParseQuery<ParseObject> players = ParseObject.GetQuery("TournamentRoomPlayers").WhereEqualTo("tournamentRoom", r);
                if (players.WhereEqualTo("user", ParseUser.CurrentUser).FirstOrDefaultAsync().Result != null)
                {
                    return Joined(r);
                }
                if (room == null && players.FindAsync().Result.Count() < MaxPlayersPerRoom)
                {
                    room = r;
                }
            }
            int progress = Int(p, "startingProgress");
            if (room == null)
            {
                room = new ParseObject("TournamentRooms");
                room["tournamentDate"] = now.Date;
                room["tournamentEndTime"] = now.Date.AddDays(1).AddHours(PlayerHours);
                room["platform"] = platform;
                ParseStore.Save(room);
            }
            bool cheated = p.GetValueOrDefault("cheatAttempts") is System.Collections.IEnumerable attempts && !(attempts is string) && attempts.Cast<object>().Any();
            AddPlayer(room, ParseUser.CurrentUser, Convert.ToString(p.GetValueOrDefault("playerName")), progress,
                Int(p, "prestigeLevel"), Int(p, "trophies"), cheated, now);
            return Joined(room);
        }

        private static Dictionary<string, object> Joined(ParseObject room)
        {
            return new Dictionary<string, object> { { "statusCode", Success }, { "tournamentRoomId", room.ObjectId } };
        }

        // A player who reported cheat attempts joins as a ghost: only they see themselves in the ranking
        private static void AddPlayer(ParseObject room, ParseUser user, string name, int progress, int prestigeLevel, int trophies, bool isGhost, DateTime joinTime)
        {
            ParseObject player = new ParseObject("TournamentRoomPlayers");
            player["tournamentRoom"] = room;
            player["user"] = user;
            player["playerName"] = name;
            player["progress"] = progress;
            player["prestigeLevel"] = prestigeLevel;
            player["trophies"] = trophies;
            player["isGhost"] = isGhost;
            player["joinRoomTime"] = joinTime;
            ParseStore.Save(player);
        }

        private static bool UpdateTournamentRoomPlayer(Dictionary<string, object> p)
        {
            ParseObject player = ParseObject.GetQuery("TournamentRoomPlayers").GetAsync(Convert.ToString(p.GetValueOrDefault("tournamentRoomPlayerId"))).Result;
            if (!player.TryGetValue("user", out ParseObject user) || !user.HasSameId(ParseUser.CurrentUser))
            {
                throw new ParseException(ParseException.ErrorCode.ScriptFailed, "not your tournament player");
            }
            ParseObject room = player.Get<ParseObject>("tournamentRoom");
            ParseStore.Fetch(room);
            DateTime now = DateTime.UtcNow;
            if (now > player.Get<DateTime>("joinRoomTime").AddHours(PlayerHours) || now > room.Get<DateTime>("tournamentEndTime"))
            {
                throw new ParseException(ParseException.ErrorCode.ScriptFailed, "tournament ended");
            }
            player["progress"] = Math.Max(player.Get<int>("progress"), Int(p, "progress"));
            player["playerName"] = Convert.ToString(p.GetValueOrDefault("playerName"));
            player["prestigeLevel"] = Int(p, "prestigeLevel");
            ParseStore.Save(player);
            return true;
        }

        private static int Int(Dictionary<string, object> p, string key)
        {
            return (int)(ToLong(p.GetValueOrDefault(key)) ?? 0);
        }

        private static long? ToLong(object value)
        {
            return value is IConvertible && !(value is string) && !(value is bool) ? Convert.ToInt64(value) : (long?)null;
        }

        // SecureUtils sends the parameters as {"data": base64(JSON)} and reads the answers as base64(JSON)
        private static Dictionary<string, object> Open(IDictionary<string, object> p)
        {
            if (p.Count == 1 && p.Values.First() is string s)
            {
                try
                {
                    string json = s.TrimStart().StartsWith("{") ? s : Encoding.UTF8.GetString(Convert.FromBase64String(s));
                    return (Dictionary<string, object>)ParseStore.Decode(JsonNode.Parse(json));
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is System.Text.Json.JsonException)
                {
                }
            }
            return new Dictionary<string, object>(p);
        }

        private static string Seal(Dictionary<string, object> result)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(ParseStore.Encode(result).ToJsonString()));
        }
    }
}
