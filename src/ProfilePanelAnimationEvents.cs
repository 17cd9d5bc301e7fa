/*
 * Hides the gender buttons container only while the entry panel is in gender mode. Separately, it
 * clears UIController's info-entry flag and then calls its profile-panel deactivation.
 */
using UnityEngine;

public class ProfilePanelAnimationEvents : MonoBehaviour
{
    [SerializeField] ProfileEntryPanelUIController profileEntryPanelUIController;
    [SerializeField] GameObject genderButtonsContainer;

    public void TurnOffGenderPanel()
    {
        if(profileEntryPanelUIController.EntryType == InfoEntryType.Gender)
        {
            genderButtonsContainer.SetActive(false);
        }
    }

    public void SetInfoEntryFlagFalse()
    {
        UIController.instance.SetInfoEntryFlag(false);
        UIController.instance.DeactivateProfilePanelAnimationEnd();
    }
}
