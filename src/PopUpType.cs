/// <summary>
/// The kind of a queued pop-up; PopUpQueueUIController picks the controller that shows it by this.
/// </summary>
public enum PopUpType
{
    None,
    PBGain,
    IAPCashBack,
    Leveling,
    Version,
    FreeDrawing,
    Welcome,
    Maintenance,
    Leaderboard,
    LinkGameHub,
    ReferralRequirementLeft,
    ReferralCompletion
}
