/*
 * Holds the speed and score multipliers as a singleton. It loads them from PlayerPrefs with a
 * default of 1 and writes each change straight back so the values persist.
 */
using UnityEngine;

public class ScoreSpeedManager : MonoBehaviour
{
    public static ScoreSpeedManager Instance;
    public float SpeedMultiplier { get; private set; }

    public float ScoreMultiplier { get; private set; }

    private void Awake()
    {
        // The first instance wins and later copies destroy their whole GameObject. Only the first
        // one loads the values and resets SaveMeScore to 0.
        if(Instance == null)
        {
            Instance = this;
            SpeedMultiplier = PlayerPrefs.GetFloat("SpeedMultiplier", 1);
            ScoreMultiplier = PlayerPrefs.GetFloat("ScoreMultiplier", 1);
            PlayerPrefs.SetFloat("SaveMeScore", 0);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetScoreMultiplier(float newValue)
    {
        ScoreMultiplier = newValue;
        PlayerPrefs.SetFloat("ScoreMultiplier", ScoreMultiplier);
    }

    public void SetSpeedMultiplier(float newValue)
    {
        SpeedMultiplier = newValue;
        PlayerPrefs.SetFloat("SpeedMultiplier", SpeedMultiplier);
    }

}
