/*
 * Shows the player's level, an animated experience ring and an avatar when the login manager
 * raises its profile event. The handler writes the level, sets the fill targets that FixedUpdate
 * then animates, and starts a coroutine that applies the avatar once the download flag is set. A
 * new event during an animation restarts it from the current fill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AvatarUIController : MonoBehaviour
{
    #region UI References
    [Header("UI References")]
    [SerializeField] private Image avatarImage;
    [SerializeField] private Image purpleFillImage;
    [SerializeField] private RectTransform roundedEndRectTransform;
    [SerializeField] private Text levelText;
    [SerializeField] private GameObject assetLoadingGameObject;
    #endregion

    private float fillImageStartingPos;
    private float fillImageEndPos;

    private float roundedEndStartingRotation;
    private float roundedEndEndRotation;

    private float step;

    private bool isLerping;

    private void OnEnable()
    {
        PlayfabLoginManager.OnSetUpProfileUI += OnSetUpProfileUIEventhandler;
    }

    private void OnDisable()
    {
        PlayfabLoginManager.OnSetUpProfileUI -= OnSetUpProfileUIEventhandler;
    }

    private void OnSetUpProfileUIEventhandler(int level, float xpRatio, Sprite avatarSprite)
    {
        levelText.text = level.ToString();

        IncreaseFill(xpRatio);

        StartCoroutine(WaitForAvatarDownload(avatarSprite));
    }

    private IEnumerator WaitForAvatarDownload(Sprite avatarSprite)
    {
        // Checked once per frame; the loading indicator stays visible until the login manager
        // reports that the avatar download has finished.
        yield return new WaitUntil(() =>
        {
            return PlayfabLoginManager.instance.isAvatarDownloadCoroutineFinished;
        });

        avatarImage.sprite = avatarSprite;

        assetLoadingGameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if(isLerping)
        {
            // In FixedUpdate, deltaTime returns the fixed timestep, so step passes 1 after about
            // one second of game time.
            step += Time.deltaTime;

            if (step <= 1)
            {
                purpleFillImage.fillAmount = Mathf.Lerp(fillImageStartingPos, fillImageEndPos, step);

                roundedEndRectTransform.eulerAngles = new Vector3(0, 0, Mathf.Lerp(roundedEndStartingRotation, roundedEndEndRotation, step));
            }
            else
            {
                //Round the fill amount to hundreths
                purpleFillImage.fillAmount = Mathf.Round(purpleFillImage.fillAmount * 100) / 100;

                //If we go passed 100% on the fill amount
                //Reset fill amount to 0 and the rounded rotation to 0 to allow for 100+% progress bar animations
                if(purpleFillImage.fillAmount >= 1)
                {
                    // Example: a last lerped value of 0.997 rounds to 1.00, so the ring is cleared
                    // instead of sitting nearly full.
                    purpleFillImage.fillAmount = 0;
                    roundedEndRectTransform.eulerAngles = Vector3.zero;
                }

                isLerping = false;
            }
        }
    }

    private void IncreaseFill(float amount)
    {
        //If amount is greater than or equal to 100%
        //reset amount back to 0-99 to allow for multiple level ups in between calls
        if(amount >= 1)
        {
            // Only one whole level is removed: 1.3 becomes 0.3, but 2.5 becomes 1.5 and stays
            // above 1.
            amount -= 1;
        }

        fillImageStartingPos = purpleFillImage.fillAmount;
        fillImageEndPos = amount;

        // eulerAngles.z reads back in 0–360, so a nonzero angle is made negative: z 288 becomes
        // -72, and with an end of -360 * 0.45 = -162 the cap sweeps the same way the fill grows.
        roundedEndStartingRotation = (roundedEndRectTransform.eulerAngles.z == 0) ? 0 : roundedEndRectTransform.eulerAngles.z - 360;
        roundedEndEndRotation = -360 * amount;

        isLerping = true;

        step = 0;
    }
}
