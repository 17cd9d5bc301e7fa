/************************************************
 *         LevelingPopUpUIController
 * 
 * Handles the UI for our Leveling PopUp
 * 
 * 
 * 
 ***********************************************/

using UnityEngine;
using UnityEngine.UI;

public class LevelingPopUpUIController : BasePopUpUIController
{
    #region UI REFERENCES
    /// <summary>
    /// The three level nodes show the previous, current and next level.
    /// </summary>
    [SerializeField] Text levelUpNode1, levelUpNode2, levelUpNode3, youHaveReachedText, prizeText;
    [SerializeField] Image playBucksPrizeImage, playBucksMultiplierImage;
    #endregion

    #region UI OBJ REFS
    LevelingPopUp popUpScript;
    #endregion

    #region PROPERTIES
    public LevelingPopUp PopUpScript
    {
        get
        {
            return popUpScript;
        }

        set
        {
            popUpScript = value;
        }
    }
    #endregion

    #region UI METHODS
    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void OnAppPauseEventHandler()
    {
        base.OnAppPauseEventHandler();
    }

    public override void OpenPopUp()
    {
        base.OpenPopUp();
    }

    public override void ClosePopUp()
    {
        // Unlike the drawing and leaderboard popups, closing here makes no server call.
        base.ClosePopUp();
    }

    public override void SetUpUI()
    {
        // With StartingLevel 5, the nodes read "4", "5" and "6".
        levelUpNode1.text = (PopUpScript.StartingLevel - 1).ToString();
        levelUpNode2.text = PopUpScript.StartingLevel.ToString();
        levelUpNode3.text = (PopUpScript.StartingLevel + 1).ToString();
        youHaveReachedText.text = "You have reached Level " + PopUpScript.StartingLevel;
        // Both prize images are turned off first, so only the one that matches the reward type is
        // shown. A type with no case below shows neither image and leaves prizeText unchanged.
        playBucksPrizeImage.enabled = false;
        playBucksMultiplierImage.enabled = false;
        Debug.Log("REWARD TYPE: " + PopUpScript.TrophyRoadReward.RewardType);
        switch (PopUpScript.TrophyRoadReward.RewardType)
        {
            case TrophyRoadRewardType.Playbucks:
                playBucksPrizeImage.enabled = true;
                // The amount has no "n0" formatting, so 1500 shows as "1500".
                prizeText.text = "Prize: " + (PopUpScript.TrophyRoadReward.RewardPlayBucksAmount).ToString();
                break;
            case TrophyRoadRewardType.Multiplier:
                playBucksMultiplierImage.enabled = true;
                // The multiplier text always says 2x; only the minutes come from the reward.
                prizeText.text = "Prize: 2x PlayBucks for " + PopUpScript.TrophyRoadReward.RewardMultiplierMinutes + " minutes";
                break;
        }        
    }

    public override void OkayButtonPress()
    {
        base.OkayButtonPress();
    }
    #endregion
}
