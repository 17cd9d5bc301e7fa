// Stands in for PlayFab's client SDK models (PlayFab.ClientModels): the requests, results and models that the game uses.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// None of the requests and results here has a base type, while the SDK's derive from
    /// PlayFabRequestCommon or PlayFabResultCommon, so results lack the SDK's Request and
    /// CustomData fields. Many classes also keep only some of the SDK's properties.
    /// </summary>
    public class LoginWithCustomIDRequest
    {
        public string TitleId { get; set; }
        public string CustomId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithAndroidDeviceIDRequest
    {
        public string TitleId { get; set; }
        public string AndroidDeviceId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithIOSDeviceIDRequest
    {
        public string TitleId { get; set; }
        public string DeviceId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithGoogleAccountRequest
    {
        public string TitleId { get; set; }
        public string ServerAuthCode { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithGameCenterRequest
    {
        public string TitleId { get; set; }
        public string PlayerId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    /// <summary>
    /// The SDK's LoginResult also carries SessionTicket and InfoResultPayload, which this one
    /// lacks.
    /// </summary>
    public class LoginResult
    {
        public string PlayFabId { get; set; }
        public bool NewlyCreated { get; set; }
    }

    public class LinkCustomIDRequest
    {
        public string CustomId { get; set; }
        public bool? ForceLink { get; set; }
    }

    public class LinkCustomIDResult
    {
    }

    public class LinkAndroidDeviceIDRequest
    {
        public string AndroidDeviceId { get; set; }
        public bool? ForceLink { get; set; }
    }

    public class LinkAndroidDeviceIDResult
    {
    }

    public class LinkIOSDeviceIDRequest
    {
        public string DeviceId { get; set; }
        public bool? ForceLink { get; set; }
    }

    public class LinkIOSDeviceIDResult
    {
    }

    public class LinkGoogleAccountRequest
    {
        public string ServerAuthCode { get; set; }
        public bool? ForceLink { get; set; }
    }

    public class LinkGoogleAccountResult
    {
    }

    public class LinkGameCenterAccountRequest
    {
        public string GameCenterId { get; set; }
        public bool? ForceLink { get; set; }
    }

    public class LinkGameCenterAccountResult
    {
    }

    public class PlayerProfileViewConstraints
    {
        public bool ShowDisplayName { get; set; }
        public bool ShowAvatarUrl { get; set; }
        public bool ShowContactEmailAddresses { get; set; }
    }

    public class PlayerProfileModel
    {
        public string PlayerId { get; set; }
        public string DisplayName { get; set; }
        public string AvatarUrl { get; set; }
        public List<ContactEmailInfoModel> ContactEmailAddresses { get; set; }
    }

    public class ContactEmailInfoModel
    {
        public string EmailAddress { get; set; }
    }

    public class GetPlayerProfileRequest
    {
        public string PlayFabId { get; set; }
        public PlayerProfileViewConstraints ProfileConstraints { get; set; }
    }

    public class GetPlayerProfileResult
    {
        public PlayerProfileModel PlayerProfile { get; set; }
    }

    public class GetAccountInfoRequest
    {
        public string PlayFabId { get; set; }
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo { get; set; }
    }

    /// <summary>
    /// Unlike the SDK's UserAccountInfo, this one has no IosDeviceInfo or GameCenterInfo property.
    /// </summary>
    public class UserAccountInfo
    {
        public string PlayFabId { get; set; }
        public UserTitleInfo TitleInfo { get; set; }
        public UserCustomIdInfo CustomIdInfo { get; set; }
        public UserAndroidDeviceInfo AndroidDeviceInfo { get; set; }
        public UserGoogleInfo GoogleInfo { get; set; }
    }

    public class UserTitleInfo
    {
        public string DisplayName { get; set; }
        public string AvatarUrl { get; set; }
    }

    public class UserCustomIdInfo
    {
        public string CustomId { get; set; }
    }

    public class UserAndroidDeviceInfo
    {
        public string AndroidDeviceId { get; set; }
    }

    /// <summary>
    /// Empty here, while the SDK's carries IosDeviceId.
    /// </summary>
    public class UserIosDeviceInfo
    {
    }

    /// <summary>
    /// Empty here, while the SDK's carries GameCenterId.
    /// </summary>
    public class UserGameCenterInfo
    {
    }

    public class UserGoogleInfo
    {
        public string GoogleId { get; set; }
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName { get; set; }
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName { get; set; }
    }

    public class UpdateAvatarUrlRequest
    {
        public string ImageUrl { get; set; }
    }

    public class EmptyResponse
    {
    }

    public class AddOrUpdateContactEmailRequest
    {
        public string EmailAddress { get; set; }
    }

    public class AddOrUpdateContactEmailResult
    {
    }

    public class StatisticUpdate
    {
        public string StatisticName { get; set; }
        public int Value { get; set; }
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics { get; set; }
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class GetPlayerStatisticVersionsRequest
    {
        public string StatisticName { get; set; }
    }

    public class GetPlayerStatisticVersionsResult
    {
        public List<PlayerStatisticVersion> StatisticVersions { get; set; }
    }

    public class PlayerStatisticVersion
    {
        public string StatisticName { get; set; }
        public int Version { get; set; }
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId { get; set; }
        public string DisplayName { get; set; }
        public int Position { get; set; }
        public int StatValue { get; set; }
        public PlayerProfileModel Profile { get; set; }
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName { get; set; }
        public int StartPosition { get; set; }
        public int? MaxResultsCount { get; set; }
        public PlayerProfileViewConstraints ProfileConstraints { get; set; }
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard { get; set; }
        public DateTime? NextReset { get; set; }
        public int Version { get; set; }
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string StatisticName { get; set; }
        public int? MaxResultsCount { get; set; }
        public PlayerProfileViewConstraints ProfileConstraints { get; set; }
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard { get; set; }
        public DateTime? NextReset { get; set; }
        public int Version { get; set; }
    }

    public class GetTitleDataRequest
    {
        public List<string> Keys { get; set; }
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data { get; set; }
    }

    public class GetUserDataRequest
    {
        public List<string> Keys { get; set; }
        public string PlayFabId { get; set; }
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data { get; set; }
    }

    /// <summary>
    /// The SDK's record also has LastUpdated and Permission, but here only the string value is
    /// kept.
    /// </summary>
    public class UserDataRecord
    {
        public string Value { get; set; }
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data { get; set; }
    }

    public class UpdateUserDataResult
    {
    }

    /// <summary>
    /// The SDK's request takes an optional Count of items, but this one takes no arguments.
    /// </summary>
    public class GetTitleNewsRequest
    {
    }

    public class GetTitleNewsResult
    {
        public List<TitleNewsItem> News { get; set; }
    }

    public class TitleNewsItem
    {
        public DateTime Timestamp { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
    }

    public class GetCatalogItemsRequest
    {
    }

    public class GetCatalogItemsResult
    {
        public List<CatalogItem> Catalog { get; set; }
    }

    public class CatalogItem
    {
        public string ItemId { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
    }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string CurrencyCode { get; set; }
        public uint? PurchasePrice { get; set; }
        public string ReceiptJson { get; set; }
        public string Signature { get; set; }
    }

    public class ValidateGooglePlayPurchaseResult
    {
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName { get; set; }
        public object FunctionParameter { get; set; }
        public bool? GeneratePlayStreamEvent { get; set; }
    }

    /// <summary>
    /// The SDK's result also has Error, ExecutionTimeSeconds and other fields that this one lacks.
    /// </summary>
    public class ExecuteCloudScriptResult
    {
        public string FunctionName { get; set; }
        public object FunctionResult { get; set; }
        public List<LogStatement> Logs { get; set; }
    }

    public class LogStatement
    {
        public string Level { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
