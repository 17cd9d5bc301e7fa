/*
 * Shows one redeem box from a RedeemBoxObject and passes taps on it to the gift card redeemer.
 * RedeemBoxScript must be assigned before SetUpUI or BoxButtonPress runs, because both read it.
 * OnEnable turns the animator back on each time the box becomes active.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedeemBoxUIController : BaseBoxUIController
{
    [SerializeField]
    private Text dollarAmountText;

    [SerializeField]
    private Text playBucksAmountText;

    [SerializeField]
    private Animator redeemBoxAnimator;

    [SerializeField]
    private Image gameHubImage;

    [SerializeField]
    private Sprite appleLogo;

    private RedeemBoxObject redeemBoxScript;

    public RedeemBoxObject RedeemBoxScript
    {
        get
        {
            return redeemBoxScript;
        }

        set
        {
            redeemBoxScript = value;
        }
    }

    public void OnEnable()
    {
        redeemBoxAnimator.enabled = true;
    }

    public override void BoxButtonPress()
    {

        GiftCardRedeemerScript.instance.ShowConfirmation("CONFIRM  ", RedeemBoxScript.DollarAmount, RedeemBoxScript.PlayBucksAmount);
    }

    public override void SetUpUI()
    {
        // The "n0" format groups digits and drops decimals, so 1500 shows as "$1,500" in an
        // English culture.
        dollarAmountText.text = "$" + redeemBoxScript.DollarAmount.ToString("n0");
        playBucksAmountText.text = redeemBoxScript.PlayBucksAmount.ToString("n0");
    }
}
