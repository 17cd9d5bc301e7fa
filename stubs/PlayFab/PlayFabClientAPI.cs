// Stands in for PlayFab's client SDK (PlayFab): the calls the game makes, answered by the in-process LocalServer on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId { get; set; }
    }

    /// <summary>
    /// This enum has only these members, numbered from 0 in order. PlayFab's enum has many more
    /// members, each with its own fixed number, so the numeric values differ from PlayFab's.
    /// </summary>
    public enum PlayFabErrorCode
    {
        InvalidParams,
        AccountNotFound,
        NotAuthenticated,
        InvalidEmailAddress,
        InvalidGoogleToken,
        LinkedAccountAlreadyClaimed,
        InvalidReceipt
    }

    public class PlayFabError
    {
        public string ApiEndpoint { get; set; }
        public int HttpCode { get; set; }
        public string HttpStatus { get; set; }
        public PlayFabErrorCode Error { get; set; }
        public string ErrorMessage { get; set; }
        public Dictionary<string, List<string>> ErrorDetails { get; set; }

        /// <summary>
        /// ErrorDetails is never read or filled here. PlayFab's report appends those details after
        /// the message.
        /// </summary>
        public string GenerateErrorReport()
        {
            return ApiEndpoint + ": " + Error + ": " + ErrorMessage;
        }
    }

    public static class PlayFabClientAPI
    {
        /// <summary>
        /// Every call in this class ignores customData and extraHeaders. PlayFab hands customData
        /// back on the result's CustomData and sends the headers with the request.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LoginWithCustomID", request, resultCallback, errorCallback, false, s => s.Login("customIds", request.CustomId, request.CreateAccount));
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LoginWithAndroidDeviceID", request, resultCallback, errorCallback, false, s => s.Login("androidDeviceIds", request.AndroidDeviceId, request.CreateAccount));
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LoginWithIOSDeviceID", request, resultCallback, errorCallback, false, s => s.Login("iosDeviceIds", request.DeviceId, request.CreateAccount));
        }

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LoginWithGoogleAccount", request, resultCallback, errorCallback, false, s => s.Login("googleIds", LocalServer.GoogleId(request.ServerAuthCode), request.CreateAccount));
        }

        public static void LoginWithGameCenter(LoginWithGameCenterRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LoginWithGameCenter", request, resultCallback, errorCallback, false, s => s.Login("gameCenterIds", request.PlayerId, request.CreateAccount));
        }

        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LinkCustomID", request, resultCallback, errorCallback, true, s =>
            {
                s.Link("customIds", request.CustomId, request.ForceLink);
                return new LinkCustomIDResult();
            });
        }

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest request, Action<LinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LinkAndroidDeviceID", request, resultCallback, errorCallback, true, s =>
            {
                s.Link("androidDeviceIds", request.AndroidDeviceId, request.ForceLink);
                return new LinkAndroidDeviceIDResult();
            });
        }

        public static void LinkIOSDeviceID(LinkIOSDeviceIDRequest request, Action<LinkIOSDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LinkIOSDeviceID", request, resultCallback, errorCallback, true, s =>
            {
                s.Link("iosDeviceIds", request.DeviceId, request.ForceLink);
                return new LinkIOSDeviceIDResult();
            });
        }

        public static void LinkGoogleAccount(LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LinkGoogleAccount", request, resultCallback, errorCallback, true, s =>
            {
                s.Link("googleIds", LocalServer.GoogleId(request.ServerAuthCode), request.ForceLink);
                return new LinkGoogleAccountResult();
            });
        }

        public static void LinkGameCenterAccount(LinkGameCenterAccountRequest request, Action<LinkGameCenterAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("LinkGameCenterAccount", request, resultCallback, errorCallback, true, s =>
            {
                s.Link("gameCenterIds", request.GameCenterId, request.ForceLink);
                return new LinkGameCenterAccountResult();
            });
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetAccountInfo", request, resultCallback, errorCallback, true, s => new GetAccountInfoResult { AccountInfo = s.AccountInfo(s.PlayerById(request.PlayFabId)) });
        }

        public static void GetPlayerProfile(GetPlayerProfileRequest request, Action<GetPlayerProfileResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetPlayerProfile", request, resultCallback, errorCallback, true, s => new GetPlayerProfileResult { PlayerProfile = LocalServer.Profile(s.PlayerById(request.PlayFabId), request.ProfileConstraints) });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("UpdateUserTitleDisplayName", request, resultCallback, errorCallback, true, s =>
            {
                // Only emptiness is checked here. PlayFab also requires 3 to 25 characters and
                // refuses a name that another player already uses.
                if (string.IsNullOrEmpty(request.DisplayName))
                    throw new LocalServer.Refusal(PlayFabErrorCode.InvalidParams, "DisplayName must not be empty");
                s.Player["displayName"] = request.DisplayName;
                s.Save();
                return new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName };
            });
        }

        public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("UpdateAvatarUrl", request, resultCallback, errorCallback, true, s =>
            {
                s.Player["avatarUrl"] = request.ImageUrl;
                s.Save();
                return new EmptyResponse();
            });
        }

        public static void AddOrUpdateContactEmail(AddOrUpdateContactEmailRequest request, Action<AddOrUpdateContactEmailResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("AddOrUpdateContactEmail", request, resultCallback, errorCallback, true, s =>
            {
                if (request.EmailAddress == null || !request.EmailAddress.Contains("@") || !request.EmailAddress.Contains("."))
                    throw new LocalServer.Refusal(PlayFabErrorCode.InvalidEmailAddress, "Invalid email address");
                s.Player["email"] = request.EmailAddress;
                s.Save();
                return new AddOrUpdateContactEmailResult();
            });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("UpdatePlayerStatistics", request, resultCallback, errorCallback, true, s =>
            {
                JsonObject statistics = LocalServer.Obj(s.Player, "statistics");
                // Each value simply replaces the stored one. PlayFab instead applies the
                // statistic's aggregation method as set for the title, and can refuse statistics
                // that clients may not update.
                foreach (StatisticUpdate update in request.Statistics)
                    statistics[update.StatisticName] = update.Value;
                s.Save();
                return new UpdatePlayerStatisticsResult();
            });
        }

        public static void GetPlayerStatisticVersions(GetPlayerStatisticVersionsRequest request, Action<GetPlayerStatisticVersionsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetPlayerStatisticVersions", request, resultCallback, errorCallback, true, s => new GetPlayerStatisticVersionsResult
            {
                StatisticVersions = new List<PlayerStatisticVersion> { new PlayerStatisticVersion { StatisticName = request.StatisticName, Version = s.Version(request.StatisticName) } }
            });
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetLeaderboard", request, resultCallback, errorCallback, true, s => new GetLeaderboardResult
            {
                Leaderboard = s.Ranked(request.StatisticName).Skip(request.StartPosition).Take(request.MaxResultsCount ?? 10)
                    .Select((p, i) => LocalServer.Entry(p, request.StartPosition + i, request.StatisticName, request.ProfileConstraints)).ToList(),
                NextReset = s.NextReset(request.StatisticName),
                Version = s.Version(request.StatisticName)
            });
        }

        // the player's window of the ranking; a player without the statistic stands last with 0
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetLeaderboardAroundPlayer", request, resultCallback, errorCallback, true, s =>
            {
                List<JsonObject> ranked = s.Ranked(request.StatisticName);
                if (!ranked.Contains(s.Player))
                    ranked.Add(s.Player);
                int max = request.MaxResultsCount ?? 10;
                int start = Math.Max(0, Math.Min(ranked.IndexOf(s.Player) - (max - 1) / 2, ranked.Count - max));
                return new GetLeaderboardAroundPlayerResult
                {
                    Leaderboard = ranked.Skip(start).Take(max).Select((p, i) => LocalServer.Entry(p, start + i, request.StatisticName, request.ProfileConstraints)).ToList(),
                    NextReset = s.NextReset(request.StatisticName),
                    Version = s.Version(request.StatisticName)
                };
            });
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetTitleData", request, resultCallback, errorCallback, true, s => new GetTitleDataResult { Data = LocalServer.Strings(LocalServer.Obj(s.State, "titleData"), request.Keys) });
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetUserData", request, resultCallback, errorCallback, true, s => new GetUserDataResult { Data = LocalServer.Records(LocalServer.Obj(s.PlayerById(request.PlayFabId), "userData"), request.Keys) });
        }

        public static void GetUserPublisherData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("GetUserPublisherData", request, resultCallback, errorCallback, true, s => new GetUserDataResult { Data = LocalServer.Records(LocalServer.Obj(s.PlayerById(request.PlayFabId), "publisherData"), request.Keys) });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("UpdateUserData", request, resultCallback, errorCallback, true, s =>
            {
                // The request's KeysToRemove and Permission are not read. Only a null value in
                // Data removes a key.
                s.Merge(LocalServer.Obj(s.Player, "userData"), request.Data);
                return new UpdateUserDataResult();
            });
        }

        public static void UpdateUserPublisherData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("UpdateUserPublisherData", request, resultCallback, errorCallback, true, s =>
            {
                s.Merge(LocalServer.Obj(s.Player, "publisherData"), request.Data);
                return new UpdateUserDataResult();
            });
        }

        public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The request's Count is not applied, so every news item in the state is returned in
            // its stored order.
            Call("GetTitleNews", request, resultCallback, errorCallback, true, s => new GetTitleNewsResult { News = s.State["news"]?.Deserialize<List<TitleNewsItem>>(LocalServer.Compact) ?? new List<TitleNewsItem>() });
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // The request's CatalogVersion is not read, so the one catalog in the state is always
            // returned.
            Call("GetCatalogItems", request, resultCallback, errorCallback, true, s => new GetCatalogItemsResult { Catalog = s.State["catalog"]?.Deserialize<List<CatalogItem>>(LocalServer.Compact) ?? new List<CatalogItem>() });
        }

        // the billing stand-in answers unpaid, so the receipt is refused unless a test made the store pay
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            Call("ValidateGooglePlayPurchase", request, resultCallback, errorCallback, true, s =>
            {
                if (!UnityEngine.Purchasing.TestStore.Pays)
                    throw new LocalServer.Refusal(PlayFabErrorCode.InvalidReceipt, "The billing stand-in answered unpaid: the receipt is not for a paid purchase");
                return new ValidateGooglePlayPurchaseResult();
            });
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            // No script runs here: the answer is the fixed cloudScript entry from the state,
            // FunctionParameter is not read, and Logs stays empty. PlayFab executes the function
            // on its servers.
            Call("ExecuteCloudScript", request, resultCallback, errorCallback, true, s => new ExecuteCloudScriptResult
            {
                FunctionName = request.FunctionName,
                FunctionResult = s.FunctionResult(request.FunctionName),
                Logs = new List<LogStatement>()
            });
        }

        // prints the call, answers it from the state and hands the answer or the error over on a later frame
        private static void Call<TResult>(string api, object request, Action<TResult> resultCallback, Action<PlayFabError> errorCallback, bool needsLogin, Func<LocalServer, TResult> answer)
        {
            // There is no network request. The answer is computed at once on this thread, and only
            // the callback waits for the next frame. The result's Request and CustomData are never
            // set.
            Console.WriteLine("[PlayFab] " + api + " " + JsonSerializer.Serialize(request, request.GetType(), LocalServer.Compact));
            try
            {
                LocalServer server = new LocalServer();
                if (needsLogin && server.Player == null)
                    throw new LocalServer.Refusal(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                TResult result = answer(server);
                EngineHost.Later(() => resultCallback(result));
            }
            catch (LocalServer.Refusal refusal)
            {
                PlayFabError error = new PlayFabError { ApiEndpoint = "/Client/" + api, HttpCode = 400, HttpStatus = "BadRequest", Error = refusal.Code, ErrorMessage = refusal.Message };
                Console.WriteLine("[PlayFab] " + api + " refused: " + error.GenerateErrorReport());
                EngineHost.Later(() => errorCallback(error));
            }
        }
    }
}
