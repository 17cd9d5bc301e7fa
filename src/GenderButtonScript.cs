using UnityEngine;
using UnityEngine.UI;

public class GenderButtonScript : MonoBehaviour
{
    [SerializeField] private Image pillImage;
    [SerializeField] private Text genderText;
    [SerializeField] private Color selectedColor;

    /// <summary>
    /// Selected state uses a white pill and white text.
    /// </summary>
    public void SetSelected()
    {
        // Sets background Image's color and text color to white
        pillImage.color = Color.white;
        genderText.color = Color.white;
    }

    /// <summary>
    /// Unselected hides the pill and tints the text with selectedColor.
    /// </summary>
    public void NotSelected()
    {
        // Clears background Image's color, text to selectedColor
        pillImage.color = Color.clear;
        genderText.color = selectedColor;
    }
}
