using UnityEngine;
using UnityEngine.UI;

public class GenderButtonScript : MonoBehaviour
{
    [SerializeField] private Image pillImage;
    [SerializeField] private Text genderText;
    [SerializeField] private Color selectedColor;

    /// <summary>
    /// Selected state uses a white pill and text tinted with selectedColor.
    /// </summary>
    public void SetSelected()
    {
        // Sets background Image's color to white, text to selectedColor
        pillImage.color = Color.white;
        genderText.color = selectedColor;
    }

    /// <summary>
    /// Unselected hides the pill and shows white text.
    /// </summary>
    public void NotSelected()
    {
        // Clears background Image's color, text to white
        pillImage.color = Color.clear;
        genderText.color = Color.white;
    }
}
