/*
 * Lets another component or event shrink the linked game view panel through one public call.
 */
using UnityEngine;

public class ExpandableGameViewAnimationLinker : MonoBehaviour
{
    [SerializeField] private ExpandableGameViewUIController gameViewController;

    public void ShrinkGameView()
    {
        gameViewController.ShrinkGameViewPanel();
    }
}
