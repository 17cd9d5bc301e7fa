/*
 * Editor-creatable data asset holding one game's name, icon, store link and currency amount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameObject", menuName = "LORVOZA/GameScriptableObject", order = 1)]
public class GameScriptableObject : ScriptableObject
{
    public int playBucksAmount;
    public string gameName;
    public Sprite gameIcon;
    public string googlePlayURL;
}
