/*
 * Sets the slider from the saved speed multiplier and forwards multiplier changes to the
 * ScoreSpeedManager singleton, which must exist before either setter runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetScoreSpeedMultiplier : MonoBehaviour
{
    [SerializeField] private Slider slider;
    private void Start()
    {
        slider.value = PlayerPrefs.GetFloat("SpeedMultiplier", 1);
    }
    public void SetSpeedMultiplier(float newValue)
    {
        ScoreSpeedManager.Instance.SetSpeedMultiplier(newValue);
    }

    public void SetScoreMultiplier(float newValue)
    {
        ScoreSpeedManager.Instance.SetScoreMultiplier(newValue);
    }
}
