/// <summary>
/// Welcome popup controller with nothing to fill in: SetUpUI is empty, and every other override,
/// OkayButtonPress included, just calls the base class.
/// </summary>
public class WelcomePopUpUIController : BasePopUpUIController
{
    public override void SetUpUI()
    {
    }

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
        base.ClosePopUp();
    }

    public override void OkayButtonPress()
    {
        base.OkayButtonPress();
    }
}
