// Stands in for the game's PlayFab server: an in-process server whose state is one JSON file (HUB_SERVER_STATE).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    // Each call reads the state file, answers from it and writes back at once what it changed.
    internal class LocalServer
    {
        internal static readonly JsonSerializerOptions Compact = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            PropertyNameCaseInsensitive = true
        };
        private static readonly JsonSerializerOptions Indented = new JsonSerializerOptions(Compact) { WriteIndented = true };

        // the player of the last login, kept as a client keeps its session
        private static string loggedInId;

        private readonly string path;
        internal readonly JsonObject State;
        internal readonly JsonObject Player;

        internal class Refusal : Exception
        {
            internal readonly PlayFabErrorCode Code;

            internal Refusal(PlayFabErrorCode code, string message) : base(message)
            {
                Code = code;
            }
        }

        internal LocalServer()
        {
            path = Environment.GetEnvironmentVariable("HUB_SERVER_STATE");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Application.persistentDataPath, "server-state.json");

            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(LocalServer).Assembly.Location), "sample-state.json"), path);
            }

            State = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            Player = Find(p => loggedInId != null && (string)p["playFabId"] == loggedInId);
        }

        internal void Save()
        {
            File.WriteAllText(path, State.ToJsonString(Indented));
        }

        private JsonArray Players
        {
            get { return Arr(State, "players"); }
        }

        internal JsonObject Find(Func<JsonObject, bool> match)
        {
            return Players.Select(p => p.AsObject()).FirstOrDefault(match);
        }

        internal static JsonObject Obj(JsonObject parent, string key)
        {
            if (!(parent[key] is JsonObject))
                parent[key] = new JsonObject();
            return parent[key].AsObject();
        }

        private static JsonArray Arr(JsonObject parent, string key)
        {
            if (!(parent[key] is JsonArray))
                parent[key] = new JsonArray();
            return parent[key].AsArray();
        }

        private static bool Has(JsonObject player, string idList, string id)
        {
            return player[idList] is JsonArray ids && ids.Any(x => (string)x == id);
        }

        private static string First(JsonObject player, string idList)
        {
            return player[idList] is JsonArray ids && ids.Count > 0 ? (string)ids[0] : null;
        }

        private static void Require(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
                throw new Refusal(PlayFabErrorCode.InvalidParams, name + " is required");
        }

        // a string value as it is, any other value as its JSON text
        internal static string Text(JsonNode node)
        {
            return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString(Compact);
        }

        // Google sign-in codes of the local stand-in: "local-auth:<user name>", the user name being the Google id
        internal static string GoogleId(string serverAuthCode)
        {
            if (serverAuthCode == null || !serverAuthCode.StartsWith("local-auth:"))
                throw new Refusal(PlayFabErrorCode.InvalidGoogleToken, "The server auth code is not valid");
            return serverAuthCode.Substring("local-auth:".Length);
        }

        // finds the player by an id of the list, or with createAccount makes one from the state's newPlayer
        internal LoginResult Login(string idList, string id, bool? createAccount)
        {
            Require(id, idList);
            JsonObject player = Find(p => Has(p, idList, id));
            bool created = false;
            if (player == null)
            {
                if (createAccount != true)
                    throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
                player = State["newPlayer"] is JsonObject template ? template.DeepClone().AsObject() : new JsonObject();
                player["playFabId"] = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                player["created"] = DateTime.UtcNow.ToString("o");
                player[idList] = new JsonArray(id);
                Players.Add(player);
                Save();
                created = true;
            }
            loggedInId = (string)player["playFabId"];
            // Only PlayFabId and NewlyCreated are set. PlayFab's login result also carries a
            // SessionTicket and an entity token, which stay null here. The logged-in player is
            // remembered in this process's static field, not in a session.
            return new LoginResult { PlayFabId = loggedInId, NewlyCreated = created };
        }

        // adds the id to the logged-in player; with forceLink it is taken from another player who has it
        internal void Link(string idList, string id, bool? forceLink)
        {
            Require(id, idList);
            JsonObject other = Find(p => Has(p, idList, id));
            if (other == Player)
                return;
            if (other != null)
            {
                if (forceLink != true)
                    throw new Refusal(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This id is already linked to another account");
                JsonArray ids = other[idList].AsArray();
                ids.Remove(ids.First(x => (string)x == id));
            }
            Arr(Player, idList).Add(id);
            Save();
        }

        internal JsonObject PlayerById(string playFabId)
        {
            if (playFabId == null)
                return Player;
            JsonObject player = Find(p => (string)p["playFabId"] == playFabId);
            if (player == null)
                throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
            return player;
        }

        internal UserAccountInfo AccountInfo(JsonObject p)
        {
            UserAccountInfo info = new UserAccountInfo
            {
                PlayFabId = (string)p["playFabId"],
                TitleInfo = new UserTitleInfo { DisplayName = (string)p["displayName"], AvatarUrl = (string)p["avatarUrl"] }
            };
            if (First(p, "customIds") != null)
                info.CustomIdInfo = new UserCustomIdInfo { CustomId = First(p, "customIds") };
            if (First(p, "androidDeviceIds") != null)
                info.AndroidDeviceInfo = new UserAndroidDeviceInfo { AndroidDeviceId = First(p, "androidDeviceIds") };
            if (First(p, "googleIds") != null)
                info.GoogleInfo = new UserGoogleInfo { GoogleId = First(p, "googleIds") };
            return info;
        }

        internal static PlayerProfileModel Profile(JsonObject p, PlayerProfileViewConstraints constraints)
        {
            PlayerProfileModel profile = new PlayerProfileModel { PlayerId = (string)p["playFabId"] };
            if (constraints == null || constraints.ShowDisplayName)
                profile.DisplayName = (string)p["displayName"];
            if (constraints != null && constraints.ShowAvatarUrl)
                profile.AvatarUrl = (string)p["avatarUrl"];
            if (constraints != null && constraints.ShowContactEmailAddresses && p["email"] != null)
                profile.ContactEmailAddresses = new List<ContactEmailInfoModel> { new ContactEmailInfoModel { EmailAddress = (string)p["email"] } };
            return profile;
        }

        // title data, user data or publisher data: the keys asked for, all when none are
        internal static Dictionary<string, string> Strings(JsonObject data, List<string> keys)
        {
            Dictionary<string, string> strings = new Dictionary<string, string>();
            foreach (KeyValuePair<string, JsonNode> pair in data)
            {
                if (pair.Value != null && (keys == null || keys.Count == 0 || keys.Contains(pair.Key)))
                    strings[pair.Key] = Text(pair.Value);
            }
            return strings;
        }

        internal static Dictionary<string, UserDataRecord> Records(JsonObject data, List<string> keys)
        {
            // Each record gets only its Value. PlayFab also fills LastUpdated and Permission,
            // which keep their defaults here.
            return Strings(data, keys).ToDictionary(pair => pair.Key, pair => new UserDataRecord { Value = pair.Value });
        }

        // a null value removes the key
        internal void Merge(JsonObject data, Dictionary<string, string> values)
        {
            if (values != null)
            {
                foreach (KeyValuePair<string, string> pair in values)
                {
                    if (pair.Value == null)
                        data.Remove(pair.Key);
                    else
                        data[pair.Key] = pair.Value;
                }
            }
            Save();
        }

        private static int StatValue(JsonObject p, string statistic)
        {
            return (int?)p["statistics"]?[statistic] ?? 0;
        }

        // the players that have the statistic, highest first
        internal List<JsonObject> Ranked(string statistic)
        {
            return Players.Select(p => p.AsObject()).Where(p => p["statistics"]?[statistic] != null).OrderByDescending(p => StatValue(p, statistic)).ToList();
        }

        internal static PlayerLeaderboardEntry Entry(JsonObject p, int position, string statistic, PlayerProfileViewConstraints constraints)
        {
            return new PlayerLeaderboardEntry
            {
                PlayFabId = (string)p["playFabId"],
                DisplayName = (string)p["displayName"],
                Position = position,
                StatValue = StatValue(p, statistic),
                Profile = Profile(p, constraints)
            };
        }

        // the statistic's current version and next reset, from the state's "statistics"
        internal int Version(string statistic)
        {
            return (int?)State["statistics"]?[statistic]?["version"] ?? 0;
        }

        internal DateTime? NextReset(string statistic)
        {
            string reset = (string)State["statistics"]?[statistic]?["nextReset"];
            if (reset == null)
                return null;
            return DateTime.Parse(reset, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        // an object or array gives its JSON text, true/false a bool, a number a number, a string a string, no entry null
        internal object FunctionResult(string functionName)
        {
            JsonNode node = functionName == null ? null : State["cloudScript"]?[functionName];
            if (node == null)
                return null;
            switch (node.GetValueKind())
            {
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.String:
                    return node.GetValue<string>();
                case JsonValueKind.Number:
                    int whole;
                    return node.AsValue().TryGetValue(out whole) ? (object)whole : node.GetValue<double>();
                default:
                    return node.ToJsonString(Compact);
            }
        }
    }
}
