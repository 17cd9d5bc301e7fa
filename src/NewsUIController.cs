/************************************************
 *                NewsUIController
 * 
 * This is the controller for the News page UI object
 * prefab.
 * 
 * It has a function that takes the game object instantiated
 * and passes the title and body strings to this in order to update
 * the text for the UI object.
 * 
 ***********************************************/

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller for one news card; it holds nothing but the two Text references set in the prefab.
/// </summary>
public class NewsUIController : MonoBehaviour
{
    [Header("UI References")]
    [SerializeField] Text titleText, bodyText;

    #region PUBLIC METHODS
    /// <summary>
    /// Replaces both texts on every call, so a reused card keeps only the latest title and body.
    /// </summary>
    public void SetUpUI(string titleStr, string bodyStr)
    {
        titleText.text = titleStr;
        bodyText.text = bodyStr;
    }
    #endregion
}
