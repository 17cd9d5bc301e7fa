/************************************************
 *           BasePopUpUIController
 * 
 * This is the base class for any of our
 * PopUp UI Controllers
 * 
 * 
 ***********************************************/

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for every popup view: a subclass fills its own UI in SetUpUI, and closing hides the object
/// and then asks the popup queue to open the next entry.
/// </summary>
public abstract class BasePopUpUIController : MonoBehaviour
{
    #region UI REFERENCES
    [SerializeField] protected Animator animatorController;
    #endregion

    #region PUBLIC METHODS
    public abstract void SetUpUI();
    #endregion

    #region UI METHODS
    public virtual void OnEnable()
    {
        // The pause handler is attached only while the object is enabled, and OnDisable removes
        // it, so a disabled popup never gets the pause event and is not subscribed twice.
        PlayfabLoginManager.OnAppPause += OnAppPauseEventHandler;
    }

    public virtual void OnDisable()
    {
        PlayfabLoginManager.OnAppPause -= OnAppPauseEventHandler;
    }

    public virtual void OpenPopUp()
    {
        this.gameObject.SetActive(true);
    }

    public virtual void ClosePopUp()
    {
        this.gameObject.SetActive(false);
        // This runs after the object is hidden, so each close moves the queue on to the next
        // popup.
        PopUpQueueUIController.instance.OpenNextInQueue();
    }

    public virtual void OkayButtonPress()
    {
        Debug.Log(this.GetType());
        // Does not hide the object itself; it only sets the animator's "Close" trigger.
        animatorController.SetTrigger("Close");
    }

    protected virtual void OnAppPauseEventHandler()
    {
        // Pausing hides the popup without calling ClosePopUp, so the queue is not moved on here.
        this.gameObject.SetActive(false);
    }
    #endregion
}
