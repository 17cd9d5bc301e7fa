/*
 * Fills one leaderboard row with a name, score, placement, tier-based payout and avatar.
 * SetEntryInformation reads the payout JSON from the leaderboard controller's instance, writes the
 * text, then hands the placement to ActivatePlacementSpecificElement to pick the tier. The avatar
 * overload starts a download that replaces the default sprite when data returns, while the row
 * flagged isPlayerEntry takes its sprite from the profile event instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SimpleJSON;

public class PlayfabLeaderboardEntry : MonoBehaviour
{
    //UI References
    [SerializeField] private Text entryPlacementText;       //only inspector
    [SerializeField] private Image entryAvatarImage;        //only inspector
    [SerializeField] private Sprite defaultAvatarImage;     //only inspector
    [SerializeField] private Text entryUserNameText;        //only inspector
    [SerializeField] private Text entryScoreText;           //only inspector
    [SerializeField] private GameObject top3Laurel;         //only inspector
    [SerializeField] private Text leaderboardPayoutText;    //only inspector
    [SerializeField] private Text payoutExpansionText;        //only inspector
    [SerializeField] private Color nonTop3TextColor;
    //avatar sprite downloaded from the server
    private Sprite avatarImage;
    
    //marks the entry that shows the current player
    [SerializeField]private bool isPlayerEntry;

    JSONObject jsonObject;

    private void OnEnable()
    {
        // Only the player's own row listens for the profile event, because its avatar arrives from
        // there rather than from a URL.
        if (isPlayerEntry)
        {
            PlayfabLoginManager.OnSetUpProfileUI += OnSetUpProfileUIEventhandler;
        }
    }

    private void OnDisable()
    {
        if (isPlayerEntry)
        {
            PlayfabLoginManager.OnSetUpProfileUI -= OnSetUpProfileUIEventhandler;
        }

        // Stops any avatar download still running, so a disabled row does not receive a sprite
        // later.
        StopAllCoroutines();
    }

    /// <summary>
    /// This sets the UI up for the users avatar
    /// This is called as an event after the avatar is loaded and is more efficent then loading it multiple times
    /// </summary>
    /// <param name="level"></param>
    /// <param name="xpRatio"></param>
    /// <param name="avatarSprite"></param>
    void OnSetUpProfileUIEventhandler(int level, float xpRatio, Sprite avatarSprite)
    {
        entryAvatarImage.sprite = avatarSprite;
    }

    /// <summary>
    /// Overload without an avatar, used for the player's own row; the other overload repeats these
    /// steps and adds the avatar download.
    /// </summary>
    public void SetEntryInformation(string name, int score, int placement = int.MaxValue)
    {
        jsonObject = PlayfabLeaderBoardUIController.instance.GetLeaderboardPayoutsJsonObject();

        // A null or empty name falls back to the current user's display name.
        entryUserNameText.text = name == null || name == "" ? PlayfabDataStore.playFabReturnedDisplayName : name;
        // int.MaxValue in score or placement means no value: the score shows blank and the
        // placement shows a dash.
        entryScoreText.text = score == int.MaxValue ? "" : score.ToString("n0");
        if (entryPlacementText != null) {
            entryPlacementText.text = placement == int.MaxValue ? "-" : placement.ToString();
        }

        // A zero score skips the tier lookup entirely, leaving no laurel, a dash for placement and
        // 0 for both payout labels.
        if(score == 0)
        {
            top3Laurel.SetActive(false);
            entryPlacementText.text = "-";
            entryPlacementText.color = nonTop3TextColor;

            leaderboardPayoutText.text = "0";
            payoutExpansionText.text = "0";

            return;
        }

        ActivatePlacementSpecificElement(placement);
    }

    public void SetEntryInformation(string name, int score, string avatarURL, int placement = int.MaxValue)
    {
        jsonObject = PlayfabLeaderBoardUIController.instance.GetLeaderboardPayoutsJsonObject();

        entryUserNameText.text = name == null || name == "" ? PlayfabDataStore.playFabReturnedDisplayName : name;
        entryScoreText.text = score == int.MaxValue ? "" : score.ToString("n0");
        if (entryPlacementText != null)
        {
            entryPlacementText.text = placement == int.MaxValue ? "-" : placement.ToString();
        }

        // The default sprite is shown at once and stays if the URL is null or the download returns
        // no bytes.
        entryAvatarImage.sprite = defaultAvatarImage;
        if (avatarURL != null)
        {
            StartCoroutine(ConvertURLToSprite(avatarURL));
        }


        if (score == 0)
        {
            top3Laurel.SetActive(false);
            entryPlacementText.text = "-";
            entryPlacementText.color = nonTop3TextColor;

            leaderboardPayoutText.text = "0";
            payoutExpansionText.text = "0";
            return;
        }

        ActivatePlacementSpecificElement(placement);

    }

    /// <summary>
    /// Clears the laurel, placement and payouts first, then sets them by tier: placements 1, 2 and
    /// 3 get the laurel, white text and tier1 to tier3, 4 to 25 use tier4, 26 to 50 tier5, and 51
    /// to 100 tier6. Placement 30, for example, reads payouts.tier5. Beyond 100 the placement stays
    /// hidden and both payouts stay blank.
    /// </summary>
    void ActivatePlacementSpecificElement(int placement)
    {
        top3Laurel.SetActive(false);
        entryPlacementText.gameObject.SetActive(false);
        leaderboardPayoutText.text = "";
        payoutExpansionText.text = "";

        if (placement == 1)
        {
            top3Laurel.SetActive(true);
            entryPlacementText.gameObject.SetActive(true);

            // The tier value is cast to int before formatting, and the same text goes to both
            // payout labels.
            string payoutFormatted = FormatPayouts((int)jsonObject["payouts"]["tier1"]);
            
            leaderboardPayoutText.text = payoutFormatted;
            payoutExpansionText.text = payoutFormatted;
            entryPlacementText.color = Color.white;
        }
        else if (placement == 2)
        {
            top3Laurel.SetActive(true);
            entryPlacementText.gameObject.SetActive(true);

            string payoutFormatted = FormatPayouts((int)jsonObject["payouts"]["tier2"]);

            leaderboardPayoutText.text = payoutFormatted;
            payoutExpansionText.text = payoutFormatted; 
            entryPlacementText.color = Color.white;
            
        }
        else if (placement == 3)
        {
            top3Laurel.SetActive(true);
            entryPlacementText.gameObject.SetActive(true);

            string payoutFormatted = FormatPayouts((int)jsonObject["payouts"]["tier3"]);

            leaderboardPayoutText.text = payoutFormatted;
            payoutExpansionText.text = payoutFormatted;
            entryPlacementText.color = Color.white;
            
        }
        else if (placement >= 4 && placement <= 25)
        {
            entryPlacementText.gameObject.SetActive(true);

            string payoutFormatted = FormatPayouts((int)jsonObject["payouts"]["tier4"]);

            leaderboardPayoutText.text = payoutFormatted;
            payoutExpansionText.text = payoutFormatted;
            entryPlacementText.color = nonTop3TextColor;
        }
        else if (placement >= 26 && placement <= 50)
        {
            entryPlacementText.gameObject.SetActive(true);

            string payoutFormatted = FormatPayouts((int)jsonObject["payouts"]["tier5"]);

            leaderboardPayoutText.text = payoutFormatted;
            payoutExpansionText.text = payoutFormatted;
            entryPlacementText.color = nonTop3TextColor;
        }
        else if (placement >= 51 && placement <= 100)
        {
            entryPlacementText.gameObject.SetActive(true);

            string payoutFormatted = FormatPayouts((int)jsonObject["payouts"]["tier6"]);

            leaderboardPayoutText.text = payoutFormatted;
            payoutExpansionText.text = payoutFormatted;
            entryPlacementText.color = nonTop3TextColor;
        }
        else
        {
            Debug.Log("PAYOUTS FOR PAST 100??");
        }
    }

    //When payout amounts are over 999 they cause lots of issues, so this function will add the K to the end and return it to 
    //the UI
    string FormatPayouts(int payout)
    {
        // Values above 999 are divided by 1000 and suffixed: 1500 becomes 1.5K and 1000 becomes
        // 1K, while 999 stays 999. The float is printed with the current culture's decimal
        // separator.
        if (payout > 999)
        {
            return (payout / 1000f).ToString() + "K";
        }
        else
        {
            return payout.ToString();
        }
    }

    IEnumerator ConvertURLToSprite(string avatarURL)
    {
        if (avatarURL != null)
        {
            if (!avatarURL.Contains("https"))
            {
                avatarURL = avatarURL.Replace("http","https");
            }

            WWW www = new WWW(avatarURL);
            // Yielding the WWW suspends the coroutine until the request finishes.
            yield return www;

            // When no bytes come back, the default sprite set earlier remains.
            if (www.size > 0)
            {
                // each read of www.texture makes a new texture, so it is read once
                Texture2D avatarTexture = www.texture;
                // The sprite spans the whole texture, with a centered pivot and 300 pixels per
                // unit.
                Rect rect = new Rect(0, 0, avatarTexture.width, avatarTexture.height);

                //convert the image from the url to a sprite
                avatarImage = Sprite.Create(avatarTexture, rect, new Vector2(0.5f, 0.5f), 300);
                entryAvatarImage.sprite = avatarImage;
            }
            // Disposing releases the request once the texture has been taken from it.
            www.Dispose();
        }
    }
}
