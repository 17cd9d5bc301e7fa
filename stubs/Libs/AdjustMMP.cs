// Stands in for the Adjust attribution service (AdjustMMP): each tracked event is printed and kept.
using System.Collections.Generic;
using UnityEngine;

public class AdjustMMP
{
    private static AdjustMMP current;

    public static AdjustMMP instance
    {
        get
        {
            if (current == null)
            {
                current = new AdjustMMP();
            }
            return current;
        }
    }

    public List<string> TrackedEvents = new List<string>();

    public void TrackClickedSurvey() { Track("ClickedSurvey"); }
    public void TrackClickedGame(string gameTitle) { Track("ClickedGame " + gameTitle); }
    public void TrackEmailEntered() { Track("EmailEntered"); }
    public void TrackGenderEntered() { Track("GenderEntered"); }
    public void TrackAgeEntered() { Track("AgeEntered"); }

    private void Track(string name)
    {
        TrackedEvents.Add(name);
        Debug.Log("Adjust: track " + name);
    }
}
