/*
 * Base for box controllers: each must build its UI and handle presses.
 */
using UnityEngine;

public abstract class BaseBoxUIController : MonoBehaviour
{
    public abstract void BoxButtonPress();

    public abstract void SetUpUI();
}
