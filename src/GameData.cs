/*
 * Caches one game's icon and banner as encoded image bytes alongside their URLs;
 * GameBoxUIController decodes the bytes with LoadImage.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
    private byte[] gameIcon;
    private byte[] gameBanner;
    private string gameIconURL;
    private string gameBannerURL;

    public GameData(byte[] icon, byte[] banner, string iconURL, string bannerURL)
    {
        GameIcon = icon;
        GameBanner = banner;
        GameIconURL = iconURL;
        GameBannerURL = bannerURL;
    }

    public string GameIconURL { get => gameIconURL; set => gameIconURL = value; }
    public string GameBannerURL { get => gameBannerURL; set => gameBannerURL = value; }
    public byte[] GameIcon { get => gameIcon; set => gameIcon = value; }
    public byte[] GameBanner { get => gameBanner; set => gameBanner = value; }

    public override string ToString()
    {
        // The byte arrays print as their type name, System.Byte[], not as their contents.
        return GameIcon + " | " + GameBanner + " | " + GameIconURL + " | " + GameBannerURL;
    }
}
