/*
 * Plain data for one profile entry box. BoxName doubles as the display label, the lowercase JSON
 * key and the switch label in ProfileEntryBoxUIController. The object also holds an entry type and
 * the PlayBucks reward; the properties wrap the fields without checks.
 */
using System;
using UnityEngine;

[Serializable]
public class ProfileEntryObject
{
    private string boxName;
    private ProfileEntryType profileEntryType;
    private int playBucksAmount;

    /// <summary>
    /// Default gives an empty name, the DEFAULT type and a zero reward.
    /// </summary>
    public ProfileEntryObject()
    {
        BoxName = "";
        ProfileEntryType = ProfileEntryType.DEFAULT;
        PlayBucksAmount = 0;
    }

    public ProfileEntryObject(string name, ProfileEntryType kbType, int pbAmount)
    {
        BoxName = name;
        ProfileEntryType = kbType;
        PlayBucksAmount = pbAmount;
    }

    public string BoxName
    {
        get
        {
            return boxName;
        }

        set
        {
            boxName = value;
        }
    }

    public ProfileEntryType ProfileEntryType
    {
        get
        {
            return profileEntryType;
        }

        set
        {
            profileEntryType = value;
        }
    }

    public int PlayBucksAmount
    {
        get
        {
            return playBucksAmount;
        }

        set
        {
            playBucksAmount = value;
        }
    }
}
