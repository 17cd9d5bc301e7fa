/************************************************
 *         PlayerDataStore
 * 
 * Deals with PlayerData from our games
 * and includes information, such as
 * what our games are the current amount
 * of players playing them.
 * 
 * 
 * 
 ***********************************************/
using System.Collections.Generic;
using UnityEngine;

public class PlayerDataStore : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every instance; it stays null until something assigns it.
    /// </summary>
    public static Dictionary<string, GameData> GamesData;
}
