/*
 * Holds one game's listing data, namely title, reward amount, icon and banner URLs, store links,
 * description, objectives, promotion flag and package names, as plain properties for the UI to
 * read.
 */
using UnityEngine;

[System.Serializable]
public class GameBoxObject
{
    /// <summary>
    /// GameBoxUIController uses the title as the key into PlayerDataStore.GamesData and compares it
    /// with "Surveys", so it must match both exactly.
    /// </summary>
    private string gameTitle;
    /// <summary>
    /// Kept as text and written straight into the box's label.
    /// </summary>
    private string playBucksAmount;
    private string gameIconURL;
    private string gameBannerURL;
    private string googlePlayURL;
    private string appleStoreURL;
    private string description;
    private GameObjective[] objectives;
    /// <summary>
    /// Shows or hides the box's promotion badge.
    /// </summary>
    private bool isPromotion;
    private string packageNameAndroid;
    private string packageNameIOS;

    public string PlayBucksAmount { get => playBucksAmount; set => playBucksAmount = value; }
    public string GameTitle { get => gameTitle; set => gameTitle = value; }
    public string GameIconURL { get => gameIconURL; set => gameIconURL = value; }
    public string GameBannerURL { get => gameBannerURL; set => gameBannerURL = value; }
    public string GooglePlayURL { get => googlePlayURL; set => googlePlayURL = value; }
    public string AppleStoreURL { get => appleStoreURL; set => appleStoreURL = value; }
    public string Description { get => description; set => description = value; }
    public GameObjective[] Objectives { get => objectives; set => objectives = value; }
    public bool IsPromotion { get => isPromotion; set => isPromotion = value; }
    public string PackageNameAndroid { get => packageNameAndroid; set => packageNameAndroid = value; }
    public string PackageNameIOS { get => packageNameIOS; set => packageNameIOS = value; }
}
