// Stands in for the device share sheet: the shared text is printed and kept.
using UnityEngine;

public class SocialShareManager
{
    private static SocialShareManager current;

    public static SocialShareManager instance
    {
        get
        {
            if (current == null)
            {
                current = new SocialShareManager();
            }
            return current;
        }
    }

    public string LastSharedText;

    public void ShareMessage(string text)
    {
        LastSharedText = text;
        Debug.Log("Share: " + text);
    }
}
