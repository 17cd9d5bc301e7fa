/*
 * Fills in one game box from its GameBoxObject and reacts when the box is pressed. SetUpUI starts
 * a coroutine that writes the text and flags at once, then waits for the login manager's icon and
 * banner download flag before decoding this title's stored image bytes into sprites. A press
 * either opens the survey flow for the "Surveys" box or records the click and hands this object to
 * UIController to expand the game view.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class GameBoxUIController : BaseBoxUIController
{
    #region UI References
    [Header("UI References")]
    public Text playBucksAmountText;
    public Text gameTitleText;

    public Image gameIconImage;

    public GameObject promotionBox;
    public GameObject assetLoadingGameObject;
    public Button button;
    #endregion

    public bool isComingSoon = false;
    //Game Box has been sold and the only function of the button is to open the game link
    public bool isActive = false;
    //Big boxes in the middle or pollfish boxes
    public bool isClickable = false;

    private Sprite gameBannerSprite;
    private Sprite gameIconSprite;

    private GameBoxObject gameBoxScript;
    public GameBoxObject GameBoxScript { get => gameBoxScript; set => gameBoxScript = value; }
    public Sprite GameBannerSprite { get => gameBannerSprite; set => gameBannerSprite = value; }

    public override void SetUpUI()
    {
        StartCoroutine(SetUpUICoroutine());
    }

    //Comming soon games are true true false
    //Sold out games are true false true

    private IEnumerator SetUpUICoroutine()
    {
        playBucksAmountText.text = gameBoxScript.PlayBucksAmount;
        gameTitleText.text = gameBoxScript.GameTitle.ToUpper();

        promotionBox.SetActive(gameBoxScript.IsPromotion);

        // The button accepts presses only when isClickable is set; isActive and isComingSoon play
        // no part here.
        button.interactable = isClickable;

        yield return new WaitUntil(() =>
        {
            return PlayfabLoginManager.instance.isIconBannerDownloadCoroutineFinished;
        });

        // LoadImage replaces the 2x2 size with the decoded image's dimensions.
        Texture2D iconTexture = new Texture2D(2, 2);
        // The title must be a key in GamesData; otherwise the indexer throws KeyNotFoundException
        // and the loading indicator stays on.
        iconTexture.LoadImage(PlayerDataStore.GamesData[gameBoxScript.GameTitle].GameIcon);

        gameIconSprite = Sprite.Create(iconTexture, new Rect(0f, 0f, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f), 300f);

        gameIconImage.sprite = gameIconSprite;

        Texture2D bannerTexture = new Texture2D(2, 2);
        bannerTexture.LoadImage(PlayerDataStore.GamesData[gameBoxScript.GameTitle].GameBanner);

        // The banner is not shown here; it is kept for GameBannerSprite, with the same centred
        // pivot and 300 pixels per unit as the icon.
        gameBannerSprite = Sprite.Create(bannerTexture, new Rect(0f, 0f, bannerTexture.width, bannerTexture.height), new Vector2(0.5f, 0.5f), 300f);

        assetLoadingGameObject.SetActive(false);

        yield return null;
    }

    public override void BoxButtonPress()
    {
        if (gameBoxScript.GameTitle == "Surveys")
        {
            Debug.Log("Show Pollfish");
            AdjustMMP.instance.TrackClickedSurvey();
            Pollfish.ShowPollfish();
        }
        else
        {
            // Whitespace is stripped for the tracking name, so "Space Run" is reported as
            // "SpaceRun".
            string gameTitleString = Regex.Replace(gameBoxScript.GameTitle, @"\s+", "");
            Debug.Log(gameTitleString);

            AdjustMMP.instance.TrackClickedGame(gameTitleString);
            UIController.instance.ToggleOverlayCanvas(false);
            UIController.instance.ExpandGameView(gameObject);
        }
    }

    private IEnumerator WaitForConversion(Sprite gameIconSprite)
    {
        Debug.Log(gameIconSprite);

        yield return new WaitUntil(() =>
        {
            return gameIconSprite == null;
        });

        gameIconImage.sprite = gameIconSprite;
    }
}
