using System.Collections.Generic;

/// <summary>
/// What DataStore writes to the save file: the cached icon and banner of each game, by game title.
/// </summary>
[System.Serializable]
public class PlayerData
{
    private Dictionary<string, GameData> gamesData;

    public Dictionary<string, GameData> GamesData { get => gamesData; set => gamesData = value; }
}
